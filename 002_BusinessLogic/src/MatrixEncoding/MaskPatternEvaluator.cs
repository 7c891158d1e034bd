/*
 * Turns codewords into a symbol grid for one of four mask patterns. evaluate builds every pattern
 * and keeps the best score, and getModuleMatrix rebuilds the chosen one. Each build runs
 * GetBytePosMatrix, fillDataModules, buildMaskFlags and applyMask in that order, because each step
 * reads the field the previous one set. setSize and setCodeword must be called first, and the
 * fields hold only the last pattern built.
 */
namespace MatrixEncoding
{
    internal class MaskPatternEvaluator
    {
        private int maskPattern;
        private int size;
        private int[] codewords;
        private bool[][] maskFlags;
        private int[][] posMatrix;
        private int[][] dataModules;
        private int[][] moduleMatrix;

        public MaskPatternEvaluator()
        {
            // -1 until evaluate, getModuleMatrix or setMaskPattern sets a pattern.
            maskPattern = -1;
            size = 0;
            codewords = null;
            maskFlags = null;
            posMatrix = null;
            dataModules = null;
            moduleMatrix = null;
        }

        public int evaluate(int ver)
        {
            int bestMask = 0;
            long bestScore = -1L;
            for (int i = 0; i < 4; i++)
            {
                maskPattern = i;
                // The codeword count for the version decides how many codewords get positions;
                // free cells after them become remainder cells.
                posMatrix = PlacementMatrixBuilder.GetBytePosMatrix(ver, this.maskPattern, QrBarcode.MicroCodewordCounts[ver]);
                fillDataModules(ver);
                buildMaskFlags();
                applyMask();
                long score = evaluateScore();
                // The highest score wins and a tie keeps the earlier pattern; the -1 check takes
                // pattern 0 as the first candidate.
                if (score > bestScore || bestScore == -1L)
                {
                    bestMask = i;
                    bestScore = score;
                }
            }
            return bestMask;
        }

        public int[][] getModuleMatrix(int mask, int ver)
        {
            maskPattern = mask;
            posMatrix = PlacementMatrixBuilder.GetBytePosMatrix(ver, this.maskPattern, QrBarcode.MicroCodewordCounts[ver]);
            fillDataModules(ver);
            buildMaskFlags();
            applyMask();
            return moduleMatrix;
        }

        private void buildMaskFlags()
        {
            // Flag rules: 0 marks even rows, 1 a checkerboard of blocks 2 rows tall and 3 columns
            // wide, and 2 and 3 parity tests built from i*j mod 2 and 3 and from i+j.
            maskFlags = new bool[size][];
            for (int i = 0; i < size; i++)
            {
                maskFlags[i] = new bool[size];
                for (int j = 0; j < size; j++)
                {
                    // Only data and remainder cells (position code 2 or more) get a flag;
                    // fixed-pattern cells never flip.
                    if (posMatrix[i][j] < 2)
                    {
                        maskFlags[i][j] = false;
                    }
                    else if (maskPattern == 0)
                    {
                        maskFlags[i][j] = (i % 2 == 0);
                    }
                    else if (maskPattern == 1)
                    {
                        maskFlags[i][j] = ((i / 2 + j / 3) % 2 == 0);
                    }
                    else if (maskPattern == 2)
                    {
                        maskFlags[i][j] = ((i * j % 2 + i * j % 3) % 2 == 0);
                    }
                    else if (maskPattern == 3)
                    {
                        maskFlags[i][j] = ((i * j % 3 + (i + j) % 2) % 2 == 0);
                    }
                }
            }
        }

        /// <summary>
        /// Position codes below 2 are fixed modules, copied as code % 10. Codes of 10 and up name
        /// codeword*10+bit: e.g. 27 reads codewords[1] shifted right by 6, bit numbers running 8
        /// down to 1 from the high end. Remainder cells become 0.
        /// </summary>
        private void fillDataModules(int ver)
        {
            dataModules = new int[size][];
            for (int i = 0; i < size; i++)
            {
                dataModules[i] = new int[size];
                for (int j = 0; j < size; j++)
                {
                    if (posMatrix[i][j] < 2)
                    {
                        dataModules[i][j] = (posMatrix[i][j] % 10);
                    }
                    else if (posMatrix[i][j] >= 10)
                    {
                        int value = posMatrix[i][j];
                        int codewordIdx = (int)((float)value / 10f) - 1;
                        int bitIdx = value % 10;
                        int bit = codewords[codewordIdx] >> bitIdx - 1 & 1;
                        dataModules[i][j] = (bit == 1 ? 1 : 0);
                    }
                    else
                    {
                        dataModules[i][j] = 0;
                    }
                }
            }
        }

        private void applyMask()
        {
            moduleMatrix = new int[size][];
            for (int i = 0; i < size; i++)
            {
                moduleMatrix[i] = new int[size];
                for (int j = 0; j < size; j++)
                {
                    if (posMatrix[i][j] < 2)
                    {
                        moduleMatrix[i][j] = dataModules[i][j];
                    }
                    else if (posMatrix[i][j] >= 10)
                    {
                        // Only codeword cells are inverted where the flag is set; remainder cells
                        // keep 0 even when flagged.
                        if (maskFlags[i][j])
                        {
                            moduleMatrix[i][j] = ((dataModules[i][j] == 1) ? 0 : 1);
                        }
                        else
                        {
                            moduleMatrix[i][j] = dataModules[i][j];
                        }
                    }
                    else
                    {
                        moduleMatrix[i][j] = dataModules[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Counts dark modules in the last column and the last row, skipping index 0, and scores
        /// the smaller count*16 plus the larger; e.g. 3 on the right and 5 at the bottom give 53.
        /// </summary>
        private long evaluateScore()
        {
            int n = this.moduleMatrix.Length;
            int rightCount = 0;
            int bottomCount = 0;
            for (int i = 1; i < n; i++)
            {
                if (this.moduleMatrix[i][n - 1] > 0)
                {
                    rightCount++;
                }
                if (this.moduleMatrix[n - 1][i] > 0)
                {
                    bottomCount++;
                }
            }
            if (rightCount <= bottomCount)
            {
                return (long)(rightCount * 16 + bottomCount);
            }
            return (long)(bottomCount * 16 + rightCount);
        }

        public int getMaskPattern()
        {
            return maskPattern;
        }

        /// <summary>
        /// Overwritten by the next evaluate or getModuleMatrix call.
        /// </summary>
        public void setMaskPattern(int mode)
        {
            maskPattern = mode;
        }

        public int getSize()
        {
            return size;
        }

        /// <summary>
        /// Side length of every grid built here; must match the position matrix size for the
        /// version.
        /// </summary>
        public void setSize(int size)
        {
            this.size = size;
        }

        public int[] getCodeword()
        {
            return codewords;
        }

        public void setCodeword(int[] codeword)
        {
            codewords = codeword;
        }

        public int[][] getPosMatrix()
        {
            return posMatrix;
        }

        /// <summary>
        /// Replaced by the next evaluate or getModuleMatrix call.
        /// </summary>
        public void setPosMatrix(int[][] posMatrix)
        {
            this.posMatrix = posMatrix;
        }
    }
}
