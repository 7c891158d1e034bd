/*
 * Builds bar-and-space runs from tables of module widths and uses them to encode two- or
 * five-digit add-on symbols. WriteBarSequence writes one pattern into consecutive preallocated
 * BarElement slots and returns the next free slot, so each write starts where the last one ended.
 * The add-on encoders size the array with GetAddOnBarCount and write the start pattern. They then
 * write each digit's pattern, picked from the odd or even table, with separators between digits,
 * and apply a descender ratio through SetBarMetrics. The three-argument convertToHRI lines the
 * add-on text up with those same slot positions.
 */
using Barcodes;
using Text;

namespace App.Barcodes
{
    class SupplementBase : Barcodes4.BarcodeEncoder
    {
        /// <summary>
        /// In the tables that are drawn, the Alt names sit on widths that WriteBarSequence writes
        /// as spaces and the plain names sit on bars; both sets have equal values, so swapping one
        /// for the other leaves the output unchanged.
        /// </summary>
        protected static int OneUnit = 1, TwoUnits = 2, ThreeUnits = 3, FourUnits = 4;
        protected static int OneUnitAlt = 1, TwoUnitsAlt = 2, ThreeUnitsAlt = 3, FourUnitsAlt = 4;

        /// <summary>
        /// Every digit pattern below holds exactly four widths, and each row sums to seven modules
        /// (for example 3+2+1+1); the slot counts in GetAddOnBarCount and GetBarCount depend on the
        /// four.
        /// </summary>
        protected static int BarsPerDigit = 4;
        protected static char[] DigitChars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        protected static int[] EdgeGuardPattern = { OneUnit, OneUnitAlt, OneUnit };
        protected static int[] MiddleGuardPattern = { OneUnitAlt, OneUnit, OneUnitAlt, OneUnit, OneUnitAlt };
        protected static int[] ExtendedGuardPattern = { OneUnitAlt, OneUnit, OneUnitAlt, OneUnit, OneUnitAlt, OneUnit };


        protected static int[] AddOnStartPattern = { OneUnit, OneUnitAlt, TwoUnits };
        protected static int[] SeparatorPattern = { OneUnitAlt, OneUnit };

        /// <summary>
        /// Indexed by digit value and drawn with startWithBar false, so the widths alternate space,
        /// bar, space, bar.
        /// </summary>
        protected static int[][] LeftOddPatterns = {
      new[] {ThreeUnitsAlt, TwoUnits, OneUnitAlt, OneUnit},
      new[] {TwoUnitsAlt, TwoUnits, TwoUnitsAlt, OneUnit},
      new[] {TwoUnitsAlt, OneUnit, TwoUnitsAlt, TwoUnits},
      new[] {OneUnitAlt, FourUnits, OneUnitAlt, OneUnit},
      new[] {OneUnitAlt, OneUnit, ThreeUnitsAlt, TwoUnits},
      new[] {OneUnitAlt, TwoUnits, ThreeUnitsAlt, OneUnit},
      new[] {OneUnitAlt, OneUnit, OneUnitAlt, FourUnits},
      new[] {OneUnitAlt, ThreeUnits, OneUnitAlt, TwoUnits},
      new[] {OneUnitAlt, TwoUnits, OneUnitAlt, ThreeUnits},
      new[] {ThreeUnitsAlt, OneUnit, OneUnitAlt, TwoUnits}
    };

        /// <summary>
        /// Each row is the matching RightPatterns row in reverse order; for digit 0, {3,2,1,1}
        /// becomes {1,1,2,3}.
        /// </summary>
        protected static int[][] LeftEvenPatterns = {
      new[] {OneUnitAlt, OneUnit, TwoUnitsAlt, ThreeUnits},
      new[] {OneUnitAlt, TwoUnits, TwoUnitsAlt, TwoUnits},
      new[] {TwoUnitsAlt, TwoUnits, OneUnitAlt, TwoUnits},
      new[] {OneUnitAlt, OneUnit, FourUnitsAlt, OneUnit},
      new[] {TwoUnitsAlt, ThreeUnits, OneUnitAlt, OneUnit},
      new[] {OneUnitAlt, ThreeUnits, TwoUnitsAlt, OneUnit},
      new[] {FourUnitsAlt, OneUnit, OneUnitAlt, OneUnit},
      new[] {TwoUnitsAlt, OneUnit, ThreeUnitsAlt, OneUnit},
      new[] {ThreeUnitsAlt, OneUnit, TwoUnitsAlt, OneUnit},
      new[] {TwoUnitsAlt, OneUnit, OneUnitAlt, ThreeUnits}
    };

