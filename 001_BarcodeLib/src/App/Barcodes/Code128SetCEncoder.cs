/*
 * Packs ASCII digits two at a time into Code 128 character set C codewords, after start codeword
 * 0x69. The sequence check rejects an odd digit count.
 */
namespace App.Barcodes
{
    internal class Code128SetCEncoder : Code128Symbology
    {
        public Code128SetCEncoder()
        {
            this.encodingType = 0x19;
        }

        protected override bool validate(int aCharVal)
        {
            return ((aCharVal >= 0x30) && (aCharVal <= 0x39));
        }

        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            if ((srcValSeq.Length % 2) != 0)
            {
                // Null signals that the filtered sequence has an odd length, since set C needs
                // complete digit pairs.
                return null;
            }
            return srcValSeq;
        }

        public sealed override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            int[] validMsgValSeq = userInput.getValidMsgValSeq(true);
            // Half the digit count rounded up, plus one for the start codeword: 4 digits give ((4
            // + 1) / 2) + 1 = 3 slots.
            int[] codewords = new int[((validMsgValSeq.Length + 1) / 2) + 1];
            codewords[0] = 0x69;
            for (int i = 0; i < validMsgValSeq.Length; i += 2)
            {
                int highDigit = validMsgValSeq[i] - 0x30;
                int lowDigit = 0;
                if ((i + 1) < validMsgValSeq.Length)
                {
                    lowDigit = validMsgValSeq[i + 1] - 0x30;
                }
                // '1','2','3','4' give 12 and 34. An unpaired last digit keeps a zero low digit,
                // so a lone '5' gives 50.
                codewords[(i / 2) + 1] = (highDigit * 10) + lowDigit;
            }
            return codewords;
        }
    }
}
