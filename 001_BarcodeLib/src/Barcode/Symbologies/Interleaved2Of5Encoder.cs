/*
 * Renders numeric messages as interleaved 2 of 5. Digits are taken in pairs: the first digit of
 * each pair is drawn with bars and the second with the spaces between them. PadToEven adds a
 * leading '0' to an odd-length sequence for both the bars and the readable text, and the optional
 * mod-10 check digit uses weights 3 and 1. WritePattern turns width lists into BarElement entries,
 * alternating bar and space by position. translate sizes the array with GetModuleCount, then
 * writes the start pattern, the digit pairs and the stop pattern in that order.
 */
namespace Barcode.Symbologies
{
    using Barcodes4;
    using System;

    internal class Interleaved2Of5Encoder : BarcodeEncoder
    {
        /// <summary>
        /// Widths are in modules, so a wide element is three times a narrow one.
        /// </summary>
        private static int NarrowWidth = 1;
        private static int WideWidth = 3;
        private static int ModulesPerDigit = 5;
        private static char[] ValidChars = new char[] { 
            '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'
         };
        /// <summary>
        /// Four narrow elements, which WritePattern types as bar, space, bar, space.
        /// </summary>
        private static int[] StartPattern = new int[] { NarrowWidth, NarrowWidth, NarrowWidth, NarrowWidth };
        /// <summary>
        /// A wide bar, a narrow space and a narrow bar.
        /// </summary>
        private static int[] StopPattern = new int[] { WideWidth, NarrowWidth, NarrowWidth };
        /// <summary>
        /// One five-element width list per digit 0 to 9, indexed by the digit's value; each list
        /// has exactly two wide entries.
        /// </summary>
        private static int[][] DigitPatterns = new int[][] { 
            new int[] { NarrowWidth, NarrowWidth, WideWidth, WideWidth, NarrowWidth }, new int[] { WideWidth, NarrowWidth, NarrowWidth, NarrowWidth, WideWidth }, new int[] { NarrowWidth, WideWidth, NarrowWidth, NarrowWidth, WideWidth }, new int[] { WideWidth, WideWidth, NarrowWidth, NarrowWidth, NarrowWidth }, new int[] { NarrowWidth, NarrowWidth, WideWidth, NarrowWidth, WideWidth }, new int[] { WideWidth, NarrowWidth, WideWidth, NarrowWidth, NarrowWidth }, new int[] { NarrowWidth, WideWidth, WideWidth, NarrowWidth, NarrowWidth }, new int[] { NarrowWidth, NarrowWidth, NarrowWidth, WideWidth, WideWidth }, new int[] { WideWidth, NarrowWidth, NarrowWidth, WideWidth, NarrowWidth }, new int[] { NarrowWidth, WideWidth, NarrowWidth, WideWidth, NarrowWidth }
         };

        public Interleaved2Of5Encoder()
        {
            this.encodingType = 0x13;
            this.checksumMode = BarcodeEncoder.ModeEnabled;
            this.quietZoneMode = BarcodeEncoder.ModeEnabled;
            this.bearerBarMode = BarcodeEncoder.ModeEnabled;
            this.hriMode = BarcodeEncoder.ModeEnabled;
            this.defaultQuietZone = 2;
            this.defaultBearerBar = 0;
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            int length = codewordSeq.Length;
            int sum = 0;
            for (int i = 0; i < length; i++)
            {
                int charVal = codewordSeq[(length - 1) - i];
                // Weights run 3, 1, 3 from the rightmost value, and non-digits add nothing. For
                // 123: 3*3 + 2*1 + 1*3 = 14, so the check digit is (10 - 4) % 10 = 6, appended as
                // 0x30 + 6. A sum ending in 0 gives 0 rather than 10 through the final % 10.
                int weight = (i % 2) == 0 ? 3 : 1;
                if ((charVal >= 0x30) && (charVal <= 0x39))
                {
                    sum += (charVal - 0x30) * weight;
                }
            }
            sum = (10 - (sum % 10)) % 10;
            return Text.TextConverter.appendChecksum(codewordSeq, sum + 0x30);
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput) => 
            userInput.getValidMsgValSeq(true);

        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            int[] resultVal = msgSeqVal;
            // The check digit shows only when the caller reports one and showChecksumChar is set.
            // Padding comes afterwards, so an added check digit counts toward the even length.
            if (hasChecksum && this.showChecksumChar)
            {
                resultVal = this.appendCheckSum(msgSeqVal);
            }
            resultVal = this.PadToEven(resultVal);
            return new Barcode2.TextSymbol[] { new Barcode2.TextSymbol() {
                textStr=Text.TextConverter.convertToString(resultVal),
                distanceY=this.textMarginInPixel
            } };
        }