        /// <summary>
        /// Has the same widths as LeftOddPatterns row for row but is drawn with startWithBar true,
        /// so bars and spaces swap places.
        /// </summary>
        protected static int[][] RightPatterns = {
      new[] {ThreeUnits, TwoUnitsAlt, OneUnit, OneUnitAlt},
      new[] {TwoUnits, TwoUnitsAlt, TwoUnits, OneUnitAlt},
      new[] {TwoUnits, OneUnitAlt, TwoUnits, TwoUnitsAlt},
      new[] {OneUnit, FourUnitsAlt, OneUnit, OneUnitAlt},
      new[] {OneUnit, OneUnitAlt, ThreeUnits, TwoUnitsAlt},
      new[] {OneUnit, TwoUnitsAlt, ThreeUnits, OneUnitAlt},
      new[] {OneUnit, OneUnitAlt, OneUnit, FourUnitsAlt},
      new[] {OneUnit, ThreeUnitsAlt, OneUnit, TwoUnitsAlt},
      new[] {OneUnit, TwoUnitsAlt, OneUnit, ThreeUnitsAlt},
      new[] {ThreeUnits, OneUnitAlt, OneUnit, TwoUnitsAlt}
    };


        /// <summary>
        /// Values stored in the parity tables: 0 selects LeftOddPatterns and 1 selects
        /// LeftEvenPatterns.
        /// </summary>
        protected static int UseLeftOdd = 0, UseLeftEven = 1;

        /// <summary>
        /// The row is the five-digit checksum (0 to 9) and the column is the digit position (0 to
        /// 4); every row is different and has exactly two UseLeftEven entries, so the checksum is
        /// carried only by the choice of tables.
        /// </summary>
        private static int[][] FiveDigitParityTable = {
      new[] {UseLeftEven, UseLeftEven, UseLeftOdd, UseLeftOdd, UseLeftOdd},
      new[] {UseLeftEven, UseLeftOdd, UseLeftEven, UseLeftOdd, UseLeftOdd},
      new[] {UseLeftEven, UseLeftOdd, UseLeftOdd, UseLeftEven, UseLeftOdd},
      new[] {UseLeftEven, UseLeftOdd, UseLeftOdd, UseLeftOdd, UseLeftEven},
      new[] {UseLeftOdd, UseLeftEven, UseLeftEven, UseLeftOdd, UseLeftOdd},
      new[] {UseLeftOdd, UseLeftOdd, UseLeftEven, UseLeftEven, UseLeftOdd},
      new[] {UseLeftOdd, UseLeftOdd, UseLeftOdd, UseLeftEven, UseLeftEven},
      new[] {UseLeftOdd, UseLeftEven, UseLeftOdd, UseLeftEven, UseLeftOdd},
      new[] {UseLeftOdd, UseLeftEven, UseLeftOdd, UseLeftOdd, UseLeftEven},
      new[] {UseLeftOdd, UseLeftOdd, UseLeftEven, UseLeftOdd, UseLeftEven}
    };

        /// <summary>
        /// Passed as the descender ratio for add-on digit slots.
        /// </summary>
        private static float AddOnHeightRatio = 0.95f;

        public SupplementBase()
        {
            this.supplementaryPrimeRatio = 0.892057f;
            this.typeTwoWidth = false;
            this.typeContinuous = true;
            this.typeSingleColor = false;
            this.typeSingleHeight = false;
        }

        public override int[] validate(int[] srcValSeq)
        {
            return null;
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            return null;
        }

        public override BarElement[] translate(int[] codewordSeq)
        {
            return null;
        }


