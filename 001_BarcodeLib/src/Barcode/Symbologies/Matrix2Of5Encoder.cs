namespace Barcode.Symbologies
{
    using Barcodes4;
    using Text;

    internal class Matrix2Of5Encoder : BarcodeEncoder
    {
        private static int NarrowWidth = 1;
        private static int WideWidth = 2;
        private static int ModulesPerDigit = 5;
        private static char[] ValidChars = new char[] { 
            '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
         };
        private static int[] StartPattern = new int[] { WideWidth, WideWidth, NarrowWidth };
        private static int[] StopPattern = new int[] { WideWidth, NarrowWidth, WideWidth };
        private static int[][] DigitPatterns = new int[][] { 
            new int[] { NarrowWidth, NarrowWidth, WideWidth, WideWidth, NarrowWidth }, new int[] { WideWidth, NarrowWidth, NarrowWidth, NarrowWidth, WideWidth }, new int[] { NarrowWidth, WideWidth, NarrowWidth, NarrowWidth, WideWidth }, new int[] { WideWidth, WideWidth, NarrowWidth, NarrowWidth, NarrowWidth }, new int[] { NarrowWidth, NarrowWidth, WideWidth, NarrowWidth, WideWidth }, new int[] { WideWidth, NarrowWidth, WideWidth, NarrowWidth, NarrowWidth }, new int[] { NarrowWidth, WideWidth, WideWidth, NarrowWidth, NarrowWidth }, new int[] { NarrowWidth, NarrowWidth, NarrowWidth, WideWidth, WideWidth }, new int[] { WideWidth, NarrowWidth, NarrowWidth, WideWidth, NarrowWidth }, new int[] { NarrowWidth, WideWidth, NarrowWidth, WideWidth, NarrowWidth }
         };

        public Matrix2Of5Encoder()
        {
            this.encodingType = 2;
            this.wideNarrowRatio = 3f;
            this.checksumMode = BarcodeEncoder.ModeDisabled;
            this.quietZoneMode = BarcodeEncoder.ModeEnabled;
            this.bearerBarMode = BarcodeEncoder.ModeEnabled;
            this.hriMode = BarcodeEncoder.ModeEnabled;
            this.defaultQuietZone = 2;
            this.defaultBearerBar = 0;
        }

        public sealed override int[] appendCheckSum(int[] codewordSeq) => 
            codewordSeq;

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput) => 
            userInput.getValidMsgValSeq(true);

        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum) => 
            new Barcode2.TextSymbol[] { new Barcode2.TextSymbol() {
                textStr=TextConverter.convertToString(msgSeqVal),
                distanceY=this.textMarginInPixel
            } };

        protected override bool validate(int aCharVal)
        {
            if ((aCharVal < 0x30) || (aCharVal > 0x39))
            {
                return false;
            }
            return true;
        }

        public sealed override int[] validate(int[] srcValSeq) => 
            Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);

        private int GetModuleCount(int[] g)
        {
            int num = StartPattern.Length + StopPattern.Length;
            return (num + (g.Length * ModulesPerDigit));
        }

        private int WritePattern(Barcodes.BarElement[] g, int h, int[] i, bool j)
        {
            int num = h;
            for (int k = 0; k < i.Length; k++)
            {
                g[num].setType(0);
                g[num].setModuleWidth(i[k]);
                g[num].setInterval((k < (i.Length - 1)) || !j);
                num++;
            }
            return num;
        }

        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq) => 
            null;

        public override Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            Barcodes.BarElement[] g = new Barcodes.BarElement[this.GetModuleCount(codewordSeq)];
            for (int j = 0; j < g.Length; j++)
            {
                g[j] = new Barcodes.BarElement();
            }
            int h = 0;
            h = this.WritePattern(g, h, StartPattern, false);
            for (int i = 0; i < codewordSeq.Length; i++)
            {
                int index = codewordSeq[i] - 0x30;
                if ((index >= 0) || (index <= 9))
                {
                    h = this.WritePattern(g, h, DigitPatterns[index], false);
                }
            }
            this.WritePattern(g, h, StopPattern, true);
            return g;
        }
    }
}
