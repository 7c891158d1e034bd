/*
 * Adds a two-digit add-on to the twelve-digit encoder. validate accepts a 15-value sequence:
 * twelve data values, a fixed marker code at index 12 and two more values. The translate overload
 * draws the add-on through EncodeTwoDigitAddOn.
 */
using Barcodes;
using Text;

namespace App.Barcodes
{
    internal class UpcAWithTwoDigitAddOn : UpcAEncoder2
    {
        private static int DataLength = 12, AddOnLength = 2;

        public UpcAWithTwoDigitAddOn()
        {
            encodingType = 11;
            typeWithAddOn = true; //启用附加码

        }

        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, 2752513);
            int[] result = null;

            // The length must be 12+1+2 = 15 with the marker at index 12, or null is returned.
            if (srcValSeq.Length == DataLength + 1 + AddOnLength && srcValSeq[DataLength] == 2752513)
            {
                result = new int[DataLength + 1 + AddOnLength];
                System.Array.Copy(srcValSeq, 0, result, 0, result.Length);
            }
            return result;
        }


        /// <summary>
        /// Returns the first twelve characters; a shorter string throws.
        /// </summary>
        public string validate(string sData, int idx)
        {
            return sData.Substring(0, DataLength);
        }


        /// <summary>
        /// Converts the values to text and draws its first two characters as the add-on.
        /// </summary>
        public BarElement[] translate(int[] codewordSeq, int index)
        {
            return EncodeTwoDigitAddOn(TextConverter.convertToString(codewordSeq));
        }
    }

}
