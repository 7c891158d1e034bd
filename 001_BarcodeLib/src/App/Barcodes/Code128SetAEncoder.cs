/*
 * Turns a message into Code 128 character set A codewords. Values 1 through 0x5f are accepted,
 * along with the two values 0x1a1001 and 0x1a1002. convertCodeword puts start codeword 0x67 first
 * and then maps each value to exactly one codeword.
 */
namespace App.Barcodes
{
    internal class Code128SetAEncoder : Code128Symbology
    {
        public Code128SetAEncoder()
        {
            this.encodingType = 0x17;
        }

        /// <summary>
        /// Zero is rejected because the range starts above it; 0x60 and above are rejected too,
        /// except for the two listed values.
        /// </summary>
        protected override bool validate(int aCharVal)
        {
            if ((aCharVal > 0) && (aCharVal <= 0x5f))
            {
                return true;
            }
            if (aCharVal == 0x1a1001)
            {
                return true;
            }
            if (aCharVal == 0x1a1002)
            {
                return true;
            }
            return false;
        }

        public sealed override int[] validate(int[] srcValSeq)
        {
            return Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
        }

        public sealed override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            int[] validMsgValSeq = userInput.getValidMsgValSeq(true);
            // One slot for the start codeword plus one per value, since every value yields a
            // single codeword.
            int[] codewords = new int[validMsgValSeq.Length + 1];
            int count = 0;
            codewords[count++] = 0x67;
            for (int i = 0; i < validMsgValSeq.Length; i++)
            {
                int charVal = validMsgValSeq[i];
                if (charVal == 0x1a1001)
                {
                    codewords[count++] = 0x61;
                }
                else if (charVal == 0x1a1002)
                {
                    codewords[count++] = 0x60;
                }
                else
                {
                    // Values below 0x20 move up by 0x40 and the rest move down by 0x20: 0x01 gives
                    // 65, and 'A' (0x41) gives 33.
                    codewords[count++] = (charVal < 0x20) ? (charVal + 0x40) : (charVal - 0x20);
                }
            }
            return codewords;
        }
    }
}
