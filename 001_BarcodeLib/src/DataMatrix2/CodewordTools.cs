/*
 * Holds the codeword numbers the mode encoders share and does the two steps after encoding.
 * addPadCharacter fills a sequence up to a symbol's data size with pad codewords.
 * addErrorCodewords appends Reed–Solomon check codewords. For several blocks, data is dealt
 * round-robin into the blocks, each block is processed on its own, and the blocks are read back
 * column by column.
 */
using System;
using Checksum;

namespace DataMatrix2
{
    internal class CodewordTools
    {
        /// <summary>
        /// Equals 1558 data plus 620 check codewords, the totals of the ten-block layout in
        /// addErrorCodewords.
        /// </summary>
        private static int TotalCodewordCapacity = 2178;

        /// <summary>
        /// 1558 is the data total of the ten-block case (8 × 156 + 2 × 155); HighLevelEncoder sizes
        /// its codeword buffer with it.
        /// </summary>
        internal static int CodewordBufferSize = 1558;

        internal static int PadCodeword = 129;

        internal static int C40LatchCodeword = 230;

        internal static int Base256LatchCodeword = 231;

        internal static int Fnc1Codeword = 232;

        internal static int StructuredAppendCodeword = 233;

        internal static int ReaderInitCodeword = 234;

        internal static int UpperShiftCodeword = 235;

        internal static int Macro05Codeword = 236;

        internal static int Macro06Codeword = 237;

        internal static int X12LatchCodeword = 238;

        internal static int TextLatchCodeword = 239;

        internal static int EdifactLatchCodeword = 240;

        internal static int EciCodeword = 241;

        /// <summary>
        /// size must be at least codewords.Length. The first pad is always 129, and later pads
        /// depend on their 1-based position. At j = 5: 149 × 6 % 253 + 1 = 136, and 129 + 136
        /// exceeds 254, so the pad is 136 − 125 = 11.
        /// </summary>
        public int[] addPadCharacter(int[] codewords, int size)
        {
            int[] padded = new int[size];
            for (int i = 0; i < codewords.Length; i++)
            {
                padded[i] = codewords[i];
            }
            for (int j = codewords.Length; j < size; j++)
            {
                if (j == codewords.Length)
                {
                    padded[j] = PadCodeword;
                }
                else
                {
                    int randomized = 149 * (j + 1) % 253 + 1;
                    padded[j] = ((PadCodeword + randomized <= 254) ? (PadCodeword + randomized) : (randomized - 125));
                }
            }
            return padded;
        }

        public int[] addErrorCodewords(int[] codewords, int errLen, int blockNum)
        {
            ReedSolomonEncoder encoder = new ReedSolomonEncoder();
            int[] result = new int[codewords.Length + errLen];
            if (blockNum == 1)
            {
                // The work array is one slot longer than data plus check codewords; after process,
                // the first data-plus-check entries are copied out as the result.
                int[] block = new int[codewords.Length + errLen + 1];
                Array.Copy(codewords, 0, block, 0, codewords.Length);
                encoder.process(block, codewords.Length, errLen, 256, 301);
                Array.Copy(block, 0, result, 0, result.Length);
                return result;
            }
            // Ten unequal blocks: blocks 0–7 carry 156 data codewords and blocks 8–9 carry 155,
            // each with 62 check codewords, so the last two blocks end after 217 entries.
            if (blockNum == 10)
            {
                int[][] blocks = new int[10][];
                for (int i = 0; i < 10; i++)
                {
                    blocks[i] = new int[219];
                }
                for (int j = 0; j < codewords.Length; j++)
                {
                    blocks[j % blockNum][j / blockNum] = codewords[j];
                }
                for (int k = 0; k < blockNum; k++)
                {
                    if (k < 8)
                    {
                        encoder.process(blocks[k], 156, 62, 256, 301);
                    }
                    else
                    {
                        encoder.process(blocks[k], 155, 62, 256, 301);
                    }
                }
                int outIndex = 0;
                for (int l = 0; l < 218; l++)
                {
                    for (int m = 0; m < blockNum; m++)
                    {
                        // Column 217 exists only in the first eight blocks, so blocks 8 and 9 are
                        // skipped there, giving 8 × 218 + 2 × 217 = 2178 codewords.
                        if (m < 8 || l != 217)
                        {
                            result[outIndex++] = blocks[m][l];
                        }
                    }
                }
                return result;
            }
            // Other block counts expect the data and check lengths to be multiples of blockNum;
            // 100 data and 56 check codewords in 2 blocks give 50 and 28 per block.
            int dataPerBlock = codewords.Length / blockNum;
            int errorPerBlock = errLen / blockNum;
            int[][] interleaved = new int[blockNum][];
            for (int n = 0; n < blockNum; n++)
            {
                interleaved[n] = new int[dataPerBlock + errorPerBlock + 1];
            }
            for (int index = 0; index < codewords.Length; index++)
            {
                interleaved[index % blockNum][index / blockNum] = codewords[index];
            }
            for (int blockIndex = 0; blockIndex < blockNum; blockIndex++)
            {
                encoder.process(interleaved[blockIndex], dataPerBlock, errorPerBlock, 256, 301);
            }
            int position = 0;
            for (int column = 0; column < dataPerBlock + errorPerBlock; column++)
            {
                for (int blockIndex = 0; blockIndex < blockNum; blockIndex++)
                {
                    result[position++] = interleaved[blockIndex][column];
                }
            }
            return result;
        }
    }
}
