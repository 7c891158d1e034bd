namespace MatrixEncoding
{
    /// <summary>
    /// Numeric mode of the QR and Micro QR data stages
    /// </summary>
    internal class NumericEncoder
    {
        internal static bool IsDigit(int value)
        {
            return value >= '0' && value <= '9';
        }

        /// <summary>
        /// Encode groups of 3 digits into 10 bits, a last group of 2 into 7 and of 1 into 4
        /// </summary>
        internal static void EncodeDigits(int[] srcStream, int offset, int dataLen, BitBuffer bufStream)
        {
            for (int i = 0; i < dataLen; i += 3)
            {
                int groupLen = System.Math.Min(3, dataLen - i);
                int value = 0;
                for (int j = 0; j < groupLen; j++)
                {
                    value = value * 10 + (srcStream[offset + i + j] - '0');
                }
                bufStream.assign(value, groupLen * 3 + 1);
            }
        }
    }
}
