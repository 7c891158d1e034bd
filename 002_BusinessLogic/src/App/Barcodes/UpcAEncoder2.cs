/*
 * Encodes a twelve-digit numeric message plus a computed check digit as one row of bars: edge
 * guard, six left digits, middle guard, six right digits, edge guard. validate accepts exactly
 * twelve digit characters and appendCheckSum adds a thirteenth. translate reads indexes 0 through
 * 12, so it needs a thirteen-value sequence like the one appendCheckSum returns: index 0 only
 * selects left-half parity, and indexes 1 through 12 are drawn. convertToHRI computes the check
 * digit itself and places three labels at the slot positions translate uses.
 */
using Barcodes;
using Text;

namespace App.Barcodes
{
    class UpcAEncoder2 : SupplementBase
    {
        /// <summary>
        /// Used both as the required input length and as the number of drawn digit patterns in
        /// GetBarCount.
        /// </summary>
        private static int DataLength = 12;

        /// <summary>
        /// The row is the value at index 0 and the column is the left-half position (1 to 6 minus
        /// one); the first column is always odd, row 0 is all odd, and every other row has exactly
        /// three even entries.
        /// </summary>
        protected static int[][] LeftParityTable = { //左侧扫描规则
      new[] {UseLeftOdd, UseLeftOdd, UseLeftOdd, UseLeftOdd, UseLeftOdd, UseLeftOdd},
      new[] {UseLeftOdd, UseLeftOdd, UseLeftEven, UseLeftOdd, UseLeftEven, UseLeftEven},
      new[] {UseLeftOdd, UseLeftOdd, UseLeftEven, UseLeftEven, UseLeftOdd, UseLeftEven},
      new[] {UseLeftOdd, UseLeftOdd, UseLeftEven, UseLeftEven, UseLeftEven, UseLeftOdd},
      new[] {UseLeftOdd, UseLeftEven, UseLeftOdd, UseLeftOdd, UseLeftEven, UseLeftEven},
      new[] {UseLeftOdd, UseLeftEven, UseLeftEven, UseLeftOdd, UseLeftOdd, UseLeftEven},
      new[] {UseLeftOdd, UseLeftEven, UseLeftEven, UseLeftEven, UseLeftOdd, UseLeftOdd},
      new[] {UseLeftOdd, UseLeftEven, UseLeftOdd, UseLeftEven, UseLeftOdd, UseLeftEven},
      new[] {UseLeftOdd, UseLeftEven, UseLeftOdd, UseLeftEven, UseLeftEven, UseLeftOdd},
      new[] {UseLeftOdd, UseLeftEven, UseLeftEven, UseLeftOdd, UseLeftEven, UseLeftOdd}

    };



        public UpcAEncoder2()
        {
            encodingType = 10;
            ascenderFullRatio = 0.932653f;
            checksumMode = quietZoneMode = ModeForced;
            bearerBarMode = hriMode = ModeEnabled;
            defaultQuietZone = 2;
            defaultBearerBar = 0;
        }

        /// <summary>
        /// After filtering, returns a fresh copy only when exactly twelve values remain and each is
        /// '0' to '9'; any other input gives null.
        /// </summary>
        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            int[] result = null;

            if (srcValSeq.Length == DataLength && System.Array.TrueForAll(srcValSeq, validate))
            {
                result = new int[DataLength];
                System.Array.Copy(srcValSeq, 0, result, 0, DataLength);
            }
            return result;
        }


        /// <summary>
        /// Weights alternate 3, 1, 3, … starting from the rightmost value, and values that are not
        /// digit characters add nothing. The check digit is added as a character code after the
        /// input values.
        /// </summary>
        public sealed override int[] appendCheckSum(int[] codewordSeq)
        {
            var length = codewordSeq.Length;
            var sum = 0;
            int index, value, weight;

            for (index = 0; index < length; index++)
            {
                value = codewordSeq[length - 1 - index];

                weight = (index % 2 == 0 ? 3 : 1);

                if (value >= 48 && value <= 57)
                {
                    sum += (value - 48) * weight;
                }
            }
            // The outer % 10 turns a sum that is a multiple of ten into 0 instead of 10. Example
            // "000000000001": 1 × 3 = 3, so the check is 7; all zeros give 0.
            sum = (10 - sum % 10) % 10;
            var result = new int[codewordSeq.Length + 1];
            result[codewordSeq.Length] = sum + 48;
            System.Array.Copy(codewordSeq, 0, result, 0, codewordSeq.Length);

            return result;
        }


