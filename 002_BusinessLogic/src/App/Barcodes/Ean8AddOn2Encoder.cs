/*
 * Accepts an EAN-8 number followed by a two-digit add-on and encodes the add-on. validate requires
 * 7 digits, the separator at index 7 and 2 more entries, and translate sends the codewords as text
 * to EncodeTwoDigitAddOn.
 */
using System;
using Barcodes3;
using Barcodes;
using Text;

namespace App.Barcodes
{
    internal class Ean8AddOn2Encoder : Ean8Encoder
    {
        private static int dataLength = 7;
        private static int addOnLength = 2;

        public Ean8AddOn2Encoder()
        {
            encodingType = 8;
            typeWithAddOn = true;
        }

        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, 2752513);

            int[] validatedVals = null;

            // 7 + 1 + 2 = 10 entries with the separator at index 7; the digits are not checked
            // individually here.
            if (srcValSeq.Length == dataLength + 1 + addOnLength && srcValSeq[dataLength] == 2752513)
            {
                validatedVals = new int[dataLength + 1 + addOnLength];
                Array.Copy(srcValSeq, 0, validatedVals, 0, validatedVals.Length);
            }

            return validatedVals;
        }

        ///
        /// <summary>translate code word to bar sequence</summary>	
        public BarElement[] translate(int[] codewordSeq, int index)
        {
            // convertToString drops values of 127 or more, so the separator value does not appear
            // in the text.
            return (EncodeTwoDigitAddOn(TextConverter.convertToString(codewordSeq)));
        }
    }
}
