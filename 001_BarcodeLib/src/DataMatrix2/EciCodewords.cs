/*
 * Builds the ECI codeword followed by one, two or three value codewords, the count set by the ECI
 * number's range.
 */
namespace DataMatrix2
{
    class EciCodewords
    {
        /// <summary>
        /// Get the seqence of codewords which represents the given ECI value.
        /// </summary>
        /// <param name="eciVal">value of ECI.</param>
        /// <returns>Codeword seqence.</returns>
        public static int[] getECICodewordSeq(int eciVal)
        {
            int[] eciCodewordSeq;

            // Values below 127 take one codeword holding value + 1, so ECI 3 gives 4.
            if (eciVal < 127)
            {
                eciCodewordSeq = new int[2];
                eciCodewordSeq[0] = CodewordTools.EciCodeword;
                eciCodewordSeq[1] = eciVal + 1;
            }
            else if (eciVal < 16383)
            {
                eciCodewordSeq = new int[3];
                eciCodewordSeq[0] = CodewordTools.EciCodeword;
                // For example, 1000 gives 1000 - 127 = 873, then 873 / 254 + 128 = 131 and 873 %
                // 254 + 1 = 112.
                eciCodewordSeq[1] = (eciVal - 127) / 254 + 128;
                eciCodewordSeq[2] = (eciVal - 127) % 254 + 1;
            }
            else
            {
                eciCodewordSeq = new int[4];
                eciCodewordSeq[0] = CodewordTools.EciCodeword;
                eciCodewordSeq[1] = (eciVal - 16383) / (254 * 254) + 192;
                eciCodewordSeq[2] = ((eciVal - 16383) / 254) % 254 + 1;
                eciCodewordSeq[3] = (eciVal - 16383) % 254 + 1;
            }

            return eciCodewordSeq;
        }
    }
}