        /// <summary>
        /// Wraps the subclass's translate result as a one-row matrix and passes a null from
        /// translate straight through.
        /// </summary>
        public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            BarElement[] trans = translate(codewordSeq);
            if (trans == null)
            {
                return null;
            }
            return new BarElement[][] { trans };
        }


        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            return null;
        }


        /// <summary>
        /// Accepts only character codes 48 to 57, the characters '0' to '9'; UpcAEncoder2.validate
        /// uses it as the predicate for Array.TrueForAll.
        /// </summary>
        protected override bool validate(int aCharVal)
        {
            return aCharVal >= 48 && aCharVal <= 57;
        }


        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            return userInput.getValidMsgValSeq(true);
        }


        /// <summary>
        /// Fills pattern.Length slots starting at start and returns start + pattern.Length. The
        /// slots must already be constructed and the array must have room, or indexing throws. Even
        /// indexes get the starting type and odd indexes the other type. Each slot gets its width
        /// and interval false.
        /// </summary>
        protected int WriteBarSequence(BarElement[] bars, int start, int[] pattern, bool isFinal, bool startWithBar)
        {
            var position = start;
            for (var index = 0; index < pattern.Length; index++)
            {
                // Example: start 3, LeftOddPatterns[0] and startWithBar false give slot 3 a space
                // of 3, slot 4 a bar of 2, slot 5 a space of 1 and slot 6 a bar of 1, and the call
                // returns 7.
                if (index % 2 == 0)
                {
                    bars[position].setType(startWithBar ? BarElement.TYPE_BAR : BarElement.TYPE_SPACE);
                }
                else
                {
                    bars[position].setType(startWithBar ? BarElement.TYPE_SPACE : BarElement.TYPE_BAR);
                }

                bars[position].setModuleWidth(pattern[index]);
                bars[position].setInterval(false);
                position++;
            }
            return position;
        }

        /// <summary>
        /// Covers indexes from up to to - 1. Ascender, descender and tracker each receive ratio,
        /// and continue skips the reset; any other metric value sets the height ratio to 1.0
        /// instead.
        /// </summary>
        protected void SetBarMetrics(BarElement[] bars, int from, int to, int metric, float ratio)
        {
            for (var index = from; index < to; index++)
            {
                switch (metric)
                {
                    case BarElement.TYPEEX_ASCENDER:
                        bars[index].setAscender(ratio);
                        continue;
                    case BarElement.TYPEEX_DESCENDER:
                        bars[index].setDescender(ratio);
                        continue;
                    case BarElement.TYPEEX_TRACKER:
                        bars[index].setTracker(ratio);
                        continue;
                }
                bars[index].setHeightRatio(1.0f);
            }
        }

        /// <summary>
        /// Returns null for a null string. It reads the characters at indexes 0 and 1, so a shorter
        /// string throws. A two-character string gets 13 slots: start 0-2, first digit 3-6,
        /// separator 7-8, second digit 9-12.
        /// </summary>
        protected BarElement[] EncodeTwoDigitAddOn(string digits)
        {
            if (digits == null)
                return null;

            var bars = new BarElement[GetAddOnBarCount(digits)];
            for (var i = 0; i < bars.Length; i++)
            {
                bars[i] = new BarElement();
            }

            int position = 0, start = 0;
            position = WriteBarSequence(bars, position, AddOnStartPattern, false, true);

            // Subtracting 48 turns a character code into its digit value.
            var firstDigit = digits[0] - 48;
            var secondDigit = digits[1] - 48;
            var value = firstDigit * 10 + secondDigit;

            start = position;
            if (firstDigit >= 0 | firstDigit <= 9)
            {
                // The two-digit value picks the tables: the first digit uses the odd table when
                // value % 4 is 0 or 1, and the second uses the odd table when value is even.
                // Example "34": 34 % 4 = 2 gives even for 3, and 34 is even, so 4 uses odd.
                if (value % 4 < 2)
                    position = WriteBarSequence(bars, position, LeftOddPatterns[firstDigit], false, false);
                else
                    position = WriteBarSequence(bars, position, LeftEvenPatterns[firstDigit], false, false);

            }
            position = WriteBarSequence(bars, position, SeparatorPattern, false, false);
            if (secondDigit >= 0 | secondDigit <= 9)
            {
                if (value % 2 == 0)
                    position = WriteBarSequence(bars, position, LeftOddPatterns[secondDigit], true, false);
                else
                    position = WriteBarSequence(bars, position, LeftEvenPatterns[secondDigit], true, false);
            }

            SetBarMetrics(bars, start, position - 1, BarElement.TYPEEX_DESCENDER, AddOnHeightRatio);

            return bars;
        }

        /// <summary>
        /// Returns null for a null string and reads the characters at indexes 0 through 4. A
        /// five-character string gets 31 slots: 3 for the start, four digits each followed by a
        /// 2-slot separator (24), then the last digit (4).
        /// </summary>
        protected BarElement[] EncodeFiveDigitAddOn(string digits)
        {

            if (digits == null)
                return null;

            var bars = new BarElement[GetAddOnBarCount(digits)];
            for (var i = 0; i < bars.Length; i++)
            {
                bars[i] = new BarElement();
            }

            int position = 0, start = 0;
            position = WriteBarSequence(bars, position, AddOnStartPattern, false, true);
            var checksum = 0;
            for (var index = 0; index < 5; index++)
            {
                var digit = digits[index] - 48;
                // Digits at positions 0, 2 and 4 weigh 3 and those at 1 and 3 weigh 9. Example
                // "52495": 15+18+12+81+15 = 141, so the checksum is 1 and row 1 gives even, odd,
                // even, odd, odd.
                checksum += index % 2 == 0 ? digit * 3 : digit * 9;
            }
            checksum = checksum % 10;

            start = position;
            // The first four digits are each followed by a separator; the fifth is written below
            // without one, so no separator ends the symbol.
            for (var index = 0; index < 4; index++)
            {
                var digit = digits[index] - 48;
                if (digit >= 0 | digit <= 9)
                {
                    //奇偶组合
                    if (FiveDigitParityTable[checksum][index] == UseLeftOdd)
                    {
                        position = WriteBarSequence(bars, position, LeftOddPatterns[digit], false, false);
                    }
                    else
                    {
                        position = WriteBarSequence(bars, position, LeftEvenPatterns[digit], false, false);
                    }
                }
                position = WriteBarSequence(bars, position, SeparatorPattern, false, false);
            }

            SetBarMetrics(bars, start, position, BarElement.TYPEEX_DESCENDER, AddOnHeightRatio);
            //最后一个
            var lastDigit = digits[4] - 48;
            if (lastDigit >= 0 | lastDigit <= 9)
            {
                //奇偶组合
                if (FiveDigitParityTable[checksum][4] == UseLeftOdd)
                {
                    position = WriteBarSequence(bars, position, LeftOddPatterns[lastDigit], true, false);
                }
                else
                {
                    position = WriteBarSequence(bars, position, LeftEvenPatterns[lastDigit], true, false);
                }
            }
            return bars;
        }


        /// <summary>
        /// Start pattern plus one separator between each pair of digits plus four slots per digit:
        /// 3+2+8 = 13 for two digits and 3+8+20 = 31 for five. A null string throws, so both
        /// encoders test for null before calling it.
        /// </summary>
        private int GetAddOnBarCount(string digits)
        {
            var count = AddOnStartPattern.Length + SeparatorPattern.Length * (digits.Length - 1);
            count += digits.Length * BarsPerDigit; //数据本身的宽度
            return count;
        }

        /// <summary>
        /// Returns null when the value sequence is null or empty, or when it converts to a null or
        /// empty string; otherwise it returns one label at the top-center position.
        /// </summary>
        public Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum, int index)
        {
            if (msgSeqVal == null || msgSeqVal.Length == 0)
                return null;

            var text = TextConverter.convertToString(msgSeqVal);
            if (text == null || text.Length == 0)
                return null;

            var texts = new Barcode2.TextSymbol[1];
            texts[0] = new Barcode2.TextSymbol();

            texts[0].textStr = text;
            texts[0].position = Barcode2.TextSymbol.TEXT_POSITION_TOPCENTER;
            // Slot 3 is the first slot after the add-on start pattern.
            texts[0].startBarId = AddOnStartPattern.Length;
            if (text.Length == 2)
            {
                // 3+2+8-1 = 12, the last slot of a two-digit add-on.
                texts[0].stopBarId = AddOnStartPattern.Length + SeparatorPattern.Length * (text.Length - 1) + text.Length * BarsPerDigit - 1;
            }
            if (text.Length == 5)
            {
                // 3+8+20-3 = 28; a text length other than 2 or 5 leaves stopBarId unassigned.
                texts[0].stopBarId = AddOnStartPattern.Length + SeparatorPattern.Length * (text.Length - 1) + text.Length * BarsPerDigit - 3;
            }

            texts[0].distanceX = 0;
            texts[0].distanceY = -2;

            return texts;
        }


    }
}
