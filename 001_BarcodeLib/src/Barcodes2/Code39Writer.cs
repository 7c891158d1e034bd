/*
 * Encodes messages over a 43-character set (digits, uppercase A to Z and - . space $ / + %) into a
 * single row of bar and space elements, with an optional modulo-43 check character and a
 * human-readable text line. convertCodeword takes the character codes from a BarcodeMessage, and
 * appendCheckSum can add one more character computed from them. translate maps each code through
 * getValue to a row of charPatterns, and fillPattern writes that row's widths into a BarElement
 * array, with startStopPattern before and after the message. That array is sized by
 * countBarElements before any filling, so the two must agree. convertToHRI builds the printable
 * text from the same codes, independently of the bars.
 */
using System;

namespace Barcodes2
{
    /// <summary>
    /// Supplies the one-dimensional steps and default settings of the Barcodes4.BarcodeEncoder
    /// base. The pattern tables are static, and the shown code only reads them, so an instance
    /// keeps no per-message state of its own.
    /// </summary>
    class Code39Writer : Barcodes4.BarcodeEncoder
    {
        // the factor on the size of the narrow bar to the wide bar
        private static int narBarFactor = 1;
        // the factor on the size of the narrow space to the wide space
        private static int narSpFactor = 2;
        // the factor on the size of the wide bar to the inter-character space
        private static int wbToIcSpFactor = 1;
        // the factor on the size of the wide space to the inter-character space
        private static int wsToIcSpFactor = 2;
        // the number of narrow bar/space in a character
        private static int elementsPerChar = 9;

        /**
		 * supported characters, each character has a value (see below)
		 */
        private static readonly char[] supportedChar = { '0', '1', '2', '3', '4',
                '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H',
                'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U',
                'V', 'W', 'X', 'Y', 'Z', '-', '.', ' ', '$', '/', '+', '%' };

        /**
		 * Value of each supported character. Each value corresponds to an item of
		 * the supportedCharArray
		 * <p>
		 * value 0~9 represents 0~9
		 * value 10~35 represents A~Z
		 * value 36: '-'
		 * value 37: '.'
		 * value 38: ' '
		 * value 39: '$'
		 * value 40: '/'
		 * value 41: '+'
		 * value 42: '%'
		 */
        /// <summary>
        /// Patterns for each supported symbol.
        /// </summary>
        private static readonly int[][] charPatterns = {
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narSpFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narSpFactor,
                wsToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narSpFactor,
                wsToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narSpFactor,
                wsToIcSpFactor, narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narSpFactor,
                wsToIcSpFactor, narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narSpFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wsToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wsToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor, wsToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor, wsToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narSpFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narSpFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narSpFactor,
                wsToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narSpFactor,
                wsToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narSpFactor,
                wsToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor, wbToIcSpFactor, narSpFactor,
                wsToIcSpFactor, narBarFactor },
            new int[] { narSpFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narBarFactor, wsToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wsToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wsToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narSpFactor, wbToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narSpFactor },
            new int[] { narSpFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wsToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor, wbToIcSpFactor, narSpFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wsToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wsToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wsToIcSpFactor, narBarFactor,
                wbToIcSpFactor, narBarFactor, wsToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor },
            new int[] { narBarFactor, wbToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor, wsToIcSpFactor, narBarFactor,
                wsToIcSpFactor, narBarFactor }
        };

        /// <summary>
        /// Frames the symbol: translate writes it once before the first character and once after
        /// the last. Like each charPatterns row it has 9 widths, each 1 or 2, which fillPattern
        /// reads as bar, space, bar and so on. Static initialisers run in textual order, so the
        /// factor fields must stay declared above this field and charPatterns; moved below, they
        /// would still read 0 here.
        /// </summary>
        private static readonly int[] startStopPattern = { narBarFactor, narSpFactor,
						narBarFactor, wbToIcSpFactor,
						wsToIcSpFactor, wbToIcSpFactor,
						wsToIcSpFactor, wbToIcSpFactor,
						narBarFactor };

        public Code39Writer()
        {
            // encodingType and wideNarrowRatio are only stored here. The widths that translate
            // emits come straight from the 1 and 2 factors, not from this ratio.
            encodingType = 3;
            wideNarrowRatio = 3f;
            // Check character, quiet zone, bearer bar and text line are all switched on for a new
            // instance, with a default quiet zone of 2 and a default bearer bar of 0.
            checksumMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            quietZoneMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            bearerBarMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            hriMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            defaultQuietZone = 2;
            defaultBearerBar = 0;
        }

