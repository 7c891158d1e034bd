using System;

namespace Barcodes
{
    internal class GuardedCodeB : App.Barcodes.BookLandEncoder
    {
        public GuardedCodeB()
        {
            this.encodingType = 14;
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
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter (srcValSeq, Barcodes3.BarcodeMessage.AddOn5Separator);

            int[] rvSeq = null;

            // Needs 12 data values, then the separator at index 12, then 5 add-on values: 18 in
            // all. Otherwise the result is null.
            if( 
                (srcValSeq.Length == (dataLength + 1 + suffixLength) )
                    && 
                (srcValSeq[dataLength] == Barcodes3.BarcodeMessage.AddOn5Separator)
              )
            {
                // The first three values must be the characters '9', '7', then '8' or '9'.
                // Otherwise null is returned even when the shape is right.
                if (srcValSeq[0] != 0x39 || srcValSeq[1] != 0x37 || (srcValSeq[2] != 0x38 && srcValSeq[2] != 0x39))
                {
                    return null;
                }
                
                rvSeq = new int[dataLength + 1 + suffixLength];
                System.Array.Copy (srcValSeq, 0, rvSeq , 0 , rvSeq.Length );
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
            // The whole sequence is turned into a string and handed to the five-digit add-on
            // encoding.
            return EncodeFiveDigitAddOn(Text.TextConverter.convertToString(codewordSeq));
        }

        /// <summary>
        /// Static initializers run before any instance exists, so validate sees these values even
        /// though they are declared below it.
        /// </summary>
        private static int dataLength = 12;
        private static int suffixLength = 5;
    }
}
