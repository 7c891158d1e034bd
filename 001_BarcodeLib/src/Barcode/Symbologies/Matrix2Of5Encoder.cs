/*
 * Draws numeric messages as matrix 2 of 5 bars with no check digit. Each digit maps to five
 * elements from DigitPatterns, framed by three-element start and stop patterns, and the readable
 * text is the digits unchanged. WritePattern types every element as a bar and relies on the
 * interval flag for the gaps; the flag is set on all but the final stop element.
 */
namespace Barcode.Symbologies
{
    using Barcodes4;
    using Text;

    internal class Matrix2Of5Encoder : BarcodeEncoder
    {
        private static int NarrowWidth = 1;
        /// <summary>
        /// In these tables a wide element is twice a narrow one.
        /// </summary>
        private static int WideWidth = 2;
        private static int ModulesPerDigit = 5;
        private static char[] ValidChars = new char[] { 
            '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
         };
        private static int[] StartPattern = new int[] { WideWidth, WideWidth, NarrowWidth };
        private static int[] StopPattern = new int[] { WideWidth, NarrowWidth, WideWidth };
        /// <summary>
        /// Five widths per digit 0 to 9, indexed by the digit's value, each with exactly two wide
        /// entries.
        /// </summary>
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

        /// <summary>
        /// Returns the input unchanged, in line with the disabled checksum mode set in the
        /// constructor.
        /// </summary>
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

        private int GetModuleCount(int[] digits)
        {
            // Three start elements, three stop elements and five per digit: 4 digits give 3 + 3 +
            // 20 = 26.
            return (StartPattern.Length + StopPattern.Length + (digits.Length * ModulesPerDigit));
        }

        private int WritePattern(Barcodes.BarElement[] bars, int start, int[] pattern, bool isLast)
        {
            int pos = start;
            for (int k = 0; k < pattern.Length; k++)
            {
                // Every element is a bar, so separation comes only from the interval flag set
                // below.
                bars[pos].setType(Barcodes.BarElement.TYPE_BAR);
                bars[pos].setModuleWidth(pattern[k]);
                // The interval is false only for the last element of a pattern written with
                // isLast, so the stop pattern gets true, true, false and the closing bar has no
                // trailing gap.
                bars[pos].setInterval((k < (pattern.Length - 1)) || !isLast);
                pos++;
            }
            return pos;
        }

        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq) => 
            null;

        public override Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            // No padding: each digit is drawn on its own, so an odd length needs no leading zero.
            Barcodes.BarElement[] bars = new Barcodes.BarElement[this.GetModuleCount(codewordSeq)];
            for (int j = 0; j < bars.Length; j++)
            {
                bars[j] = new Barcodes.BarElement();
            }
            int pos = 0;
            pos = this.WritePattern(bars, pos, StartPattern, false);
            for (int i = 0; i < codewordSeq.Length; i++)
            {
                int index = codewordSeq[i] - 0x30;
                if ((index >= 0) || (index <= 9))
                {
                    // Each digit's value picks its row in DigitPatterns, so '7' (0x37) draws row
                    // 7.
                    pos = this.WritePattern(bars, pos, DigitPatterns[index], false);
                }
            }
            // Passing isLast drops the interval after the final bar, and the returned position is
            // not needed.
            this.WritePattern(bars, pos, StopPattern, true);
            return bars;
        }
    }
}