        /// <summary>
        /// Checks whether the character is supported.
        /// </summary>
        /// <param name="aCharVal"></param>
        /// <returns></returns>
        protected override bool validate(int aCharVal)
        {
            // Accepts exactly the characters listed in supportedChar. Lowercase letters and '*'
            // return false, so 'a' (97) is rejected rather than folded to 'A'.
            if (((aCharVal >= '0') && (aCharVal <= '9')) ||
                    ((aCharVal >= 'A') && (aCharVal <= 'Z')) ||
                    (aCharVal == '-') || (aCharVal == '.') || (aCharVal == ' ') ||
                    (aCharVal == '$') || (aCharVal == '/') || (aCharVal == '+') ||
                    (aCharVal == '%'))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Filters out function characters.
        /// </summary>
        /// <param name="srcValSeq"></param>
        /// <returns></returns>
        public override int[] validate(int[] srcValSeq)
        {
            // This overload only delegates to BarcodeMessage.filterFunctionCharacter; it does not
            // itself call the per-character validate above.
            return Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
        }
        
        /// <summary>
        /// Converts from human readable values to encodable sequence.
        /// </summary>
        /// <param name="userInput"></param>
        /// <returns></returns>
        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            // Passes true to getValidMsgValSeq. The sequence holds character codes such as 'A'
            // (65), not table positions, which is the form appendCheckSum and translate expect,
            // since both look each code up through getValue.
            return userInput.getValidMsgValSeq(true);
        }

        /// <summary>
        /// Append the check sum of master message.
        /// </summary>
        /// <returns>int[] : the checksum of master message value sequence, null if 
        ///          invalid</returns>
        /// <param name="codewordSeq">a value sequence of master message</param>
        public sealed override int[] appendCheckSum(int[] codewordSeq)
        {
            int masterValSeqLen = codewordSeq.Length;
            int sumForCheck = 0;

            for (int i = 0; i < masterValSeqLen; i++)
            {
                // Adds each character's position in supportedChar, not its character code. For
                // "AB" this gives 10 + 11 = 21.
                sumForCheck += getValue(codewordSeq[i]);
            }

            // Builds a new array one longer than the input. The input array is copied and is not
            // written to.
            int[] resultWithCheckSum = new int[codewordSeq.Length + 1];
            Array.Copy(codewordSeq, 0, resultWithCheckSum, 0, codewordSeq.Length);
            // The remainder modulo 43 picks a position in supportedChar, and the character at that
            // position, not the number, is stored, so the result stays in the same form as the
            // input. For "AB" the sum 21 gives 'L'. An empty input gives sum 0 and appends '0'.
            resultWithCheckSum[codewordSeq.Length] = supportedChar[sumForCheck % 43];

            return resultWithCheckSum;
        }

        /// <summary>
        /// Translates master message.
        /// </summary>
        /// <param name="codewordSeq"></param>
        /// <returns></returns>
        public override Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            // The array is sized up front at 18 plus 9 per character, so "ABL" gives 18 + 27 = 45
            // elements. translate does not add the check character itself, so the caller passes a
            // sequence that already holds one if it is wanted.
            Barcodes.BarElement[] oneDimenBarSeq = new Barcodes.BarElement[countBarElements(codewordSeq)];
            for (int i = 0; i < oneDimenBarSeq.Length; i++)
            {
                // Each slot gets its own BarElement because fillPattern only calls setters on
                // objects that already exist.
                oneDimenBarSeq[i] = new Barcodes.BarElement();
            }

            // filledSize is the next free index, and each fillPattern call returns it advanced by
            // the 9 elements just written.
            int filledSize = 0;

            // start character
            filledSize = fillPattern(oneDimenBarSeq, filledSize, startStopPattern,
                    false);

            // every symbol will be translated into a sequence of 1D bar code
            for (int i = 0; i < codewordSeq.Length; i++)
            {
                // Turns the character code into its row in charPatterns, whose rows follow the
                // same order as supportedChar.
                int val = this.getValue(codewordSeq[i]);
                if (val < charPatterns.Length)
                {
                    filledSize = fillPattern(oneDimenBarSeq, filledSize,
                            charPatterns[val], false);
                }
            }

