/*
 * Takes a version's data codewords to a finished module matrix. PadCodewords fills up to the
 * version's data codeword count, addErrorCodewords appends Reed-Solomon check codewords, and
 * getModuleMatrix chooses a mask and returns its matrix. Both tables are indexed by version 0–7.
 */
using System;
using Checksum;

namespace MatrixEncoding
{
    internal class CodewordBuilder
    {
        /// <summary>
        /// Data codewords per version; for versions 0, 3 and 4 the last one carries only 4 bits in
        /// the placement.
        /// </summary>
        private static int[] DataCodewordCounts = new int[]
		{
			3,5,4,11,9,16,14,10
		};

        private static int[] ErrorCodewordCounts = new int[]
		{
			2,5,6,6,8,8,10,14
		};

        internal static int[] PadCodewords(int[] codewords, int ver)
        {
            int total = CodewordBuilder.DataCodewordCounts[ver];
            int[] padded = new int[total];
            for (int i = 0; i < codewords.Length; i++)
            {
                padded[i] = codewords[i];
            }
            for (int j = codewords.Length; j < total; j++)
            {
                int pos = j;
                // The final slot of versions 0, 3 and 4 is 0 instead of a pad value.
                if (pos == total - 1)
                {
                    switch (ver)
                    {
                        case 0:
                        case 3:
                        case 4:
                            padded[j] = 0;
                            continue;
                    }
                }
                // Pads alternate 236 and 17 from the first free slot; e.g. version 1 with 2
                // codewords gets 236, 17, 236.
                padded[j] = (((pos - codewords.Length) % 2 == 0) ? 236 : 17);
            }
            return padded;
        }

        public static int[] addErrorCodewords(int[] codewords, int ver)
        {
            int ecCount = CodewordBuilder.ErrorCodewordCounts[ver];
            int dataCount = CodewordBuilder.DataCodewordCounts[ver];
            int[] buffer = new int[codewords.Length + ecCount + 1];
            int i;
            for (i = 0; i < codewords.Length; i++)
            {
                buffer[i] = codewords[i];
            }
            ReedSolomonEncoder encoder = new ReedSolomonEncoder();
            // Uses the table's data count, not codewords.Length, so the input is expected to be
            // padded already; the extra buffer slot is not copied to result.
            encoder.process(buffer, dataCount, ecCount, 256, 285);
            int[] result = new int[codewords.Length + ecCount];
            System.Array.Copy(buffer, result, result.Length);
            return result;
        }

        public static int[][] getModuleMatrix(int[] codewords, int ver)
        {
            if (ver == 0 || ver == 3 || ver == 4)
            {
                // the 4-bit last data codeword is placed from its low nibble
                codewords = (int[])codewords.Clone();
                // The clone keeps the caller's array whole; e.g. a last codeword of 160 becomes
                // 10, whose low 4 bits the placement reads.
                codewords[CodewordBuilder.DataCodewordCounts[ver] - 1] >>= 4;
            }
            MaskPatternEvaluator evaluator = new MaskPatternEvaluator();
            evaluator.setSize(VersionedMatrixEncoder.SymbolSizes[ver]);
            evaluator.setCodeword(codewords);
            // evaluate scores masks 0–3, and the winner is rebuilt on the same evaluator.
            int mask = evaluator.evaluate(ver);
            return evaluator.getModuleMatrix(mask, ver);
        }
    }
}
