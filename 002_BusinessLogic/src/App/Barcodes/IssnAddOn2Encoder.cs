/*
 * Accepts an ISSN number followed by a two-digit add-on and encodes the add-on. validate checks 9
 * main entries, the separator at index 9 and 2 add-on entries, then prefixes '9', '7', '7' so the
 * result matches what IssnEncoder's layout expects; translate sends the codewords as text to
 * EncodeTwoDigitAddOn.
 */
using System;
using Barcodes3;
using Barcodes;
using Text;

namespace App.Barcodes
{
    internal class IssnAddOn2Encoder:IssnEncoder
    { 
        private static int dataLength =9;
        private static int addOnLength =2;

        public IssnAddOn2Encoder():base()
        {
            encodingType=16;
            typeWithAddOn = true;
        }

        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, 2752513); 

            int[] validatedVals = null;

            // 9 + 1 + 2 = 12 entries with the separator at index 9; the digits themselves are not
            // checked here.
            if (srcValSeq.Length == dataLength + 1 + addOnLength 
                && srcValSeq[dataLength]==2752513)
            {				
                validatedVals=new int[dataLength + 1 + addOnLength];
                Array.Copy(srcValSeq, 0, validatedVals, 0, validatedVals.Length);
                 
            }
			
            int[] prefixedVals = null;
            if (validatedVals != null)
            {
                // Three places are added in front, so 12 entries become 15, with the separator
                // moving from index 9 to 12.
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
            return (EncodeTwoDigitAddOn(TextConverter.convertToString(codewordSeq)));
        }
    }
}
