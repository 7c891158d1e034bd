/*
 * Moves between strings and sequences of integer character codes, which the barcode encoders use
 * as their codewords. convertToString keeps only values below 127, so large marker values drop out
 * of the text.
 */
using System;

namespace Text
{
    /// <summary>
    /// Converts between code word value sequences and strings.
    /// </summary>
    internal class TextConverter
    {
        public TextConverter()
        {

        }

        static public int[] appendChecksum(int[] srcValSeq, int checkSum)
        {
            // The result is one longer than the input, with checkSum stored unchanged in the last
            // place.
            int[] res = new int[srcValSeq.Length +1];
            res[srcValSeq.Length] = checkSum;
            Array.Copy(srcValSeq, 0, res, 0, srcValSeq.Length);

            return res;
        }

        static public int[] convertToValueSeq(string srcStr)
        {
            int[] res = new int[srcStr.Length];
            for (int i=0; i < srcStr.Length; i++)
            {
                // Each UTF-16 char becomes its numeric code, so "12" gives 49, 50.
                res[i] = (int) srcStr[i];
            }
            return res;
        }

        static public string convertToString(int[] srcValSeq)
        {
            string res = "";
            for (int i=0; i< srcValSeq.Length; i++)
            {
                // Values of 127 or more are skipped rather than converted, so the string can be
                // shorter than the input.
                if (srcValSeq[i] < 127)
                {
                    res += (char)srcValSeq[i];
                }
            }

            return res;
        }
    }
}