        /// <summary>
        /// Fills 59 slots: edge guard 0-2, left digits 3-26, middle guard 27-31, right digits
        /// 32-55, edge guard 56-58. Example: a leading 5 selects row O E E O O E for the six left
        /// digits.
        /// </summary>
        public sealed override BarElement[] translate(int[] codewordSeq)
        {
            var bars = new BarElement[GetBarCount(codewordSeq)];
            for (var i = 0; i < bars.Length; i++)
            {
                bars[i] = new BarElement();
            }

            int position = 0, start = 0;
            position = WriteBarSequence(bars, position, EdgeGuardPattern, false, true);
            start = position;

            var firstDigit = codewordSeq[0] - 48;
            for (var index = 1; index <= 6; index++)
            {
                var digit = codewordSeq[index] - 48;
                if (digit >= 0 && digit <= 9)
                {
                    //奇偶组合
                    if (LeftParityTable[firstDigit][index - 1] == UseLeftOdd)
                    {
                        position = WriteBarSequence(bars, position, LeftOddPatterns[digit], false, false);
                    }
                    else
                    {
                        position = WriteBarSequence(bars, position, LeftEvenPatterns[digit], false, false);
                    }
                }
            }
            // Gives the ascender ratio to left-digit slots 3-26 only, so the guards keep their own
            // height.
            SetBarMetrics(bars, start, position, BarElement.TYPEEX_ASCENDER, ascenderFullRatio);

            position = WriteBarSequence(bars, position, MiddleGuardPattern, false, false);


            start = position;
            for (var index = 7; index <= 12; index++)
            {
                var digit = codewordSeq[index] - 48;
                if (digit >= 0 && digit <= 9)
                {
                    // Right digits start with a bar, the opposite of the left half.
                    position = WriteBarSequence(bars, position, RightPatterns[digit], false, true);
                }
            }
            SetBarMetrics(bars, start, position, BarElement.TYPEEX_ASCENDER, ascenderFullRatio);

            // The returned position is not needed because the end guard fills the array's last
            // three slots.
            WriteBarSequence(bars, position, EdgeGuardPattern, true, true);

            return bars;
        }

        /// <summary>
        /// 3+5+3+48 = 59 slots, fixed for every sequence regardless of its length.
        /// </summary>
        private int GetBarCount(int[] codewords)
        {
            var count = EdgeGuardPattern.Length + MiddleGuardPattern.Length + EdgeGuardPattern.Length;
            count += DataLength * BarsPerDigit;
            return count;
        }

        /// <summary>
        /// Expects the twelve values without a check digit, because it appends one itself. Label 0
        /// shows characters 1-6 over slots 3-27. Label 1 shows characters 7-12 starting at 3+24+5 =
        /// 32 and ending at 56. Label 2 shows character 0 at the bottom left over slots 0-3.
        /// </summary>
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            var withChecksum = appendCheckSum(msgSeqVal);
            var text = TextConverter.convertToString(withChecksum);

            var texts = new Barcode2.TextSymbol[3];
            texts[0] = new Barcode2.TextSymbol();
            texts[0].textStr = text.Substring(1, 6);
            texts[0].startBarId = EdgeGuardPattern.Length;
            texts[0].stopBarId = texts[0].startBarId + 6 * BarsPerDigit;
            texts[0].distanceX = 0;
            texts[0].distanceY = textMarginInPixel;


            texts[1] = new Barcode2.TextSymbol();
            texts[1].textStr = text.Substring(7, 6);
            texts[1].startBarId = EdgeGuardPattern.Length + 6 * BarsPerDigit + MiddleGuardPattern.Length;
            texts[1].stopBarId = texts[1].startBarId + 6 * BarsPerDigit;
            texts[1].distanceX = 0;
            texts[1].distanceY = textMarginInPixel;

            texts[2] = new Barcode2.TextSymbol();
            texts[2].textStr = text.Substring(0, 1);
            texts[2].startBarId = 0;
            texts[2].stopBarId = EdgeGuardPattern.Length;
            texts[2].position = Barcode2.TextSymbol.TEXT_POSITION_BOTTOMLEFT;
            texts[2].distanceX = 2;
            texts[2].distanceY = textMarginInPixel;

            return texts;
        }


    }
}
