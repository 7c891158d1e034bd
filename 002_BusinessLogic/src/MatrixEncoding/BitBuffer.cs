using System.Collections.Generic;

namespace MatrixEncoding
{
    /// <summary>
    /// Bit stream of the QR and Micro QR data stages, written most significant bit first
    /// </summary>
    internal class BitBuffer
    {
        private List<int> bits = new List<int>();

        public void reset()
        {
            this.bits.Clear();
        }

        /// <summary>
        /// Appends the low bitCount bits of value, highest first; any higher bits are dropped. For
        /// example, assign(7, 4) appends 0, 1, 1, 1.
        /// </summary>
        public void assign(int value, int bitCount)
        {
            for (int i = bitCount - 1; i >= 0; i--)
            {
                this.bits.Add((value >> i) & 1);
            }
        }

        public int getBitCount()
        {
            return this.bits.Count;
        }

        public int[] buildCodewords()
        {
            // Rounds up, so a final partial byte is left-aligned with zero low bits. For example,
            // 12 bits give 2 codewords, the second being bbbb0000.
            int[] codewords = new int[(this.bits.Count + 7) / 8];
            for (int i = 0; i < this.bits.Count; i++)
            {
                codewords[i / 8] |= this.bits[i] << (7 - i % 8);
            }
            return codewords;
        }
    }
}
