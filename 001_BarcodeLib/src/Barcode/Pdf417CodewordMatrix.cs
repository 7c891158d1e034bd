namespace Barcode
{
    /// <summary>
    /// Codeword conversion and codeword matrix of the CC-C composite component and of PDF417
    /// </summary>
    internal class Pdf417CodewordMatrix
    {
        private static int MODULUS = 929;

        public static int[] conversion(byte[] bStr)
        {
            return ByteCompactor.conversion(bStr);
        }

        /// <summary>
        /// Generate the codeword matrix of a PDF417 symbol (ISO/IEC 15438)
        /// </summary>
        /// <param name="codewordSeq">Data codewords</param>
        /// <param name="nRow">Number of rows</param>
        /// <param name="nCol">Number of data columns</param>
        /// <param name="ecl">Error correction level 0..8</param>
        /// <returns>nRow rows of the left row indicator, nCol codewords and the right row indicator;
        /// null when the data does not fit</returns>
        public static int[][] generateCodewordMatrix(int[] codewordSeq, int nRow, int nCol, int ecl)
        {
            // Count of error correction codewords is 2^(ecl+1), e.g. ecl 0 gives 2 and ecl 8 gives
            // 512.
            int errNum = 2 << ecl;
            int dataNum = nRow * nCol - errNum;
            // The +1 reserves seq[0] for the length descriptor. With 3 rows, 2 columns and ecl 0
            // there are 6 - 2 = 4 data slots, so at most 3 data codewords fit.
            if (codewordSeq.Length + 1 > dataNum)
            {
                return null;
            }

            // symbol length descriptor, data and pad codewords, then the error correction codewords
            int[] seq = new int[nRow * nCol];
            // The length descriptor counts itself plus the data and pad codewords, i.e. every
            // codeword before the error correction ones.
            seq[0] = dataNum;
            System.Array.Copy(codewordSeq, 0, seq, 1, codewordSeq.Length);
            for (int count = codewordSeq.Length + 1; count < dataNum; count++)
            {
                // Unused data slots are filled with the pad codeword 900.
                seq[count] = 900;
            }
            int[] errSeq = generateErrorCodes(seq, dataNum, errNum);
            System.Array.Copy(errSeq, 0, seq, dataNum, errNum);

            int[][] mat = new int[nRow][];
            for (int row = 0; row < nRow; row++)
            {
                // Row indicator values grow by 30 per group of three rows, e.g. rows 3 to 5 add
                // 30.
                int rowGroup = row / 3 * 30;
                int rowsInfo = rowGroup + (nRow - 1) / 3;
                int levelInfo = rowGroup + ecl * 3 + (nRow - 1) % 3;
                int colsInfo = rowGroup + nCol - 1;

                mat[row] = new int[nCol + 2];
                // The three indicator values rotate with row % 3, so the row count, level and
                // column count each show on both sides within every three rows.
                switch (row % 3)
                {
                    case 0:
                        mat[row][0] = rowsInfo;
                        mat[row][nCol + 1] = colsInfo;
                        break;
                    case 1:
                        mat[row][0] = levelInfo;
                        mat[row][nCol + 1] = rowsInfo;
                        break;
                    default:
                        mat[row][0] = colsInfo;
                        mat[row][nCol + 1] = levelInfo;
                        break;
                }
                // Codewords fill the matrix row by row, nCol per row, between the two indicators.
                System.Array.Copy(seq, row * nCol, mat[row], 1, nCol);
            }
            return mat;
        }

        /// <summary>
        /// Reed-Solomon error correction codewords over GF(929), ISO/IEC 15438 Annex F
        /// </summary>
        /// <param name="data">Codewords, the first dataNum of which are data</param>
        /// <param name="dataNum">Number of data codewords</param>
        /// <param name="errNum">Number of error correction codewords</param>
        /// <returns>Error correction codewords, highest degree first</returns>
        private static int[] generateErrorCodes(int[] data, int dataNum, int errNum)
        {
            int[] errCoef = null;
            // The coefficient table is picked by its length, which must equal errNum.
            for (int count = 0; count < C.ErrorCorrectionTables.ERROR_COEFFICIENT.Length; count++)
            {
                if (errNum == C.ErrorCorrectionTables.ERROR_COEFFICIENT[count].Length)
                {
                    errCoef = C.ErrorCorrectionTables.ERROR_COEFFICIENT[count];
                    break;
                }
            }

            int[] error = new int[errNum];
            for (int count = 0; count < dataNum; count++)
            {
                // Polynomial division as a shift register, fed back from the highest-degree stage.
                int temp = (data[count] + error[errNum - 1]) % MODULUS;
                for (int j = errNum - 1; j > 0; j--)
                {
                    error[j] = (error[j - 1] + MODULUS - temp * errCoef[j] % MODULUS) % MODULUS;
                }
                error[0] = (MODULUS - temp * errCoef[0] % MODULUS) % MODULUS;
            }

            int[] result = new int[errNum];
            for (int count = 0; count < errNum; count++)
            {
                int value = error[errNum - 1 - count];
                // The register holds negated remainders, so each is negated mod 929 here, with
                // zero left as zero.
                result[count] = value != 0 ? MODULUS - value : 0;
            }
            return result;
        }
    }
}
