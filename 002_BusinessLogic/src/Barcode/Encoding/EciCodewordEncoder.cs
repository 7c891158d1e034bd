/*
 * Converts an ECI value into a prefix codeword (927, 926 or 925) followed by one or two value
 * codewords; which prefix is used depends on the size of the value.
 */
namespace Barcode.Encoding
{
    internal class EciCodewordEncoder
    {
        public static int[] getECICodewordSeq(int eciVal)
        {
            int[] codewordSeq;

            if (eciVal < 900)
            {
                codewordSeq = new int[2];
                codewordSeq[0] = 927;
                codewordSeq[1] = eciVal;
            }
            else if (eciVal < 810900)
            {
                codewordSeq = new int[3];
                codewordSeq[0] = 926;
                // Example: an eciVal of 1000 gives 1000 / 900 - 1 = 0 and 1000 % 900 = 100, so the
                // result is {926, 0, 100}.
                codewordSeq[1] = eciVal / 900 - 1;
                codewordSeq[2] = eciVal % 900;
            }
            else
            {
                codewordSeq = new int[2];
                codewordSeq[0] = 925;
                codewordSeq[1] = (eciVal - 810900) % 900;
            }

            return codewordSeq;
        }
    }
}
