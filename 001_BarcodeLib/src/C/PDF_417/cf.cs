namespace Barcode
{
    /// <summary>
    /// Codeword conversion and codeword matrix of the CC-C composite component
    /// </summary>
    internal class cf
    {
        public static int[] conversion(byte[] bStr)
        {
            return ByteCompactor.conversion(bStr);
        }

        public static int[][] generateCodewordMatrix(int[] codewordSeq, int nRow, int nCol, int ecl)
        {
            return null;
        }
    }
}
