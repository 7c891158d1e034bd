/*
 * Builds Code 128 barcodes by turning a message into codewords, adding the modulo-103 check value
 * and drawing each codeword as bar and space widths. convertCodeword hands the filtered message to
 * Code128Encoder. appendCheckSum adds the check value to the codeword list. translate then writes
 * a start pattern picked by the first codeword, one table pattern for each later codeword, and the
 * stop pattern into one array of bar elements. encodeCodewordsToBarMatrix wraps that array as the
 * single row of a matrix, and convertToHRI builds the human-readable text line separately from the
 * message values.
 */
namespace App.Barcodes
{
    // Code128
    internal class Code128Symbology : Barcodes4.BarcodeEncoder
    {
        /// <summary>
        /// These are the Code 128 start symbol values. translate compares codeword 0 against these
        /// three to choose a start pattern, and appendCheckSum gives codeword 0 a weight of 1.
        /// </summary>
        internal const int StartCodeA = 103;
        internal const int StartCodeB = 104;
        internal const int StartCodeC = 105;
        /// <summary>
        /// Code-set switch, shift and function values from the Code 128 symbol set. CodeAValue and
        /// CodeBValue below hold the same numbers as CodeA and CodeB.
        /// </summary>
        internal const int CodeA = 101;
        internal const int CodeB = 100;
        internal const int CodeC = 99;
        internal const int ShiftB = 98;
        internal const int Fnc1 = 102;
        internal const int Fnc2 = 97;
        internal const int Fnc3 = 96;
        internal const int CodeAValue = 101;
        internal const int CodeBValue = 100;
        internal const int ExtendedFlag = 4096;
        internal const int ShiftFlag = 4097;

        /// <summary>
        /// Widths are counted in modules. Bars and spaces use the same numbers; the two name sets
        /// only show which kind of element each table entry stands for.
        /// </summary>
        private static int BAR_1 = 1;
        private static int BAR_2 = 2;
        private static int BAR_3 = 3;
        private static int BAR_4 = 4;
        private static int SPACE_1 = 1;
        private static int SPACE_2 = 2;
        private static int SPACE_3 = 3;
        private static int SPACE_4 = 4;

        /// <summary>
        /// Each data symbol and each start symbol has six elements, and calculateOverallModuleCount
        /// sizes the output with this value. The stop pattern has seven elements and is counted
        /// separately by its own length.
        /// </summary>
        protected static int PatternLength = 6;
        protected static int[] StartAPattern =
        {BAR_2, SPACE_1, BAR_1, SPACE_4, BAR_1, SPACE_2};
        protected static int[] StartBPattern =
        {BAR_2, SPACE_1, BAR_1, SPACE_2, BAR_1, SPACE_4};
        protected static int[] StartCPattern = {BAR_2, SPACE_1, BAR_1, SPACE_2, BAR_3, SPACE_2};
        /// <summary>
        /// The seven entries end on a bar, so the finished symbol starts and ends with a bar.
        /// </summary>
        protected static int[] StopPattern =
        {BAR_2, SPACE_3, BAR_3, SPACE_1, BAR_1, SPACE_1, BAR_2};