            // stop character
            fillPattern(oneDimenBarSeq, filledSize, startStopPattern, true);
            // The stop pattern was written with isLastChar true, so it is the only pattern whose
            // final element carries no inter-character interval. The index that call returns is
            // not kept, because the array is then full.
            return oneDimenBarSeq;
        }
        
        /// <summary>
        /// Returns null: this writer produces its bars as a single row through translate and builds
        /// no matrix.
        /// </summary>
        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            return null;
        }
        /**
         * @param val
         * @return the value of the character. -1 if the character is not a
         *         supported character
         */
        private int getValue(int val)
        {
            // Linear search over supportedChar. The returned position is both the checksum weight
            // and the charPatterns row: '$' gives 39, and a code not in the table gives -1.
            for (int i = 0; i < supportedChar.Length; i++)
            {
                if (val == supportedChar[i])
                {
                    return i;
                }
            }
            return -1;
        }

        /**
         * Calculates the size of the sequence of 1D barcodes which are encoded from
         * the master message value sequence.
         * <p>
         * There are (No. of available 1D chars + 2) barcode chars encoded from the
         * master message
         * <p>
         * Each 1D barcode character can have 9 bars.
         * 
         * @param groupSeqWithCheckSum
         *            : the value sequence of master message with check sum
         * @return : the size of the sequence of 1D barcodes which are encoded from
         *         the master message value sequence
         */
        private int countBarElements(int[] groupSeqWithCheckSum)
        {
            // Two copies of the 9-element start/stop pattern give 18, plus elementsPerChar (9) for
            // each message character. This must match what translate fills, because fillPattern
            // writes by index and writing past the end of the array throws.
            int resultSize = startStopPattern.Length * 2;
            resultSize += groupSeqWithCheckSum.Length * elementsPerChar;
            return resultSize;
        }

        /**
         * Fill in part of the sequence of barcodes indicated by the pattern
         * 
         * @param oneDimenBarSeq
         */
        private int fillPattern(Barcodes.BarElement[] oneDimenBarSeq, int startFillIdx,
                int[] factorSeq, bool isLastChar)
        {
            // Writes factorSeq into consecutive elements starting at startFillIdx and returns the
            // index after the last one written, which the caller passes as the start of the next
            // pattern.
            int seqIter = startFillIdx;
            for (int i = 0; i < factorSeq.Length; i++)
            {
                // Even positions become bars and odd positions spaces, so a 9-width pattern begins
                // and ends with a bar, and the next pattern starts with a bar again.
                if (i % 2 == 0)
                {
                    oneDimenBarSeq[seqIter].setType(Barcodes.BarElement.TYPE_BAR);// bar
                }
                else
                {
                    oneDimenBarSeq[seqIter].setType(Barcodes.BarElement.TYPE_SPACE);// space
                }

                // The factor, 1 or 2, is stored directly as the element's module width.
                oneDimenBarSeq[seqIter].setModuleWidth(factorSeq[i]);
                // Only the last element of a pattern can carry an interval, the gap before the
                // next character. It is set for every pattern except the one flagged as last, so
                // the stop pattern ends without a trailing gap. Every other element gets false set
                // explicitly.
                if (i == (factorSeq.Length - 1))
                {
                    oneDimenBarSeq[seqIter].setInterval(!isLastChar);
                }
                else
                {
                    oneDimenBarSeq[seqIter].setInterval(false);
                }
                seqIter++;
            }
            return seqIter;
        }

        /// <summary>
        /// Converts to human-readable interpretation. Barcode "width" is ignored.
        /// </summary>
        /// <param name="msgSeqVal"></param>
        /// <param name="hasChecksum"></param>
        /// <returns></returns>
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            // Always returns a one-element array, since the whole message becomes one text symbol.
            Barcode2.TextSymbol[] data = new Barcode2.TextSymbol[1];
            int[] myMsg;
            // The check character is shown only when the caller says the message has one and
            // showChecksumChar is on. It is recomputed from msgSeqVal by appendCheckSum rather
            // than read back from the bars, so for "AB" the text becomes "ABL".
            if (hasChecksum && showChecksumChar)
            {
                myMsg = appendCheckSum(msgSeqVal);
            }
            else
            {
                myMsg = msgSeqVal;
            }
            data[0] = new Barcode2.TextSymbol();
            if (showStartStopInText)
            {
                // With showStartStopInText the text is wrapped in asterisks, giving "*ABL*". The
                // asterisks exist only in the text; the bars use startStopPattern instead, and
                // validate rejects '*' as message input.
                data[0].textStr = '*' + Text.TextConverter.convertToString(myMsg) + '*';
            }
            else
            {
                data[0].textStr = Text.TextConverter.convertToString(myMsg);
            }
            // The vertical offset of the text line is taken from textMarginInPixel in the base
            // class.
            data[0].distanceY = textMarginInPixel;
            return data;
        }
    }
}
