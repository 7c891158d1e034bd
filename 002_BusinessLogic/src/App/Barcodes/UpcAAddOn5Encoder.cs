/*
 * Accepts a UPC-A number followed by a five-digit add-on and encodes the add-on. validate requires
 * 11 main entries, the separator at index 11 and 5 add-on entries, returning a copy or null;
 * translate passes the codewords as text to EncodeFiveDigitAddOn.
 */
using System;
using Barcodes3;
using Barcodes;
using Text;

namespace App.Barcodes
{
    internal class UpcAAddOn5Encoder:UpcAEncoder 
    { 
        private static int dataLength =	11;
        private static int addOnLength =	5;
		
        public UpcAAddOn5Encoder():base()
        {			
            encodingType=42;
            typeWithAddOn = true;			
        }

        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, 2752514); 			
				
            int[] validatedVals = null;

            // 11 + 1 + 5 = 17 entries; the length test guards the read at index 11.
            if (srcValSeq.Length== dataLength + 1 + addOnLength 
                && srcValSeq[dataLength]== 2752514)
            {							
                validatedVals=new int[ dataLength+1 + addOnLength];
                Array.Copy(srcValSeq, 0, validatedVals, 0, validatedVals.Length);
            }

            return validatedVals;
        }

        ///
        /// <summary>translate code word to bar sequence</summary>	
        public BarElement[] translate(int[] codewordSeq, int index)
        {
            // convertToString drops values of 127 or more before the add-on is encoded.
            return(EncodeFiveDigitAddOn(TextConverter.convertToString(codewordSeq)));
        }
    }
}
