/*
 * Encodes a message of 7-bit character codes into one row of bar elements plus a line of text.
 * validate only strips function characters and does no length check. convertCodeword hands the
 * message to ExpandedSymbolEncoder.encodeMessage. translate sizes the row from the codeword count,
 * then writes a one-module space/bar guard, the widths from
 * ExpandedSymbolEncoder.getSymbolElementWidths and a closing guard. encodeCodewordsToBarMatrix
 * wraps the row as a one-row matrix.
 */
using Barcodes4;
using Text;

namespace ElementLayout
{
    internal class RssExpandedLinear : Barcodes4.BarcodeEncoder
    {
        private static int GuardBarWidth = 1;
        private static int GuardSpaceWidth = 1;
        private static int[] LeftGuard = { GuardSpaceWidth, GuardBarWidth };
        private static int[] RightGuard = { GuardSpaceWidth, GuardBarWidth };

        #region Overriden method
        public RssExpandedLinear()
            : base()
        {
            encodingType = 52;
            typeTwoWidth = false;
            checksumMode = ModeDisabled;
            quietZoneMode = ModeEnabled;
            bearerBarMode = ModeDisabled;
            hriMode = ModeEnabled;
            defaultQuietZone = 0;
            defaultBearerBar = 0;
        }
        protected override bool validate(int aCharVal)
        {
            // Accepts codes 0 to 127, the 7-bit ASCII range.
            return (aCharVal >= 0) && (aCharVal <= 127);
        }

        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);

            // No length or content check here; empty or long input passes through unchanged.
            return srcValSeq;
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            // Message values are turned into codewords here, so translate receives codewords
            // rather than characters.
            return ExpandedSymbolEncoder.encodeMessage(userInput.getValidMsgValSeq(true));
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            return codewordSeq;
        }
        public override Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            // The array is sized from the codeword count and never grows, so GetBarCount must
            // equal the number of elements written.
            Barcodes.BarElement[] bars = new Barcodes.BarElement[GetBarCount(codewordSeq)];
            int idx;
            for (idx = 0; idx < bars.Length; idx++)
            {
                bars[idx] = new Barcodes.BarElement();
            }
            int barCount = 0;
            barCount = AddBars(bars, barCount, LeftGuard, false);
            int[] elementWidths = ExpandedSymbolEncoder.getSymbolElementWidths(codewordSeq);
            barCount = AddBars(bars, barCount, elementWidths, false);
            AddBars(bars, barCount, RightGuard, true);
            return bars;
        }

        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            Barcodes.BarElement[] bars = translate(codewordSeq);
            if (bars == null)
            {
                return null;
            }
            Barcodes.BarElement[][] matrix = new Barcodes.BarElement[1][];
            matrix[0] = bars;
            return matrix;
        }
        #endregion
        /// <summary>
        /// Counts codewords plus one as symbol characters of 8 elements each, adds one 5-element
        /// finder per started pair of characters, and adds two 2-element guards. Example: 3
        /// codewords give 4 characters and 2 finders, so 32 + 10 + 4 = 46; 4 codewords give 5
        /// characters and 3 finders, so 40 + 15 + 4 = 59.
        /// </summary>
        private int GetBarCount(int[] codewordSeq)
        {
            int symbolCount = codewordSeq.Length + 1;
            int finderCount = (symbolCount + 1) / 2;
            return symbolCount * 8 + finderCount * 5 + 2 + 2;
        }
        /// <summary>
        /// Even offsets become spaces and odd offsets bars, so the guard is space then bar and the
        /// encoder's first width starts on a space at offset 2.
        /// </summary>
        private int AddBars(Barcodes.BarElement[] barCharacters, int barCount, int[] elementWidths, bool isHeightChange)
        {
            int ofs = barCount;
            for (int idx = 0; idx < elementWidths.Length; idx++)
            {
                if (ofs % 2 == 1)
                {
                    barCharacters[ofs].setType(Barcodes.BarElement.TYPE_BAR);
                }
                else
                {
                    barCharacters[ofs].setType(Barcodes.BarElement.TYPE_SPACE);
                }
                barCharacters[ofs].setModuleWidth(elementWidths[idx]);
                barCharacters[ofs].setInterval(false);
                ofs++;
            }
            return ofs;
        }

        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            Barcode2.TextSymbol[] hri = new Barcode2.TextSymbol[1];
            hri[0] = new Barcode2.TextSymbol();

            // appendCheckSum is an identity, so the text is the message whichever way this branch
            // goes.
            if (hasChecksum && showChecksumChar)
            {
                msgSeqVal = appendCheckSum(msgSeqVal);
            }
            hri[0].textStr = TextConverter.convertToString(msgSeqVal);
            hri[0].distanceY = textMarginInPixel;
            return hri;
        }
    }
}
