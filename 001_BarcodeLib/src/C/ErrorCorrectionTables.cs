namespace C
{
    /// <summary>
    /// Error correction tables of PDF417 and MicroPDF417 (ISO/IEC 24728, ISO/IEC 15438)
    /// </summary>
    internal class ErrorCorrectionTables
    {
        /// <summary>
        /// GF(929) generator polynomial coefficients, one row per count of error correction codewords:
        /// 2^(level+1) for the PDF417 levels 0..8, then the other counts of MicroPDF417 and CC-A.
        /// Lowest degree first, the leading 1 left out (k=2: {27, 917})
        /// </summary>
        public static int[][] ERROR_COEFFICIENT = generateCoefficients(new int[] {
            2, 4, 8, 16, 32, 64, 128, 256, 512,
            5, 6, 7, 9, 10, 11, 12, 13, 14, 15, 18, 21, 26, 38, 44, 50 });

        /// <summary>
        /// Count of error correction codewords for each MicroPDF417 size
        /// </summary>
        public static int[] NUM_ERR_CODE = {
            7, 7, 7, 8, 8, 8,
            8, 9, 9, 10, 11, 13, 15,
            12, 14, 16, 18, 21, 26, 32, 38, 44, 50,
            8, 12, 14, 16, 18, 21, 26, 32, 38, 44, 50 };

        /// <summary>
        /// Expand (x - 3)(x - 3^2)...(x - 3^k) modulo 929 for each count k
        /// </summary>
        private static int[][] generateCoefficients(int[] counts)
        {
            int[][] rows = new int[counts.Length][];
            for (int n = 0; n < counts.Length; n++)
            {
                int k = counts[n];
                int[] poly = new int[k + 1];
                poly[0] = 1;
                int root = 1;
                for (int i = 1; i <= k; i++)
                {
                    // root becomes 3^i mod 929, the i-th root of the generator polynomial.
                    root = root * 3 % 929;
                    // Going from the high degree down reads poly[j - 1] before this pass
                    // overwrites it, so the product by (x - root) is done in place.
                    for (int j = i; j > 0; j--)
                    {
                        // Adding 929 before the final % keeps the difference non-negative; poly[j]
                        // * root stays below 929 * 929 and fits an int.
                        poly[j] = (poly[j - 1] + 929 - poly[j] * root % 929) % 929;
                    }
                    poly[0] = (929 - poly[0] * root % 929) % 929;
                }
                // poly[k] is always the leading 1 and is dropped. For k=2: (x - 3)(x - 9) = x^2 -
                // 12x + 27, giving {27, 917}.
                rows[n] = new int[k];
                System.Array.Copy(poly, rows[n], k);
            }
            return rows;
        }
    }
}
