/*
 * Encodes a message of exactly 14 digits into one row of bar elements and shows the digits as one
 * line of human-readable text. The constructor sets the base encoder's modes: no checksum, quiet
 * zone and text on, no bearer bars. validate strips function characters and checks length and
 * first digit. translate places the widths from ElementWidthCalculator between a one-module
 * space/bar guard on each side, and encodeCodewordsToBarMatrix wraps that row as a one-row matrix.
 * Rss14Stacked and Rss14StackedOmni inherit from this class and replace the row layout.
 */
using System;

namespace ElementLayout
{
    internal class Rss14Basic : Barcodes4.BarcodeEncoder
    {
        /// <summary>
        /// Exact number of values required once function characters are filtered out.
        /// </summary>
        private static int MessageLength = 14;
        private static int GuardBarWidth = 1;
        private static int GuardSpaceWidth = 1;
        /// <summary>
        /// Written space first, then bar, because AddBars starts at offset 0 and even offsets are
        /// spaces.
        /// </summary>
        private static int[] LeftGuard = { GuardSpaceWidth, GuardBarWidth };
        private static int[] RightGuard = { GuardSpaceWidth, GuardBarWidth };
        #region Overriden methods
        public Rss14Basic()
            : base()
        {
            encodingType = 48;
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
            // Accepts only character codes 48 to 57, the ASCII digits '0' to '9'.
            return (aCharVal >= 48) && (aCharVal <= 57);
        }

        public override int[] validate(int[] srcValSeq)
        {
            // Function characters are removed first, so they never count toward the 14 values.
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            int[] result = null;
            if (srcValSeq.Length == MessageLength)
            {
                // Any other length, or a first digit other than '0' or '1', leaves result null,
                // which is how rejection is reported.
                if ((srcValSeq[0] == 48) || (srcValSeq[0] == 49))
                {
                    result = new int[MessageLength];
                    Array.Copy(srcValSeq, 0, result, 0, MessageLength);
                }
            }
            return result;
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            return userInput.getValidMsgValSeq(true);
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            // Returns the sequence unchanged, so no check character is added at this stage.
            return codewordSeq;
        }
        public override Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            // Fixed at 46 slots. AddBars writes by index and never grows the array, so the two
            // guard pairs plus the widths from ElementWidthCalculator must fit exactly.
            Barcodes.BarElement[] barCharacters = new Barcodes.BarElement[GetBarCount()];
            int idx;
            for (idx = 0; idx < barCharacters.Length; idx++)
            {
                barCharacters[idx] = new Barcodes.BarElement();
            }
            int barCount = 0;
            // barCount is passed from call to call so the symbol widths continue the space/bar
            // alternation from offset 2.
            barCount = AddBars(barCharacters, barCount, LeftGuard, false);
            int[] elementWidths = ElementWidthCalculator.getSymbolElementWidths(codewordSeq);
            barCount = AddBars(barCharacters, barCount, elementWidths, false);
            AddBars(barCharacters, barCount, RightGuard, true);
            return barCharacters;
        }

        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            Barcodes.BarElement[] barCharacters = translate(codewordSeq);
            // A null row gives a null matrix instead of a one-row matrix holding null.
            if (barCharacters == null)
            {
                return null;
            }
            Barcodes.BarElement[][] matrix = new Barcodes.BarElement[1][];
            matrix[0] = barCharacters;
            return matrix;
        }

        #endregion
        #region Helpers
        private int GetBarCount()
        {
            return 46;
        }
        /// <summary>
        /// Chooses bar or space from the parity of the absolute offset, not the index within
        /// elementWidths. Offsets 0 and 1 (the left guard) become space and bar, and the first
        /// symbol element at offset 2 is a space. Returns the next free offset.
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
            // appendCheckSum is an identity here, so the text equals the message values whether or
            // not the checksum is shown.
            if (hasChecksum && showChecksumChar)
            {
                msgSeqVal = appendCheckSum(msgSeqVal);
            }
            hri[0].textStr = Text.TextConverter.convertToString(msgSeqVal);
            hri[0].distanceY = textMarginInPixel;
            return hri;
        }
        #endregion
    }
}
