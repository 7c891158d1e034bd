/*
 * Adds a five-digit add-on to the twelve-digit encoder. validate accepts an 18-value sequence:
 * twelve data values, a fixed marker code at index 12 and five more values. The translate overload
 * draws the add-on through EncodeFiveDigitAddOn.
 */
using Barcodes;
using Text;

namespace App.Barcodes
{
    class UpcAWithFiveDigitAddOn : UpcAEncoder2
    {
        private static int DataLength = 12, AddOnLength = 5;
        public UpcAWithFiveDigitAddOn()
        {
            encodingType = 12;
            typeWithAddOn = true; //启用附加码
        }

        /// <summary>
        /// The marker is passed to the filter and then required at index 12. The length must be
        /// 12+1+5 = 18, or the result is null; no other value is checked here.
        /// </summary>
        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, 2752514);
            int[] result = null;
            if (srcValSeq.Length == DataLength + 1 + AddOnLength && srcValSeq[DataLength] == 2752514)
            {
                result = new int[DataLength + 1 + AddOnLength];
                System.Array.Copy(srcValSeq, 0, result, 0, result.Length);
            }
            return result;
        }

        /// <summary>
        /// Converts the values to text and draws its first five characters as the add-on.
        /// </summary>
        public BarElement[] translate(int[] codewordSeq, int index)
        {
            return EncodeFiveDigitAddOn(TextConverter.convertToString(codewordSeq));
        }
    }
}
