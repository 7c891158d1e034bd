/*
 * Encodes a 20, 25, 29 or 31 digit string as 65 four-state bars. validate checks the length after
 * filterFunctionCharacter, and translate turns ASCII digits into values 0 to 9. encodeDigits then
 * packs the digits into one large integer, derives an 11-bit check value from its bytes, and
 * splits the integer into ten codewords. It looks each codeword up in the 13-bit character tables,
 * inverts characters by check bits, and uses barMap to choose each bar's shape from two character
 * bits. The character tables are static and filled by the constructor, so an instance must be
 * constructed before any encoding.
 */
using System;
using Barcodes;
using Barcodes4;
using Barcodes3;
using Checksum;
using Text;

namespace Gs1Symbologies
{
    /// <summary>
    /// Four-state symbol of 65 bars which encodes 20, 25, 29 or 31 digits
    /// </summary>
    internal class ExpandedStackedSymbol : Barcodes4.BarcodeEncoder
    {
        /// <summary>
        /// Bar shape codes passed to setBar; they are compared only with each other, so their
        /// values need only be distinct.
        /// </summary>
        private static int BAR_TRACKER = 1;
        private static int BAR_ASCENDER = 2;
        private static int BAR_DESCENDER = 3;
        private static int BAR_FULL = 4;
        private static int BAR_MODULE_WIDTH = 1;
        /// <summary>
        /// One bar per barMap row; encodeDigits reads barMap[s] for every s below this count.
        /// </summary>
        private static int BAR_COUNT = 65;
        /// <summary>
        /// 78 and 1287 are exactly the numbers of 13-bit values with 2 and with 5 set bits, so
        /// initializeTable fills each table completely.
        /// </summary>
        private static int TWO_OF_13_COUNT = 78;
        /// <summary>
        /// Static, so every instance shares both tables.
        /// </summary>
        private static int[] twoOf13Table = new int[TWO_OF_13_COUNT];
        private static int FIVE_OF_13_COUNT = 1287;
        private static int[] fiveOf13Table = new int[FIVE_OF_13_COUNT];

        // For each bar: descender character and bit, ascender character and bit
        private static int[][] barMap = new int[][] {
            new int[]{'H', 2, 'E', 3}, new int[]{'B', 10, 'A', 0}, new int[]{'J', 12, 'C', 8}, new int[]{'F', 5, 'G', 11},
            new int[]{'I', 9, 'D', 1}, new int[]{'A', 1, 'F', 12}, new int[]{'C', 5, 'B', 8}, new int[]{'E', 4, 'J', 11},
            new int[]{'G', 3, 'I', 10}, new int[]{'D', 9, 'H', 6}, new int[]{'F', 11, 'B', 4}, new int[]{'I', 5, 'C', 12},
            new int[]{'J', 10, 'A', 2}, new int[]{'H', 1, 'G', 7}, new int[]{'D', 6, 'E', 9}, new int[]{'A', 3, 'I', 6},
            new int[]{'G', 4, 'C', 7}, new int[]{'B', 1, 'J', 9}, new int[]{'H', 10, 'F', 2}, new int[]{'E', 0, 'D', 8},
            new int[]{'G', 2, 'A', 4}, new int[]{'I', 11, 'B', 0}, new int[]{'J', 8, 'D', 12}, new int[]{'C', 6, 'H', 7},
            new int[]{'F', 1, 'E', 10}, new int[]{'B', 12, 'G', 9}, new int[]{'H', 3, 'I', 0}, new int[]{'F', 8, 'J', 7},
            new int[]{'E', 6, 'C', 10}, new int[]{'D', 4, 'A', 5}, new int[]{'I', 4, 'F', 7}, new int[]{'H', 11, 'B', 9},
            new int[]{'G', 0, 'J', 6}, new int[]{'A', 6, 'E', 8}, new int[]{'C', 1, 'D', 2}, new int[]{'F', 9, 'I', 12},
            new int[]{'E', 11, 'G', 1}, new int[]{'J', 5, 'H', 4}, new int[]{'D', 3, 'B', 2}, new int[]{'A', 7, 'C', 0},
            new int[]{'B', 3, 'E', 1}, new int[]{'G', 10, 'D', 5}, new int[]{'I', 7, 'J', 4}, new int[]{'C', 11, 'F', 6},
            new int[]{'A', 8, 'H', 12}, new int[]{'E', 2, 'I', 1}, new int[]{'F', 10, 'D', 0}, new int[]{'J', 3, 'A', 9},
            new int[]{'G', 5, 'C', 4}, new int[]{'H', 8, 'B', 7}, new int[]{'F', 0, 'E', 5}, new int[]{'C', 3, 'A', 10},
            new int[]{'G', 12, 'J', 2}, new int[]{'D', 11, 'B', 6}, new int[]{'I', 8, 'H', 9}, new int[]{'F', 4, 'A', 11},
            new int[]{'B', 5, 'C', 2}, new int[]{'J', 1, 'E', 12}, new int[]{'I', 3, 'G', 6}, new int[]{'H', 0, 'D', 7},
            new int[]{'E', 7, 'H', 5}, new int[]{'A', 12, 'B', 11}, new int[]{'C', 9, 'J', 0}, new int[]{'G', 8, 'F', 3},
            new int[]{'D', 10, 'I', 2} };

