namespace App.Barcodes
{
    internal class Code128SetAEncoder : Code128Symbology
    {
        public Code128SetAEncoder()
        {
            this.encodingType = 0x17;
        }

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
            int[] numArray2 = new int[validMsgValSeq.Length + 1];
            int num = 0;
            numArray2[num++] = 0x67;
            for (int i = 0; i < validMsgValSeq.Length; i++)
            {
                int num2 = validMsgValSeq[i];
                if (num2 == 0x1a1001)
                {
                    numArray2[num++] = 0x61;
                }
                else if (num2 == 0x1a1002)
                {
                    numArray2[num++] = 0x60;
                }
                else
                {
                    numArray2[num++] = (num2 < 0x20) ? (num2 + 0x40) : (num2 - 0x20);
                }
            }
            return numArray2;
        }
    }
}