        protected override bool validate(int aCharVal)
        {
            if ((aCharVal < 0x30) || (aCharVal > 0x39))
            {
                return false;
            }
            return true;
        }

        public override int[] validate(int[] srcValSeq) => 
            Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);

        private int GetModuleCount(int[] digits)
        {
            // Four start elements, three stop elements and five per digit: two digits give 4 + 3 +
            // 10 = 17.
            return (StartPattern.Length + StopPattern.Length + (digits.Length * ModulesPerDigit));
        }

        private int WritePattern(Barcodes.BarElement[] bars, int start, int[] pattern, bool isLast)
        {
            int pos = start;
            for (int k = 0; k < pattern.Length; k++)
            {
                // Even positions are bars and odd ones are spaces, which is how the second digit
                // of a pair lands in the gaps.
                if ((k % 2) == 0)
                {
                    bars[pos].setType(Barcodes.BarElement.TYPE_BAR);
                }
                else
                {
                    bars[pos].setType(Barcodes.BarElement.TYPE_SPACE);
                }
                bars[pos].setModuleWidth(pattern[k]);
                // Every element is written without an interval, because spaces here are elements
                // of their own.
                bars[pos].setInterval(false);
                pos++;
            }
            return pos;
        }

        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq) => 
            null;

        protected int[] PadToEven(int[] srcValSeq)
        {
            // Prefixing a zero keeps the value unchanged: 123 becomes 0123.
            if ((srcValSeq.Length % 2) == 1)
            {
                int[] destinationArray = new int[srcValSeq.Length + 1];
                destinationArray[0] = 0x30;
                Array.Copy(srcValSeq, 0, destinationArray, 1, srcValSeq.Length);
                return destinationArray;
            }
            return srcValSeq;
        }

        public override Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            // Padding comes first because digits are read two at a time and j + 1 must exist.
            int[] tSrc = this.PadToEven(codewordSeq);
            Barcodes.BarElement[] bars = new Barcodes.BarElement[this.GetModuleCount(tSrc)];
            for (int k = 0; k < bars.Length; k++)
            {
                bars[k] = new Barcodes.BarElement();
            }
            int pos = 0;
            pos = this.WritePattern(bars, pos, StartPattern, false);
            for (int j = 0; j < tSrc.Length; j += 2)
            {
                int index = tSrc[j] - 0x30;
                int num4 = tSrc[j + 1] - 0x30;
                if (((index >= 0) || (index <= 9)) && ((num4 >= 0) || (num4 <= 9)))
                {
                    // The ten widths alternate a first-digit bar with a second-digit space; the
                    // pair 3,8 gives W W W N N N N W N N.
                    int[] resultVal = new int[ModulesPerDigit * 2];
                    for (int i = 0; i < ModulesPerDigit; i++)
                    {
                        resultVal[i * 2] = DigitPatterns[index][i];
                        resultVal[(i * 2) + 1] = DigitPatterns[num4][i];
                    }
                    pos = this.WritePattern(bars, pos, resultVal, false);
                }
            }
            // The stop pattern goes last, and its returned position is not used.
            this.WritePattern(bars, pos, StopPattern, true);
            return bars;
        }
    }
}
