/*
 * Encodes a 12-digit numeric message as a bar sequence with a weighted check digit. validate
 * strips function characters and accepts exactly 12 codes. appendCheckSum adds a 13th digit.
 * translate reads indexes 0 through 12, so it expects that checksummed sequence. It writes an edge
 * guard, six left digits whose odd or even pattern set is chosen through ParityTable by the first
 * digit, a middle guard, six right digits and a closing edge guard. convertToHRI splits the
 * checksummed text into three labels placed on those same bar positions.
 */
using System;
using Barcode2;
using Barcodes3;
using Barcodes4;
using Text;

namespace Barcodes
{
    /// <summary>
    /// Encoder for 12-digit symbols with a computed check digit.
    /// </summary>
    class Ean13Encoder : App.Barcodes.SupplementBase
    {
        #region class variables

        /* number of digits */
        private static int _bLength = 12;

        /* parity pattern by leading digit */
        protected static int[][] ParityTable = new int[10][] { 
			new int[6] {UseLeftOdd,UseLeftOdd,UseLeftOdd,UseLeftOdd,UseLeftOdd,UseLeftOdd},
			new int[6] {UseLeftOdd,UseLeftOdd,UseLeftEven,UseLeftOdd,UseLeftEven,UseLeftEven},
			new int[6] {UseLeftOdd,UseLeftOdd,UseLeftEven,UseLeftEven,UseLeftOdd,UseLeftEven},
			new int[6] {UseLeftOdd,UseLeftOdd,UseLeftEven,UseLeftEven,UseLeftEven,UseLeftOdd},
			new int[6] {UseLeftOdd,UseLeftEven,UseLeftOdd,UseLeftOdd,UseLeftEven,UseLeftEven},
			new int[6] {UseLeftOdd,UseLeftEven,UseLeftEven,UseLeftOdd,UseLeftOdd,UseLeftEven},
			new int[6] {UseLeftOdd,UseLeftEven,UseLeftEven,UseLeftEven,UseLeftOdd,UseLeftOdd},
			new int[6] {UseLeftOdd,UseLeftEven,UseLeftOdd,UseLeftEven,UseLeftOdd,UseLeftEven},
			new int[6] {UseLeftOdd,UseLeftEven,UseLeftOdd,UseLeftEven,UseLeftEven,UseLeftOdd},
			new int[6] {UseLeftOdd,UseLeftEven,UseLeftEven,UseLeftOdd,UseLeftEven,UseLeftOdd}};

        #endregion


        /// <summary>
        /// Constructor
        /// </summary>
        public Ean13Encoder()
        {
            encodingType = 10;
            // translate passes this ratio to SetBarMetrics for the two six-digit groups only; the
            // guard patterns are written without it.
            ascenderFullRatio = 0.932653f;
            checksumMode = BarcodeEncoder.ModeForced;
            quietZoneMode = BarcodeEncoder.ModeForced;
            bearerBarMode = BarcodeEncoder.ModeEnabled;
            hriMode = BarcodeEncoder.ModeEnabled;
            defaultQuietZone = 2;
            defaultBearerBar = 0;
        }

        /// <summary>
        /// Check the length of srcValSeq. (12 Length )
        /// </summary>
        /// <param name="srcValSeq">character code sequence</param>
        /// <returns>the checked sequence, or null if the length is wrong</returns>
        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = BarcodeMessage.filterFunctionCharacter(srcValSeq);

            int[] retSeq = null;
            // Any length other than 12 after filtering, including an empty sequence, returns null.
            if (srcValSeq.Length == _bLength)
            {
                retSeq = new int[_bLength];
                Array.Copy(srcValSeq, 0, retSeq, 0, _bLength);
            }

            return retSeq;
        }

        /// <summary>
        /// Add Check Code 
        /// </summary>
        /// <param name="codewordSeq">character code sequence</param>
        /// <returns></returns>
        public sealed override int[] appendCheckSum(int[] codewordSeq)
        {
            int len = codewordSeq.Length;

            int sum = 0;
            // Weights are counted from the right end, with the rightmost code getting 3. A code
            // that is not an ASCII digit adds nothing but still uses up its weight position.
            for (int idx = 0; idx < len; idx++)
            {
                int c = codewordSeq[len - 1 - idx];
                int w = (idx % 2 == 0 ? 3 : 1);
                if (c >= '0' && c <= '9')
                {
                    sum += (c - '0') * w;
                }
            }

            // Example: "000000000001" gives sum 1*3 = 3, so the check is (10 - 3) % 10 = 7. The
            // outer % 10 turns a sum such as 30 into 0 instead of 10.
            sum = (10 - sum % 10) % 10;

            //add '0'~'9' ASCII code
            int[] retSeq = new int[codewordSeq.Length + 1];
            // The check is stored as its ASCII character, so the result stays a sequence of
            // character codes like the input.
            retSeq[codewordSeq.Length] = sum + '0';
            System.Array.Copy(codewordSeq, 0, retSeq, 0, codewordSeq.Length);

            return retSeq;
        }


