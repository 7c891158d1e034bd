/*
 * Encodes a 13-digit message into one row of bar elements and one line of text, taking the 42
 * symbol element widths from Rss14Layout. validate strips function characters and checks length
 * and first digit, and convertCodeword passes the values through. translate writes a left guard,
 * the symbol widths and a right guard into a fixed 46-element row. The compositeSymbol flag is
 * false by default and is changed through setCompositeSymbol. It is read when translate runs and
 * makes Rss14Layout add an offset to the number before splitting it into two characters.
 */
using System;
using Barcodes3;
using Barcodes;
using Barcodes4;
using Text;


namespace ElementLayout
{
    internal class Rss14CompositeLinear : Barcodes4.BarcodeEncoder
    {
        /// <summary>
        /// One value shorter than Rss14Basic's length; Rss14Layout reads these digits as a single
        /// decimal number.
        /// </summary>
        private static int MessageLength = 13;
        private static int GuardBarWidth = 1;
        private static int GuardSpaceWidth = 1;
        private static int[] LeftGuard = { GuardSpaceWidth, GuardBarWidth };
        private static int[] RightGuard = { GuardSpaceWidth, GuardBarWidth };

        /// <summary>
        /// Passed unchanged to Rss14Layout.getSymbolElementWidths as isComposite.
        /// </summary>
        private bool compositeSymbol;
        #region  Overridden Method
        public Rss14CompositeLinear()
            : base()
        {
            encodingType = 51;
            typeTwoWidth = false;
            checksumMode = ModeDisabled;
            quietZoneMode = ModeEnabled;
            bearerBarMode = ModeDisabled;
            hriMode = ModeEnabled;
            defaultQuietZone = 0;
            defaultBearerBar = 0;

            compositeSymbol = false;
        }
        protected override bool validate(int aCharVal)
        {
            // Accepts only the ASCII digit codes 48 ('0') to 57 ('9').
            return (aCharVal >= 48) && (aCharVal <= 57);
        }

        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            int[] result = null;
            if (srcValSeq.Length == MessageLength)
            {
                // Only sequences of exactly 13 values that start with '0' or '1' are copied;
                // anything else returns null.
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
            // Identity; no check character is appended here.
            return codewordSeq;
        }
        public override BarElement[] translate(int[] codewordSeq)
        {
            // 46 = 2 left guard elements + 42 widths from Rss14Layout (its SymbolElementCount) + 2
            // right guard elements, so every slot is filled exactly once.
            Barcodes.BarElement[] bars = new BarElement[GetBarCount()];
            int idx;
            for (idx = 0; idx < bars.Length; idx++)
            {
                bars[idx] = new BarElement();
            }
            int barCount = 0;
            barCount = AddBars(bars, barCount, LeftGuard, false);
            // Must follow the left guard so the first symbol element lands at offset 2 and is
            // drawn as a space.
            int[] elementWidths = Rss14Layout.getSymbolElementWidths(codewordSeq, compositeSymbol);
            barCount = AddBars(bars, barCount, elementWidths, false);
            AddBars(bars, barCount, RightGuard, true);
            return bars;
        }
        public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            Barcodes.BarElement[] bars = translate(codewordSeq);
            if (bars == null)
            {
                return null;
            }
            BarElement[][] matrix = new BarElement[1][];
            matrix[0] = bars;
            return matrix;
        }
        #endregion
        #region  Helper method

        private int GetBarCount()
        {
            return 46;
        }
        /// <summary>
        /// Element type comes from the parity of the absolute offset: even offsets are spaces and
        /// odd offsets are bars. Returns the offset after the last element written, so calls can be
        /// chained.
        /// </summary>
        private int AddBars(BarElement[] bars, int barCount, int[] elementWidths, bool isHeightChange)
        {
            int ofs = barCount;
            for (int idx = 0; idx < elementWidths.Length; idx++)
            {
                if (ofs % 2 == 1)
                {
                    bars[ofs].setType(BarElement.TYPE_BAR);
                }
                else
                {
                    bars[ofs].setType(BarElement.TYPE_SPACE);
                }
                bars[ofs].setModuleWidth(elementWidths[idx]);
                bars[ofs].setInterval(false);
                ofs++;
            }
            return ofs;
        }
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            Barcode2.TextSymbol[] hri = new Barcode2.TextSymbol[1];
            hri[0] = new Barcode2.TextSymbol();
            // appendCheckSum returns its input, so the shown text is the message either way.
            if (hasChecksum && showChecksumChar)
            {
                msgSeqVal = appendCheckSum(msgSeqVal);
            }
            hri[0].textStr = TextConverter.convertToString(msgSeqVal);
            hri[0].distanceY = textMarginInPixel;
            return hri;
        }

        public bool getCompositeSymbol()
        {
            return compositeSymbol;
        }

        /// <summary>
        /// Takes effect on the next translate call; bars already produced are not changed.
        /// </summary>
        public void setCompositeSymbol(bool compositeSymbol)
        {
            this.compositeSymbol = compositeSymbol;
        }
        #endregion
    }
}