        /// <summary>
        /// The row index is the codeword value, and translate looks rows up directly with
        /// codewordSeq[i]. Each row lists six widths that alternate bar, space, bar and so on,
        /// matching the even/odd rule in WritePattern. A codeword at or past the table's length
        /// throws IndexOutOfRangeException.
        /// </summary>
        protected static int[][] SymbolPatterns = {
                new int[] { BAR_2, SPACE_1, BAR_2, SPACE_2, BAR_2, SPACE_2 },
                new int[] { BAR_2, SPACE_2, BAR_2, SPACE_1, BAR_2, SPACE_2 },
                new int[] { BAR_2, SPACE_2, BAR_2, SPACE_2, BAR_2, SPACE_1 },
                new int[] { BAR_1, SPACE_2, BAR_1, SPACE_2, BAR_2, SPACE_3 },
                new int[] { BAR_1, SPACE_2, BAR_1, SPACE_3, BAR_2, SPACE_2 },
                new int[] { BAR_1, SPACE_3, BAR_1, SPACE_2, BAR_2, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_2, SPACE_2, BAR_1, SPACE_3 },
                new int[] { BAR_1, SPACE_2, BAR_2, SPACE_3, BAR_1, SPACE_2 },
                new int[] { BAR_1, SPACE_3, BAR_2, SPACE_2, BAR_1, SPACE_2 },
                new int[] { BAR_2, SPACE_2, BAR_1, SPACE_2, BAR_1, SPACE_3 },
                new int[] { BAR_2, SPACE_2, BAR_1, SPACE_3, BAR_1, SPACE_2 },
                new int[] { BAR_2, SPACE_3, BAR_1, SPACE_2, BAR_1, SPACE_2 },
                new int[] { BAR_1, SPACE_1, BAR_2, SPACE_2, BAR_3, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_2, SPACE_1, BAR_3, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_2, SPACE_2, BAR_3, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_3, SPACE_2, BAR_2, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_3, SPACE_1, BAR_2, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_3, SPACE_2, BAR_2, SPACE_1 },
                new int[] { BAR_2, SPACE_2, BAR_3, SPACE_2, BAR_1, SPACE_1 },
                new int[] { BAR_2, SPACE_2, BAR_1, SPACE_1, BAR_3, SPACE_2 },
                new int[] { BAR_2, SPACE_2, BAR_1, SPACE_2, BAR_3, SPACE_1 },
                new int[] { BAR_2, SPACE_1, BAR_3, SPACE_2, BAR_1, SPACE_2 },
                new int[] { BAR_2, SPACE_2, BAR_3, SPACE_1, BAR_1, SPACE_2 },
                new int[] { BAR_3, SPACE_1, BAR_2, SPACE_1, BAR_3, SPACE_1 },
                new int[] { BAR_3, SPACE_1, BAR_1, SPACE_2, BAR_2, SPACE_2 },
                new int[] { BAR_3, SPACE_2, BAR_1, SPACE_1, BAR_2, SPACE_2 },
                new int[] { BAR_3, SPACE_2, BAR_1, SPACE_2, BAR_2, SPACE_1 },
                new int[] { BAR_3, SPACE_1, BAR_2, SPACE_2, BAR_1, SPACE_2 },
                new int[] { BAR_3, SPACE_2, BAR_2, SPACE_1, BAR_1, SPACE_2 },
                new int[] { BAR_3, SPACE_2, BAR_2, SPACE_2, BAR_1, SPACE_1 },
                new int[] { BAR_2, SPACE_1, BAR_2, SPACE_1, BAR_2, SPACE_3 },
                new int[] { BAR_2, SPACE_1, BAR_2, SPACE_3, BAR_2, SPACE_1 },
                new int[] { BAR_2, SPACE_3, BAR_2, SPACE_1, BAR_2, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_1, SPACE_3, BAR_2, SPACE_3 },
                new int[] { BAR_1, SPACE_3, BAR_1, SPACE_1, BAR_2, SPACE_3 },
                new int[] { BAR_1, SPACE_3, BAR_1, SPACE_3, BAR_2, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_2, SPACE_3, BAR_1, SPACE_3 },
                new int[] { BAR_1, SPACE_3, BAR_2, SPACE_1, BAR_1, SPACE_3 },
                new int[] { BAR_1, SPACE_3, BAR_2, SPACE_3, BAR_1, SPACE_1 },
                new int[] { BAR_2, SPACE_1, BAR_1, SPACE_3, BAR_1, SPACE_3 },
                new int[] { BAR_2, SPACE_3, BAR_1, SPACE_1, BAR_1, SPACE_3 },
                new int[] { BAR_2, SPACE_3, BAR_1, SPACE_3, BAR_1, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_2, SPACE_1, BAR_3, SPACE_3 },
                new int[] { BAR_1, SPACE_1, BAR_2, SPACE_3, BAR_3, SPACE_1 },
                new int[] { BAR_1, SPACE_3, BAR_2, SPACE_1, BAR_3, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_3, SPACE_1, BAR_2, SPACE_3 },
                new int[] { BAR_1, SPACE_1, BAR_3, SPACE_3, BAR_2, SPACE_1 },
                new int[] { BAR_1, SPACE_3, BAR_3, SPACE_1, BAR_2, SPACE_1 },
                new int[] { BAR_3, SPACE_1, BAR_3, SPACE_1, BAR_2, SPACE_1 },
                new int[] { BAR_2, SPACE_1, BAR_1, SPACE_3, BAR_3, SPACE_1 },
                new int[] { BAR_2, SPACE_3, BAR_1, SPACE_1, BAR_3, SPACE_1 },
                new int[] { BAR_2, SPACE_1, BAR_3, SPACE_1, BAR_1, SPACE_3 },
                new int[] { BAR_2, SPACE_1, BAR_3, SPACE_3, BAR_1, SPACE_1 },
                new int[] { BAR_2, SPACE_1, BAR_3, SPACE_1, BAR_3, SPACE_1 },
                new int[] { BAR_3, SPACE_1, BAR_1, SPACE_1, BAR_2, SPACE_3 },
                new int[] { BAR_3, SPACE_1, BAR_1, SPACE_3, BAR_2, SPACE_1 },
                new int[] { BAR_3, SPACE_3, BAR_1, SPACE_1, BAR_2, SPACE_1 },
                new int[] { BAR_3, SPACE_1, BAR_2, SPACE_1, BAR_1, SPACE_3 },
                new int[] { BAR_3, SPACE_1, BAR_2, SPACE_3, BAR_1, SPACE_1 },
                new int[] { BAR_3, SPACE_3, BAR_2, SPACE_1, BAR_1, SPACE_1 },
                new int[] { BAR_3, SPACE_1, BAR_4, SPACE_1, BAR_1, SPACE_1 },
                new int[] { BAR_2, SPACE_2, BAR_1, SPACE_4, BAR_1, SPACE_1 },
                new int[] { BAR_4, SPACE_3, BAR_1, SPACE_1, BAR_1, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_1, SPACE_2, BAR_2, SPACE_4 },
                new int[] { BAR_1, SPACE_1, BAR_1, SPACE_4, BAR_2, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_1, SPACE_1, BAR_2, SPACE_4 },
                new int[] { BAR_1, SPACE_2, BAR_1, SPACE_4, BAR_2, SPACE_1 },
                new int[] { BAR_1, SPACE_4, BAR_1, SPACE_1, BAR_2, SPACE_2 },
                new int[] { BAR_1, SPACE_4, BAR_1, SPACE_2, BAR_2, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_2, SPACE_2, BAR_1, SPACE_4 },
                new int[] { BAR_1, SPACE_1, BAR_2, SPACE_4, BAR_1, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_2, SPACE_1, BAR_1, SPACE_4 },
                new int[] { BAR_1, SPACE_2, BAR_2, SPACE_4, BAR_1, SPACE_1 },
                new int[] { BAR_1, SPACE_4, BAR_2, SPACE_1, BAR_1, SPACE_2 },
                new int[] { BAR_1, SPACE_4, BAR_2, SPACE_2, BAR_1, SPACE_1 },
                new int[] { BAR_2, SPACE_4, BAR_1, SPACE_2, BAR_1, SPACE_1 },
                new int[] { BAR_2, SPACE_2, BAR_1, SPACE_1, BAR_1, SPACE_4 },
                new int[] { BAR_4, SPACE_1, BAR_3, SPACE_1, BAR_1, SPACE_1 },
                new int[] { BAR_2, SPACE_4, BAR_1, SPACE_1, BAR_1, SPACE_2 },
                new int[] { BAR_1, SPACE_3, BAR_4, SPACE_1, BAR_1, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_1, SPACE_2, BAR_4, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_1, SPACE_1, BAR_4, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_1, SPACE_2, BAR_4, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_4, SPACE_2, BAR_1, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_4, SPACE_1, BAR_1, SPACE_2 },
                new int[] { BAR_1, SPACE_2, BAR_4, SPACE_2, BAR_1, SPACE_1 },
                new int[] { BAR_4, SPACE_1, BAR_1, SPACE_2, BAR_1, SPACE_2 },
                new int[] { BAR_4, SPACE_2, BAR_1, SPACE_1, BAR_1, SPACE_2 },
                new int[] { BAR_4, SPACE_2, BAR_1, SPACE_2, BAR_1, SPACE_1 },
                new int[] { BAR_2, SPACE_1, BAR_2, SPACE_1, BAR_4, SPACE_1 },
                new int[] { BAR_2, SPACE_1, BAR_4, SPACE_1, BAR_2, SPACE_1 },
                new int[] { BAR_4, SPACE_1, BAR_2, SPACE_1, BAR_2, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_1, SPACE_1, BAR_4, SPACE_3 },
                new int[] { BAR_1, SPACE_1, BAR_1, SPACE_3, BAR_4, SPACE_1 },
                new int[] { BAR_1, SPACE_3, BAR_1, SPACE_1, BAR_4, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_4, SPACE_1, BAR_1, SPACE_3 },
                new int[] { BAR_1, SPACE_1, BAR_4, SPACE_3, BAR_1, SPACE_1 },
                new int[] { BAR_4, SPACE_1, BAR_1, SPACE_1, BAR_1, SPACE_3 },
                new int[] { BAR_4, SPACE_1, BAR_1, SPACE_3, BAR_1, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_3, SPACE_1, BAR_4, SPACE_1 },
                new int[] { BAR_1, SPACE_1, BAR_4, SPACE_1, BAR_3, SPACE_1 },
                new int[] { BAR_3, SPACE_1, BAR_1, SPACE_1, BAR_4, SPACE_1 },
                new int[] { BAR_4, SPACE_1, BAR_1, SPACE_1, BAR_3, SPACE_1 },
            };