        /// <summary>
        /// Translate from code-word-seq to bar-pattern-seq
        /// </summary>
        /// <param name="codewordSeq">code-word-seq</param>
        /// <returns>bar-pattern-seq</returns>
        public sealed override BarElement[] translate(int[] codewordSeq)
        {
            /* count number of bar */
            int barCount = calcBarLength(codewordSeq);
            BarElement[] bars = new BarElement[barCount];
            for (int i = 0; i < bars.Length; i++)
            {
                bars[i] = new BarElement();
            }

            int lPos = 0;
            int rPos = 0;
            // WriteBarSequence returns the next free index, and lPos works as the write cursor
            // throughout. rPos records where each digit group starts, for SetBarMetrics.
            lPos = WriteBarSequence(bars, lPos, EdgeGuardPattern, false, true);

            rPos = lPos;
            // The leading digit gets no bars of its own. It is carried only by the parity row it
            // selects. For example, a head of 1 gives the row odd, odd, even, odd, even, even for
            // the six left digits.
            int head = codewordSeq[0] - '0';

            for (int i = 1; i <= 6; i++)
            {
                int val = codewordSeq[i] - '0';
                // A non-digit code writes no bars for its position and does not move the cursor.
                if (val < 0 || val > 9)
                {
                    continue;
                }

                if (ParityTable[head][i - 1] == UseLeftOdd)
                {
                    lPos = WriteBarSequence(bars, lPos, LeftOddPatterns[val], false, false);
                }
                else
                {
                    lPos = WriteBarSequence(bars, lPos, LeftEvenPatterns[val], false, false);

                }
            }

            SetBarMetrics(bars, rPos, lPos, BarElement.TYPEEX_ASCENDER, ascenderFullRatio);

            lPos = WriteBarSequence(bars, lPos, MiddleGuardPattern, false, false);

            rPos = lPos;
            // Right-hand digits use one pattern set regardless of the leading digit. Index 12 is
            // the check digit added by appendCheckSum.
            for (int i = 7; i <= 12; i++)
            {
                int val = codewordSeq[i] - '0';
                if (val < 0 || val > 9)
                {
                    continue;
                }

                lPos = WriteBarSequence(bars, lPos, RightPatterns[val], false, true);

            }

            SetBarMetrics(bars, rPos, lPos, BarElement.TYPEEX_ASCENDER, ascenderFullRatio);

            WriteBarSequence(bars, lPos, EdgeGuardPattern, true, true);

            return bars;
        }

        private int calcBarLength(int[] msgseqVal)
        {
            int length = EdgeGuardPattern.Length + MiddleGuardPattern.Length + EdgeGuardPattern.Length;
            // The count covers 12 digit patterns, six per side, because the leading digit is not
            // drawn. The msgseqVal argument is not read.
            length += _bLength * BarsPerDigit;

            return length;
        }

        /// <summary>
        /// Converts to secondary symbol.
        /// </summary>
        /// <param name="msgSeqVal"></param>
        /// <param name="hasChecksum"></param>
        /// <returns></returns>
        public override TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            // The labels are built from the checksummed text, so they show all 13 digits.
            int[] codewordSeq = this.appendCheckSum(msgSeqVal);

            //convert code-word-sequence to string
            string codewordStr = TextConverter.convertToString(codewordSeq);
            TextSymbol[] hriTexts = new TextSymbol[3];
            //left-side
            hriTexts[0] = new TextSymbol();
            // Characters 1 to 6 sit over the left digit bars, between the edge guard and the
            // middle guard.
            hriTexts[0].textStr = codewordStr.Substring(1, 6);
            hriTexts[0].startBarId = EdgeGuardPattern.Length;
            hriTexts[0].stopBarId = hriTexts[0].startBarId + 6 * BarsPerDigit;
            hriTexts[0].distanceX = 0;
            hriTexts[0].distanceY = textMarginInPixel;
            //right-side
            hriTexts[1] = new TextSymbol();
            hriTexts[1].textStr = codewordStr.Substring(7, 6);
            // Starts past the edge guard, six digit patterns and the middle guard, matching the
            // order in which translate writes the bars.
            hriTexts[1].startBarId = EdgeGuardPattern.Length + 6 * BarsPerDigit + MiddleGuardPattern.Length;
            hriTexts[1].stopBarId = hriTexts[1].startBarId + 6 * BarsPerDigit;
            hriTexts[1].distanceX = 0;
            hriTexts[1].distanceY = textMarginInPixel;
            //leading digit(Under the left guard)
            hriTexts[2] = new TextSymbol();
            hriTexts[2].textStr = codewordStr.Substring(0, 1);
            hriTexts[2].startBarId = 0;
            hriTexts[2].stopBarId = EdgeGuardPattern.Length;
            // The leading digit is placed to the bottom left under the first edge guard, offset by
            // distanceX 2, since it has no bars of its own.
            hriTexts[2].position = TextSymbol.TEXT_POSITION_BOTTOMLEFT;
            hriTexts[2].distanceX = 2;
            hriTexts[2].distanceY = textMarginInPixel;

            return hriTexts;
        }

    }
}
