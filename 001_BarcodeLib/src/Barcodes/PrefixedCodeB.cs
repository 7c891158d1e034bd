using System;

namespace Barcodes
{
    /// <summary>
    /// Encoder with a five-digit add-on. Input is 9 data values, the add-on separator, then 5
    /// add-on values.
    /// </summary>
    internal class PrefixedCodeB : App.Barcodes.IssnEncoder
    {
        public PrefixedCodeB()
        {
            this.encodingType = 47;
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
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, Barcodes3.BarcodeMessage.AddOn5Separator);

            // Length and separator position are checked on the filtered sequence, so removed
            // function characters do not count.
            int[] unprefixedSeq = null;

            // Accepts exactly 15 values with the separator at index 9. Any other shape makes
            // validate return null.
            if (
                    (srcValSeq.Length == (dataLength + 1 + suffixLength))
                            &&
                    (srcValSeq[dataLength] == Barcodes3.BarcodeMessage.AddOn5Separator)
               )
            {
                unprefixedSeq = new int[dataLength + 1 + suffixLength];
                System.Array.Copy(srcValSeq, 0, unprefixedSeq, 0, unprefixedSeq.Length);
            }

            int[] rvSeq = null;

            if (unprefixedSeq != null)
            {
                // The result is the 15 checked values behind three fixed leading values, 18 in
                // all.
                rvSeq = new int[unprefixedSeq.Length + 3];
                rvSeq[0] = 0x39;
                rvSeq[1] = 0x37;
                rvSeq[2] = 0x37;
                System.Array.Copy(unprefixedSeq, 0, rvSeq, 3, unprefixedSeq.Length);
            }
        
            return rvSeq; 

        }

        //
        // Return horizontal character pattern table according to input codeword sequence
        //
        // Parameters :
        // []codewordSeq : The supplied codeword sequence
        // index : value index in codeword sequence
        // []BarElement : The output character pattern table
        //
        public Barcodes.BarElement[] translate(int[] codewordSeq, int index)
        {
            // The whole codeword sequence is turned into text and drawn as a five-digit add-on
            // symbol.
            return EncodeFiveDigitAddOn(Text.TextConverter.convertToString(codewordSeq));
        }

        private static int dataLength = 9;
        private static int suffixLength = 5;
    }
}