        /// <summary>
        /// These values set the base encoder's behaviour for this symbology. The checksum is
        /// forced, and the quiet zone, bearer bar and human-readable text are switched on, with a
        /// default quiet zone of 2 and a default bearer bar of 0.
        /// </summary>
        public Code128Symbology() : base()
        {
            encodingType = 22;
            typeTwoWidth = false;
            checksumMode = Barcodes4.BarcodeEncoder.ModeForced;
            quietZoneMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            bearerBarMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            hriMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            defaultQuietZone = 2;
            defaultBearerBar = 0;
        }

        /// <summary>
        /// Because the two ranges overlap, every value from 0 through 255 passes, as do the two
        /// single values checked below. For example, 200 passes through the second branch, while
        /// 256 and -1 return false.
        /// </summary>
        protected override bool validate(int aCharVal)
        {
            // ASCII 0 ~ ASCII 127, this code can encode full 128 ascii symbols
            if (aCharVal >= 0 && aCharVal <= 127)
            {
                return true;
            }
            // ISO/IEC 8859-1
            else if (aCharVal >= 80 && aCharVal <= 255)
            {
                return true;
            }
            else if (aCharVal == 1708033)
            {
                return true;
            }
            else if (aCharVal == 1708034)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override int[] validate(int[] srcValSeq)
        {
            // The check of the whole sequence is delegated to
            // BarcodeMessage.filterFunctionCharacter, and its result is returned as it is.
            return Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            // The message values from getValidMsgValSeq are turned into codewords by
            // Code128Encoder, and that result is what appendCheckSum and translate later receive.
            return Code128Encoder.EncodeCodewords(userInput.getValidMsgValSeq(true), false);
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            // The start codeword has weight 1 and each later codeword is weighted by its position.
            // For [104, 33, 34] the sum is 104 + 1·33 + 2·34 = 205, and 205 % 103 = 102, the value
            // that gets appended. An empty array throws here at index 0.
            int weightedSum = codewordSeq[0];
            for (int i = 1; i < codewordSeq.Length; i++)
            {
                weightedSum += i * codewordSeq[i];
            }
            // The remainder always falls between 0 and 102, so it can be used as an index into
            // SymbolPatterns when translate draws it.
            weightedSum %= 103;
            return global::Text.TextConverter.appendChecksum(codewordSeq, weightedSum);
        }

        public override global::Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            // The array is sized before anything is drawn: six elements per codeword plus seven
            // for the stop. For [104, 33, 34, 102] that is 4·6 + 7 = 31, which is 6 for the start,
            // 18 for three symbols and 7 for the stop. Every slot gets an object first because
            // WritePattern only calls setters on elements that already exist.
            global::Barcodes.BarElement[] bars = new global::Barcodes.BarElement[calculateOverallModuleCount(codewordSeq)];
            for (int i = 0; i < bars.Length; i++)
            {
                bars[i] = new global::Barcodes.BarElement();
            }

            // xPos is the next free slot in bars. Each WritePattern call returns the moved-on
            // position, so the patterns sit end to end with no gaps.
            int xPos = 0;
            if (codewordSeq[0] == StartCodeA)
            {
                xPos = WritePattern(bars, xPos, StartAPattern, false);
            }
            else if (codewordSeq[0] == StartCodeB)
            {
                xPos = WritePattern(bars, xPos, StartBPattern, false);
            }
            else if (codewordSeq[0] == StartCodeC)
            {
                xPos = WritePattern(bars, xPos, StartCPattern, false);
            }

            // The loop starts at 1 because codeword 0 was already drawn as a start pattern. Every
            // later value, including the appended check value, is drawn from SymbolPatterns.
            for (int i = 1; i < codewordSeq.Length; i++)
            {
                xPos = WritePattern(bars, xPos, SymbolPatterns[codewordSeq[i]], false);
            }

            // The returned position is not used because nothing is written after the stop pattern.
            WritePattern(bars, xPos, StopPattern, true);

            return bars;
        }
        public override global::Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            // translate is the only source of the bars, so the null check passes on a null from an
            // overriding translate as a null matrix.
            global::Barcodes.BarElement[] bars = translate(codewordSeq);