        /// <summary>
        /// Constructor
        /// </summary>
        public ExpandedStackedSymbol()
        {
            // The ratios set the heights used by setBar: trackers are a third of a full bar, and
            // ascenders and descenders are two thirds.
            this.encodingType = 36;
            this.heightWidthRatio = 7.4f;
            this.intervalWidthRatio = 1.24f;
            this.trackFullRatio = 0.333333f;
            this.ascenderFullRatio = 0.666666f;
            this.descenderFullRatio = 0.666666f;
            // No separate checksum character is added; check data enters the bars through the
            // frame check sequence in encodeDigits, and appendCheckSum returns its input
            // unchanged.
            this.checksumMode = ModeDisabled;
            this.quietZoneMode = ModeEnabled;
            this.bearerBarMode = ModeEnabled;
            this.hriMode = ModeEnabled;
            this.defaultQuietZone = 2;
            this.defaultBearerBar = 0;

            // Build the character tables
            initializeTable(twoOf13Table, 2, TWO_OF_13_COUNT);
            // Both table calls run on each construction and rewrite the shared static tables with
            // the same contents.
            initializeTable(fiveOf13Table, 5, FIVE_OF_13_COUNT);
        }

        /// <summary>
        /// Fill the table with the 13-bit values which have the given number of set bits
        /// </summary>
        /// <param name="table"></param>
        /// <param name="bitCount"></param>
        /// <param name="tableLength"></param>
        private void initializeTable(int[] table, int bitCount, int tableLength)
        {
            // Pairs of mirror-image values are written from the front of the table, and values
            // that are their own mirror are written from the back.
            int lowIdx = 0;
            int highIdx = tableLength - 1;
            // Scans every 13-bit value in increasing order; the loop also ends early once the
            // front part reaches tableLength.
            for (int value = 0; value < 8192; value++)
            {
                if (lowIdx >= tableLength)
                {
                    return;
                }

                int ones = 0;
                for (int n = 0; n < 13; n++)
                {
                    if ((value & (1 << n)) > 0)
                    {
                        ones++;
                    }
                }

                if (ones == bitCount)
                {
                    int reversed = 0;
                    // Mirrors the 13 bits, moving bit p to bit 12-p. Example for bitCount 2: value
                    // 3 (bits 0 and 1) mirrors to bits 12 and 11, which is 6144, so table[0] is 3
                    // and table[1] is 6144.
                    for (int p = 0; p < 13; p++)
                    {
                        reversed |= ((value >> p) & 1) << (12 - p);
                    }

                    // A value larger than its mirror was already stored as the partner of the
                    // smaller one, so only reversed > value writes a pair and reversed < value
                    // writes nothing.
                    if (reversed > value)
                    {
                        table[lowIdx++] = value;
                        table[lowIdx++] = reversed;
                    }
                    else if (reversed == value)
                    {
                        // Palindromes fill from the last slot downward, so the first one found
                        // ends up at index tableLength-1.
                        table[highIdx--] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Validation
        /// </summary>
        /// <param name="aCharVal"></param>
        /// <returns></returns>
        protected override bool validate(int aCharVal)
        {
            // Only digits are supported
            return ((aCharVal >= 0x30) && (aCharVal <= 0x39));
        }

        /// <summary>
        /// Returns a new copy when the filtered sequence has 20, 25, 29 or 31 values, and null for
        /// any other length.
        /// </summary>
        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            int[] validSeq = null;
            if (srcValSeq.Length == 20 || srcValSeq.Length == 25 ||
                srcValSeq.Length == 29 || srcValSeq.Length == 31)
            {
                validSeq = new int[srcValSeq.Length];
                Array.Copy(srcValSeq, 0, validSeq, 0, srcValSeq.Length);
            }

            return validSeq;
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            return userInput.getValidMsgValSeq(true);
        }

        /// <summary>
        /// Sealed as a pass-through, because the check data is built into the bars by encodeDigits.
        /// </summary>
        public sealed override int[] appendCheckSum(int[] codewordSeq)
        {
            return codewordSeq;
        }

        /// <summary>
        /// Subtracts 0x30, the code of '0', so each ASCII digit becomes its value 0 to 9, the form
        /// computeBinaryValue expects.
        /// </summary>
        public override BarElement[] translate(int[] codewordSeq)
        {
            int[] digits = new int[codewordSeq.Length];
            for (int i = 0; i < codewordSeq.Length; i++)
            {
                digits[i] = codewordSeq[i] - 0x30;
            }

            return encodeDigits(digits);
        }

        public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            return null;
        }

        private BarElement[] encodeDigits(int[] digits)
        {
            FixedBigInteger binaryValue = computeBinaryValue(digits);

            // Split the binary value into bytes for the frame check sequence
            int[] bytes = new int[13];
            // Byte 0 takes only the low 8 bits of getInt(1). getInt(2) to getInt(7) each give two
            // bytes from their low 16 bits, high byte first, filling bytes 1 to 12; for example
            // k=2 fills bytes 1 and 2, and k=7 fills bytes 11 and 12.
            bytes[0] = binaryValue.getInt(1) & 0xFF;
            for (int k = 2; k < 8; k++)
            {
                bytes[k * 2 - 3] = (binaryValue.getInt(k) & 0xFF00) >> 8;
                bytes[k * 2 - 2] = binaryValue.getInt(k) & 0xFF;
            }
            // Must run before the divisions below, which replace binaryValue.
            int fcs = computeFrameCheckSequence(bytes);

            // Convert the binary value to codewords
            int[] codewords = new int[10];
            // Mixed-radix split: the last codeword is the remainder by 636, and the other nine are
            // remainders by 1365, taken from codeword 8 down to codeword 0.
            codewords[9] = FixedBigInteger.mod(binaryValue, 636);
            binaryValue = FixedBigInteger.div(binaryValue, 636);
            for (int n = 8; n > 0; n--)
            {
                codewords[n] = FixedBigInteger.mod(binaryValue, 1365);
                binaryValue = FixedBigInteger.div(binaryValue, 1365);
            }
            codewords[0] = FixedBigInteger.mod(binaryValue, 1365);
            // Doubling makes the last codeword even, with a range of 0 to 1270.
            codewords[9] *= 2;
            // Bit 10 of the 11-bit check value is carried by adding 659 to the first codeword;
            // bits 0 to 9 are used below to invert characters.
            if ((fcs & 0x400) != 0)
            {
                codewords[0] += 659;
            }

            // Convert the codewords to characters
            int[] characters = new int[10];
            for (int p = 0; p < 10; p++)
            {
                // Codewords below 1287 index the 5-of-13 table. The rest subtract 1287 to index
                // the 2-of-13 table, so 1287 maps to twoOf13Table[0] and 1364 to twoOf13Table[77].
                if (codewords[p] < FIVE_OF_13_COUNT)
                {
                    characters[p] = fiveOf13Table[codewords[p]];
                }
                else
                {
                    characters[p] = twoOf13Table[codewords[p] - FIVE_OF_13_COUNT];
                }
            }

            // Check bit q inverts all 13 bits of character q; a check value of 0x005 inverts
            // characters 0 and 2 and leaves the others alone.
            for (int q = 0; q < 10; q++)
            {
                if (((fcs >> q) & 1) != 0)
                {
                    characters[q] ^= 0x1FFF;
                }
            }

            // Map the characters to bars
            BarElement[] bars = new BarElement[BAR_COUNT];
            for (int s = 0; s < BAR_COUNT; s++)
            {
                bars[s] = new BarElement();
                // The letter minus 'A' indexes characters, so 'A' to 'J' cover characters 0 to 9.
                // Bar 0 takes its descender from bit 2 of character 7 ('H') and its ascender from
                // bit 3 of character 4 ('E').
                int descender = (characters[barMap[s][0] - 'A'] >> barMap[s][1]) & 1;
                int ascender = (characters[barMap[s][2] - 'A'] >> barMap[s][3]) & 1;
                // 0 means neither bit is set (tracker), 1 means descender only, 2 means ascender
                // only, and 3 means both (full bar).
                switch (descender + ascender * 2)
                {
                    case 0:
                        // Only the last bar, index 64, is passed true, so no interval is drawn
                        // after it.
                        setBar(bars, s, BAR_TRACKER, (s >= BAR_COUNT - 1));
                        break;
                    case 1:
                        setBar(bars, s, BAR_DESCENDER, (s >= BAR_COUNT - 1));
                        break;
                    case 2:
                        setBar(bars, s, BAR_ASCENDER, (s >= BAR_COUNT - 1));
                        break;
                    case 3:
                        setBar(bars, s, BAR_FULL, (s >= BAR_COUNT - 1));
                        break;
                    default:
                        break;
                }
            }

            return bars;
        }

        /// <summary>
        /// The packed value is a routing offset plus the routing digits from index 20 onward. The
        /// first 20 digits are then appended: digit 0 with multiplier 10, digit 1 with multiplier
        /// 5, and digits 2 to 19 with multiplier 10 each.
        /// </summary>
        private FixedBigInteger computeBinaryValue(int[] digits)
        {
            int length = digits.Length;
            int routingLength = length - 20;
            FixedBigInteger value = new FixedBigInteger();
            // The offsets keep routing lengths apart: 5 routing digits give 1 to 100000, 9 give
            // 100001 to 1000100000, and 11 start at 1000100001. A length of 20 uses offset 0 and
            // adds no routing.
            switch (routingLength)
            {
                case 0:
                    value = new FixedBigInteger("0");
                    break;
                case 5:
                    value = new FixedBigInteger("1");
                    break;
                case 9:
                    value = new FixedBigInteger("100001");
                    break;
                case 11:
                    value = new FixedBigInteger("1000100001");
                    break;
                default:
                    break;
            }

            if (routingLength > 0)
            {
                // The routing digits are read as one decimal number; 25 digits ending "12345" give
                // 1 + 12345 = 12346 before the leading digits are appended.
                FixedBigInteger routing = new FixedBigInteger((long)digits[20]);
                for (int i = 21; i < length; i++)
                {
                    routing = FixedBigInteger.Multiply(routing, new FixedBigInteger(10L));
                    routing = FixedBigInteger.Add(routing, new FixedBigInteger((long)digits[i]));
                }
                value = FixedBigInteger.Add(value, routing);
            }

            value = FixedBigInteger.Multiply(value, new FixedBigInteger(10L));
            value = FixedBigInteger.Add(value, new FixedBigInteger((long)digits[0]));
            value = FixedBigInteger.Multiply(value, new FixedBigInteger(5L));
            value = FixedBigInteger.Add(value, new FixedBigInteger((long)digits[1]));
            for (int i = 2; i < 20; i++)
            {
                value = FixedBigInteger.Multiply(value, new FixedBigInteger(10L));
                value = FixedBigInteger.Add(value, new FixedBigInteger((long)digits[i]));
            }

            return value;
        }

        /// <summary>
        /// Computes an 11-bit CRC-style remainder over 102 bits, most significant first: the low 6
        /// bits of bytes[0] and all 8 bits of bytes[1] to bytes[12]. The register starts at 0x7FF,
        /// and the generator is 0x0F35.
        /// </summary>
        private int computeFrameCheckSequence(int[] bytes)
        {
            int generator = 0x0F35;
            int fcs = 0x07FF;
            for (int k = 0; k < 13; k++)
            {
                // The shift lines up the next data bit with bit 10 (0x400), the register's top
                // bit. Shifting by 5 puts bit 5 of bytes[0] there, skipping its two top bits, and
                // shifting by 3 puts bit 7 of each later byte there.
                int startBit = (k == 0 ? 2 : 0);
                int shift = (k == 0 ? 5 : 3);
                int data = bytes[k] << shift;
                for (int n = startBit; n < 8; n++)
                {
                    // When the register's top bit and the data bit differ, the shifted register is
                    // XORed with the generator.
                    if (((fcs ^ data) & 0x400) != 0)
                    {
                        fcs = (fcs << 1) ^ generator;
                    }
                    else
                    {
                        fcs <<= 1;
                    }
                    // Masking keeps the register at 11 bits after every shift.
                    fcs &= 0x7FF;
                    data <<= 1;
                }
            }

            return fcs;
        }

        /// <summary>
        /// Configures the already created bars[index] for the given shape and returns index + 1.
        /// </summary>
        private int setBar(BarElement[] bars, int index, int barType, bool isLast)
        {
            int pos = index;
            bars[pos].setType(BarElement.TYPE_BAR);
            if (barType == BAR_FULL)
            {
                bars[pos].setTypeEx(BarElement.TYPEEX_FULL);
            }
            else if (barType == BAR_ASCENDER)
            {
                bars[pos].setAscender(this.ascenderFullRatio);
            }
            else if (barType == BAR_DESCENDER)
            {
                bars[pos].setDescender(this.descenderFullRatio);
            }
            else
            {
                bars[pos].setTracker(this.trackFullRatio);
            }
            bars[pos].setModuleWidth(BAR_MODULE_WIDTH);
            // Every bar except the last is followed by an interval.
            bars[pos].setInterval(!isLast);
            pos++;

            return pos;
        }

        /// <summary>
        /// Convert the result to human readable text
        /// </summary>
        /// <param name="msgSeqVal"></param>
        /// <param name="hasChecksum"></param>
        /// <returns></returns>
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            // Groups the digits with spaces as 2, 3 and 15 digits, then adds any routing digits.
            // Example: "01234567094987654321" becomes "01 234 567094987654321". Substring(5, 15)
            // needs at least 20 characters in the text.
            Barcode2.TextSymbol[] texts = new Barcode2.TextSymbol[1];
            texts[0] = new Barcode2.TextSymbol();

            string text = TextConverter.convertToString(msgSeqVal);

            texts[0].textStr = text.Substring(0, 2) + " ";
            texts[0].textStr += text.Substring(2, 3) + " ";
            texts[0].textStr += text.Substring(5, 15);
            if (text.Length > 20)
            {
                texts[0].textStr += " " + text.Substring(20);
            }

            texts[0].distanceY = this.textMarginInPixel;

            return texts;
        }
    }
}
