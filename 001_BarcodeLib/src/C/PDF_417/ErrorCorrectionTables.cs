namespace C
{
    /// <summary>
    /// Error correction tables of PDF417 and MicroPDF417 (ISO/IEC 24728, ISO/IEC 15438)
    /// </summary>
    internal class ErrorCorrectionTables
    {
        /// <summary>
        /// GF(929) generator polynomial coefficients, one row per count of error correction codewords
        /// </summary>
        public static int[][] ERROR_COEFFICIENT = new int[0][];

        /// <summary>
        /// Count of error correction codewords for each MicroPDF417 size
        /// </summary>
        public static int[] NUM_ERR_CODE = new int[34];
    }
}