            if (bars == null)
            {
                return null;
            }

            // Code 128 is linear, so the matrix has exactly one row, and that row is the
            // translated bar array.
            global::Barcodes.BarElement[][] barcodeMat = new global::Barcodes.BarElement[1][];
            barcodeMat[0] = bars;
            return barcodeMat;
        }

        private int calculateOverallModuleCount(int[] codeword)
        {
            // This counts bar and space elements, one per pattern entry, not the total module
            // width. It assumes every codeword, including the first, takes PatternLength elements.
            return codeword.Length * PatternLength + StopPattern.Length;
        }

        /// <summary>
        /// Pattern entries are copied into consecutive elements starting at xPos. Even indices
        /// become bars and odd indices become spaces, each with that entry's width and with the
        /// interval flag cleared. The method returns the first index after what it wrote, so the
        /// caller can chain the next pattern.
        /// </summary>
        protected int WritePattern(global::Barcodes.BarElement[] bars, int xPos, int[] modulesForACodepoint, bool isStopChar)
        {
            int realXPos = xPos;
            for (int j = 0; j < modulesForACodepoint.Length; j++)
            {
                if ((j % 2) == 0)
                {
                    bars[realXPos].setType(global::Barcodes.BarElement.TYPE_BAR);
                }
                else
                {
                    bars[realXPos].setType(global::Barcodes.BarElement.TYPE_SPACE);
                }

                bars[realXPos].setModuleWidth(modulesForACodepoint[j]);
                bars[realXPos].setInterval(false);
                realXPos++;
            }
            return realXPos;
        }

        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            // A single text symbol is returned. Its string is built from the message values passed
            // in, not from the codewords, and it is placed at the base class's textMarginInPixel
            // vertical distance.
            Barcode2.TextSymbol[] hri = new Barcode2.TextSymbol[1];
            hri[0] = new Barcode2.TextSymbol();
            hri[0].textStr = global::Text.TextConverter.convertToString(msgSeqVal);
            hri[0].distanceY = textMarginInPixel;

            return hri;
        }
    }
}
