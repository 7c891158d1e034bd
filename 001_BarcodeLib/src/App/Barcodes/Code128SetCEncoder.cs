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
            int[] numArray = srcValSeq;
            if ((srcValSeq.Length % 2) != 0)
            {
                return null;
            }
            return numArray;
        }

        public sealed override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            int[] validMsgValSeq = userInput.getValidMsgValSeq(true);
            int[] numArray2 = new int[((validMsgValSeq.Length + 1) / 2) + 1];
            numArray2[0] = 0x69;
            for (int i = 0; i < validMsgValSeq.Length; i += 2)
            {
                int num2 = validMsgValSeq[i] - 0x30;
                int num3 = 0;
                if ((i + 1) < validMsgValSeq.Length)
                {
                    num3 = validMsgValSeq[i + 1] - 0x30;
                }
                numArray2[(i / 2) + 1] = (num2 * 10) + num3;
            }
            return numArray2;
        }
    }
}
