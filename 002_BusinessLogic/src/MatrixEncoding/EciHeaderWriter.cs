namespace MatrixEncoding
{
    /// <summary>
    /// ECI header of the QR data stage
    /// </summary>
    internal class EciHeaderWriter
    {
        /// <summary>
        /// Write the ECI mode indicator 0111 and the designator in 8, 16 or 24 bits
        /// </summary>
        internal static void assignECIHeader(BitBuffer bufStream, int designator)
        {
            bufStream.assign(7, 4);
            // The 8-bit form starts with bit 0, the 16-bit form with 10 plus 14 bits, and the
            // 24-bit form with 110 plus 21 bits. For example, 200 gives 0111 10 00000011001000.
            if (designator < 128)
            {
                bufStream.assign(designator, 8);
            }
            else if (designator < 16384)
            {
                bufStream.assign(2, 2);
                bufStream.assign(designator, 14);
            }
            else
            {
                bufStream.assign(6, 3);
                bufStream.assign(designator, 21);
            }
        }
    }
}
