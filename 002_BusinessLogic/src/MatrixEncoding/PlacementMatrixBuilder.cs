/*
 * Builds a position map for one symbol: each cell holds 0 or 1 for a fixed module,
 * codewordIndex*10+bitIndex for a data bit, or 9 for a free cell past the last codeword.
 * GetBytePosMatrix fills every cell with -1, lays the fixed patterns, then numbers the free cells
 * by walking two-column strips from the right edge. Its working state is static, so concurrent
 * calls would share it.
 */
namespace MatrixEncoding
{
    internal class PlacementMatrixBuilder
    {
        /// <summary>
        /// Indexed by version*4 + mask pattern; only the low 15 bits of an entry are placed.
        /// </summary>
        private static int[] FormatInfo = new int[]
		{
			17477, 16754, 20011, 19228, 21934, 20633, 24512, 23287, 26515, 25252,
			28157, 26826, 30328, 29519, 31766, 31009, 1758, 1001, 3248, 2439,
			5941, 4610, 7515, 6252, 9480, 8255, 12134, 10833, 13539, 12756,
			16013, 15290
		};

        private static int version;
        private static int[][] matrix;
        private static int rows;
        private static int columns;

        /// <summary>
        /// Writes value along row pos and column pos, from start up to end-1.
        /// </summary>
        private static void drawLine(int pos, int start, int end, int value)
        {
            for (int i = start; i < end; i++)
            {
                matrix[pos][i] = value;
                matrix[i][pos] = value;
            }
        }

        /// <summary>
        /// Bits 0–7 go down column 8 in rows 1–8, and bits 8–14 go along row 8 from column 7 to
        /// column 1.
        /// </summary>
        private static void placeFormatInfo(int formatIndex)
        {
            for (int i = 0; i < 8; i++)
            {
                matrix[i + 1][8] = (FormatInfo[formatIndex] >> i & 1);
            }
            for (int j = 8; j < 15; j++)
            {
                matrix[8][15 - j] = (FormatInfo[formatIndex] >> j & 1);
            }
        }

        private static void placeSeparators()
        {
            drawLine(7, 0, 8, 0);
        }

        /// <summary>
        /// Row 0 and column 0 alternate dark and light from index 0 across the full width; the
        /// symbol is square, so rows bounds both.
        /// </summary>
        private static void placeTimingPatterns()
        {
            for (int i = 0; i < rows; i++)
            {
                matrix[0][i] = ((i % 2 == 0) ? 1 : 0);
                matrix[i][0] = ((i % 2 == 0) ? 1 : 0);
            }
        }

        /// <summary>
        /// A 7×7 block centred on (tx, ty): cells on the ring at offset ±2 are 0 and all others 1,
        /// e.g. offset (2,0) is 0 while (3,0) and (1,1) are 1.
        /// </summary>
        private static void placeFinderPattern(int tx, int ty)
        {
            for (int i = tx - 3; i <= tx + 3; i++)
            {
                for (int j = ty - 3; j <= ty + 3; j++)
                {
                    int offX = i - tx;
                    int offY = j - ty;
                    matrix[i][j] = (((offX == 2 || offX == -2) && offY <= 2 && offY >= -2) || ((offY == 2 || offY == -2) && offX <= 2 && offX >= -2) ? 0 : 1);
                }
            }
        }

        public static int[][] GetBytePosMatrix(int nVer, int maskPattern, int codewordCount)
        {
            version = nVer;
            rows = VersionedMatrixEncoder.SymbolSizes[version];
            columns = VersionedMatrixEncoder.SymbolSizes[version];
            matrix = new int[rows][];
            for (int i = 0; i < rows; i++)
            {
                matrix[i] = new int[columns];
                for (int j = 0; j < columns; j++)
                {
                    matrix[i][j] = -1;
                }
            }
            placeFormatInfo(nVer * 4 + maskPattern);
            placeSeparators();
            placeTimingPatterns();
            // The finder goes last so it overwrites the timing cells in rows and columns 0–6.
            placeFinderPattern(3, 3);
            int bitIndex = 8;
            int codewordIndex = 1;
            for (int k = 0; k < columns - 2; k += 2)
            {
                for (int l = 0; l < rows; l++)
                {
                    // Strips with k divisible by 4 run bottom to top, the others top to bottom;
                    // each row visits the right cell of the strip, then the left.
                    int row = (k % 4 == 0) ? (rows - l - 1) : l;
                    int col = columns - k - 1;
                    for (int m = 0; m < 2; m++)
                    {
                        if (matrix[row][col] == -1)
                        {
                            // Codewords count from 1 and bits from 8 down to 1, so the first free
                            // cell at the bottom right gets 18 and its left neighbour 17.
                            matrix[row][col] = ((codewordIndex <= codewordCount) ? (codewordIndex * 10 + bitIndex) : 9);
                            bitIndex--;
                            if (bitIndex == 0)
                            {
                                bitIndex = 8;
                                // After codeword 2 for version 0, 10 for version 3 and 8 for
                                // version 4, the next codeword has only 4 bits.
                                if (nVer == 0 && codewordIndex == 2)
                                {
                                    bitIndex = 4;
                                }
                                if (nVer == 3 && codewordIndex == 10)
                                {
                                    bitIndex = 4;
                                }
                                if (nVer == 4 && codewordIndex == 8)
                                {
                                    bitIndex = 4;
                                }
                                codewordIndex++;
                            }
                        }
                        col--;
                    }
                }
            }
            return matrix;
        }
    }
}
