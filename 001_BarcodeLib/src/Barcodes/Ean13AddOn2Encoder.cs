using System;
using Barcode2;
using Barcodes3;
using Text;

namespace Barcodes
{
    /// <summary>
    /// Encoder with a 2-digit add-on.
    /// </summary>
    internal class Ean13AddOn2Encoder : Ean13Encoder
    {
        public Ean13AddOn2Encoder()
        {
            encodingType = 11;
            typeWithAddOn = true;
        }

        /// <summary>
        /// Check the length of srcValSeq. (12 Length + flag + 2 add-on digits )
        /// </summary>
        /// <param name="srcValSeq">character code sequence</param>
        /// <returns>the checked sequence, or null if the length is wrong</returns>
        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = BarcodeMessage.filterFunctionCharacter(srcValSeq, BarcodeMessage.AddOn2Separator);		// add Flag : add 'A'=0x29001(ISO ed.3)

            int[] retSeq = null;
            // Needs 12 values, then the separator at index 12, then 2 add-on values: 15 in all.
            // Any other length or separator returns null.
            if (srcValSeq.Length == WITHOUT_CHECK + 1 + ADDON_LENGTH && srcValSeq[WITHOUT_CHECK] == BarcodeMessage.AddOn2Separator)
            {
                retSeq = new int[WITHOUT_CHECK + 1 + ADDON_LENGTH];
                Array.Copy(srcValSeq, 0, retSeq, 0, retSeq.Length);
            }

            return retSeq;
        }

        public string validate(string sData, int idx)
        {
            // Returns the first 12 characters. Substring throws ArgumentOutOfRangeException when
            // sData is shorter than 12.
            return sData.Substring(0, WITHOUT_CHECK);
        }

        public BarElement[] translate(int[] codewordSeq, int index)
        {
            // The whole sequence is turned into a string and handed to the two-digit add-on
            // encoding.
            return EncodeTwoDigitAddOn(TextConverter.convertToString(codewordSeq));
        }

        private static int WITHOUT_CHECK = 12;
        private static int ADDON_LENGTH = 2;		// add-on digits

    }
}
