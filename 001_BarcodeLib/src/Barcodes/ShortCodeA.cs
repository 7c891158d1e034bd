using System;

namespace Barcodes
{
    /// <summary>
    /// Encoder with a two-digit add-on. Input is 7 data values, the add-on separator, then 2 add-on
    /// values.
    /// </summary>
    internal class ShortCodeA : App.Barcodes.Ean8Encoder
    {
        public ShortCodeA()
        {
            this.encodingType = 8;
            this.typeWithAddOn = true;
        }

        //
        // Virtual method to validate input message.
        //
        // Parameter :
        // []srcValSeq : The supplied source code word sequence
        //
        public sealed override int[] validate(int[] srcValSeq) 
        {

            //
            // Filter FunctionCharacter
            //
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, Barcodes3.BarcodeMessage.AddOn2Separator);

            // Checked after filtering. The result stays null unless the shape matches exactly.
            int[] rvSeq = null;

            // Accepts exactly 10 values with the separator at index 7. The accepted values are
            // returned as a copy.
            if (
                    (srcValSeq.Length == (dataLength + 1 + suffixLength))
                            &&
                    (srcValSeq[dataLength] == Barcodes3.BarcodeMessage.AddOn2Separator)
               )
            {
                rvSeq = new int[dataLength + 1 + suffixLength];
                System.Array.Copy(srcValSeq, 0, rvSeq, 0, rvSeq.Length);
            } 

            return rvSeq; 
        }

        //
        // Return horizontal character pattern table according to input codeword sequence
        //
        // Parameters :
        // codewordSeq : The supplied codeword sequence
        // index : value index in codeword sequence
        // []BarElement : The output character pattern table
        //
        public Barcodes.BarElement[] translate(int[] codewordSeq, int index)
        {
            // The whole codeword sequence is turned into text and drawn as a two-digit add-on
            // symbol.
            return EncodeTwoDigitAddOn(Text.TextConverter.convertToString(codewordSeq));
        }

        private static int dataLength = 7;
        private static int suffixLength = 2;
    }
}
