/*
 * Accepts an ISSN number followed by a five-digit add-on and encodes the add-on. validate checks 9
 * main entries, the separator at index 9 and 5 add-on entries, and then puts '9', '7', '7' in
 * front of the copy; translate sends the codewords as text to EncodeFiveDigitAddOn.
 */
using System;
using Barcodes3;
using Barcodes;
using Text;

namespace App.Barcodes
{
    internal class IssnAddOn5Encoder:IssnEncoder 
    { 
		
        private static int dataLength	=	9;
        private static int addOnLength	=	5;
		
        public IssnAddOn5Encoder():base()
        {			
            encodingType=47;
            typeWithAddOn = true;			
        }
		
        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, 2752514); 			
				
            int[] validatedVals = null;

            // 9 + 1 + 5 = 15 entries with the separator at index 9; other inputs yield null and no
            // prefix is added.
            if (srcValSeq.Length== dataLength + 1 + addOnLength 
                && srcValSeq[dataLength]== 2752514)
            {							
                validatedVals=new int[ dataLength+1 + addOnLength];
                Array.Copy(srcValSeq, 0, validatedVals, 0, validatedVals.Length);
               
            }

            int[] prefixedVals = null;
            if (validatedVals != null)
            {
                // With the three-character prefix 15 entries become 18 and the separator sits at
                // index 12.
                prefixedVals = new int[validatedVals.Length + 3];
                prefixedVals[0] = 57;
                prefixedVals[1] = 55;
                prefixedVals[2] = 55;
                Array.Copy(validatedVals, 0, prefixedVals, 3, validatedVals.Length);
            }

            return prefixedVals;
        }

        ///
        /// <summary>translate code word to bar sequence</summary>	
        public BarElement[] translate(int[] codewordSeq, int index)
        {
            return(EncodeFiveDigitAddOn(TextConverter.convertToString(codewordSeq)));
        }
    }
}
