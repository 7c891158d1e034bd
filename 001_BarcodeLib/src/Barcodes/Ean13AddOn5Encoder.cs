using System;
using Barcode2;
using Barcodes3;
using Text;

namespace Barcodes
{
    /// <summary>
    /// Encoder with a 5-digit add-on.
    /// </summary>
    internal class Ean13AddOn5Encoder : Ean13Encoder
    {
        public Ean13AddOn5Encoder()
        {
            encodingType = 12;
            typeWithAddOn = true;
        }

        /// <summary>
        /// Check the length of srcValSeq. (12 Length + flag + 5 add-on digits )
        /// </summary>
        /// <param name="srcValSeq">character code sequence</param>
        /// <returns>the checked sequence, or null if the length is wrong</returns>
        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = BarcodeMessage.filterFunctionCharacter(srcValSeq, BarcodeMessage.AddOn5Separator);		// add Flag : add 'B'=0x29002(ISO ed.3)

            int[] retSeq = null;
            // Needs 12 values, then the separator at index 12, then 5 add-on values: 18 in all.
            // Any other length or separator returns null.
            if (srcValSeq.Length == WITHOUT_CHECK + 1 + ADDON_LENGTH && srcValSeq[WITHOUT_CHECK] == BarcodeMessage.AddOn5Separator)
            {
                retSeq = new int[WITHOUT_CHECK + 1 + ADDON_LENGTH];
                Array.Copy(srcValSeq, 0, retSeq, 0, retSeq.Length);
            }

            return retSeq;
        }


        public BarElement[] translate(int[] codewordSeq, int index)
        {
            // The whole sequence is turned into a string and handed to the five-digit add-on
            // encoding.
            return EncodeFiveDigitAddOn(TextConverter.convertToString(codewordSeq));
        }

        /// <summary>
        /// Static initializer, so the value is set before validate runs even though it is declared
        /// last.
        /// </summary>
        private static int WITHOUT_CHECK = 12;
        private static int ADDON_LENGTH = 5;		// add-on digits

    }
}
