namespace Barcode.Encoding
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// PDF417 encoder (type 101, ISO/IEC 15438)
    /// </summary>
    internal class Pdf417Encoder : Barcodes4.BarcodeEncoder
    {
        /// <summary>
        /// Which bar-space patterns of clusters 0, 3 and 6 are codewords, one bit per pattern in the order
        /// generatePatterns lists them (base64, most significant bit first)
        /// </summary>
        private const string CLUSTER0_CODEWORDS = "/00/0D/Dxf99f/H89/9X/X1//f9X/1RVQf/Q/1P13//PqrrSD61yD2z//3tZ6tPq8vd//+tds9vX//V7UoqpKAA++r/r7//u1nbI+b09v/7512r65NPMj3Nr7//N7/WW2r26/+3+5vqqpUlAABN/f//33zrtXt3//avfZy21e3f/u/3N/3Odz//v9v7u9VVVUATVV8/1qv7+uu+3W7+6/u/u7vv//gAAAAAAAAAAAAAAAAAAAAAAAAAA";
        private const string CLUSTER3_CODEWORDS = "/////////f7////////v//////////////78///////+///fm9/q9/q9/q9vf//b/b/b/b//7/fv9/////P////////2/2/2/2///7/6/7f7f7f///////////////v7+/v////////////+////////////8/P/////f/AA";
        private const string CLUSTER6_CODEWORDS = "/+f/f///7/7//////////v//3///////q9/7/////9v////3//////////b/////9Xv7f///b///7////9///f//93////q9/b///9v///v///P////f//+3///6vf2///b//9/+P////3//vf//f2////////7//////wAA";

        /// <summary>
        /// The 929 codewords of clusters 0, 3 and 6: the widths of bar, space, bar ... as an 8-digit number
        /// </summary>
        public static long[] ENCODE_CHAR_CLUSTER0 = generatePatterns(0, CLUSTER0_CODEWORDS);
        public static long[] ENCODE_CHAR_CLUSTER3 = generatePatterns(3, CLUSTER3_CODEWORDS);
        public static long[] ENCODE_CHAR_CLUSTER6 = generatePatterns(6, CLUSTER6_CODEWORDS);

        private static int[] START_PATTERN = { 8, 1, 1, 1, 1, 1, 1, 3 };
        private static int[] STOP_PATTERN = { 7, 1, 1, 3, 1, 1, 1, 2, 1 };
        private static int[] TRUNCATED_STOP_PATTERN = { 1 };

        public int dataMode;
        public int errorCorrectionLevel;
        public int rowCount;
        public int columnCount;
        public bool truncated;

        private int[] macroCodewords;

        public Pdf417Encoder()
        {
            this.encodingType = 101;
            this.typeTwoWidth = false;
            this.checksumMode = this.quietZoneMode = Barcodes4.BarcodeEncoder.ModeForced;
            this.bearerBarMode = this.hriMode = Barcodes4.BarcodeEncoder.ModeDisabled;
            this.defaultQuietZone = this.defaultBearerBar = 0;
        }

        /// <summary>
        /// List the bar-space patterns of a cluster: the 17-module patterns of 4 bars and 4 spaces of 1 to 6 modules
        /// whose (b1 - b2 + b3 - b4 + 9) mod 9 is the cluster (b = bar widths), ordered by their edge-to-edge
        /// widths e2, e3, e4, e5, e6, e1 and the first bar; those marked in the mask are the codewords 0..928
        /// </summary>
        private static long[] generatePatterns(int cluster, string mask)
        {
            List<long> candidates = new List<long>();
            int[] w = new int[8];
            for (int bits = 0x10000; bits < 0x20000; bits += 2)
            {
                int count = 0;
                int run = 0;
                bool valid = true;
                for (int bit = 16; bit >= 0 && valid; bit--)
                {
                    run++;
                    if (bit == 0 || ((bits >> bit) & 1) != ((bits >> (bit - 1)) & 1))
                    {
                        valid = count < 8 && run <= 6;
                        if (valid)
                        {
                            w[count++] = run;
                        }
                        run = 0;
                    }
                }
                if (!valid || count != 8 || (w[0] - w[2] + w[4] - w[6] + 9) % 9 != cluster)
                {
                    continue;
                }

                long key = 0;
                long pattern = 0;
                for (int i = 1; i < 6; i++)
                {
                    key = key * 16 + w[i] + w[i + 1];
                }
                key = (key * 16 + w[0] + w[1]) * 16 + w[0];
                for (int i = 0; i < 8; i++)
                {
                    pattern = pattern * 10 + w[i];
                }
                candidates.Add(key * 100000000L + pattern);
            }
            candidates.Sort();

            byte[] selected = Convert.FromBase64String(mask);
            long[] table = new long[929];
            int codeword = 0;
            for (int i = 0; i < candidates.Count && codeword < table.Length; i++)
            {
                if ((selected[i / 8] & (0x80 >> (i % 8))) != 0)
                {
                    table[codeword++] = candidates[i] % 100000000L;
                }
            }
            return table;
        }

        /// <summary>
        /// The bar-space pattern of a codeword in cluster 0, 3 or 6
        /// </summary>
        public static long EncodeChar(int cluster, int codeword)
        {
            if (cluster == 3)
            {
                return ENCODE_CHAR_CLUSTER3[codeword];
            }
            if (cluster == 6)
            {
                return ENCODE_CHAR_CLUSTER6[codeword];
            }
            return ENCODE_CHAR_CLUSTER0[codeword];
        }

        /// <summary>
        /// Whether a character can stand in the data of a PDF417 or MicroPDF417 symbol in the data mode
        /// (1 text, 2 byte, 3 numeric compaction, otherwise automatic)
        /// </summary>
        internal static bool isValidChar(int mode, int aCharVal)
        {
            switch (mode)
            {
                case 1:
                    return aCharVal == 9 || aCharVal == 10 || aCharVal == 13 || (aCharVal >= 32 && aCharVal <= 126);
                case 3:
                    return aCharVal >= '0' && aCharVal <= '9';
            }
            return aCharVal >= 0 && aCharVal <= 0xFF;
        }

        /// <summary>
        /// The data codewords of the message in the data mode, and the macro control block if any
        /// </summary>
        internal static int[] encodeMessage(Barcodes3.BarcodeMessage userInput, int mode, out int[] macroCodewords)
        {
            CodewordEncoder sysEncoder = new CodewordEncoder();
            sysEncoder.sysMode = mode;
            sysEncoder.processMessage(userInput);
            macroCodewords = sysEncoder.getMacroCodewords();
            if (sysEncoder.getLength() == 0)
            {
                return null;
            }

            int[] codewordSeq = new int[sysEncoder.getLength()];
            Array.Copy(sysEncoder.getValues(), codewordSeq, codewordSeq.Length);
            return codewordSeq;
        }

        /// <summary>
        /// Fill the data with pad codewords up to dataNum; the macro control block ends the data
        /// </summary>
        internal static int[] padData(int[] codewordSeq, int[] macroCodewords, int dataNum)
        {
            int[] result = new int[dataNum];
            for (int count = codewordSeq.Length; count < dataNum; count++)
            {
                result[count] = 900;
            }
            Array.Copy(codewordSeq, result, codewordSeq.Length);
            if (macroCodewords != null)
            {
                Array.Copy(macroCodewords, 0, result, dataNum - macroCodewords.Length, macroCodewords.Length);
            }
            return result;
        }

        /// <summary>
        /// Append the bar elements of a pattern of widths, bar first, to a row
        /// </summary>
        internal static void appendPattern(List<Barcodes.BarElement> row, int[] widths)
        {
            for (int i = 0; i < widths.Length; i++)
            {
                Barcodes.BarElement bar = new Barcodes.BarElement();
                bar.setType(i % 2 == 0 ? Barcodes.BarElement.TYPE_BAR : Barcodes.BarElement.TYPE_SPACE);
                bar.setModuleWidth(widths[i]);
                row.Add(bar);
            }
        }

        /// <summary>
        /// Append the bar elements of a codeword in the cluster (0, 3 or 6) to a row
        /// </summary>
        internal static void appendCodeword(List<Barcodes.BarElement> row, int cluster, int codeword)
        {
            long pattern = EncodeChar(cluster, codeword);
            int[] widths = new int[8];
            for (int i = 7; i >= 0; i--)
            {
                widths[i] = (int) (pattern % 10);
                pattern /= 10;
            }
            appendPattern(row, widths);
        }

        protected override bool validate(int aCharVal)
        {
            return isValidChar(this.dataMode, aCharVal);
        }

        public override int[] validate(int[] srcValSeq)
        {
            return srcValSeq;
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            return encodeMessage(userInput, this.dataMode, out this.macroCodewords);
        }

        /// <summary>
        /// Add the length descriptor, pads, error correction and row indicators: the codeword matrix, row by row.
        /// The symbol has columnCount data columns and at least rowCount rows, more when the data needs them.
        /// </summary>
        /// <returns>The codeword matrix, or null when the data does not fit or a setting is out of range</returns>
        public override int[] appendCheckSum(int[] codewordSeq)
        {
            if (codewordSeq == null || this.errorCorrectionLevel < 0 || this.errorCorrectionLevel > 8
                || this.columnCount < 1 || this.columnCount > 30)
            {
                return null;
            }

            int errNum = 2 << this.errorCorrectionLevel;
            int dataNum = codewordSeq.Length + (this.macroCodewords == null ? 0 : this.macroCodewords.Length) + 1;
            int rows = (dataNum + errNum + this.columnCount - 1) / this.columnCount;
            rows = Math.Max(rows, Math.Max(this.rowCount, 3));
            if (rows > 90 || rows * this.columnCount > 928)
            {
                return null;
            }

            codewordSeq = padData(codewordSeq, this.macroCodewords, rows * this.columnCount - errNum - 1);
            int[][] matrix = Barcode.Pdf417CodewordMatrix.generateCodewordMatrix(codewordSeq, rows, this.columnCount, this.errorCorrectionLevel);
            int[] result = new int[rows * (this.columnCount + 2)];
            for (int row = 0; row < rows; row++)
            {
                Array.Copy(matrix[row], 0, result, row * (this.columnCount + 2), this.columnCount + 2);
            }
            return result;
        }

        public override Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            return null;
        }

        /// <summary>
        /// Draw each row: start pattern, left row indicator, data, right row indicator and stop pattern
        /// (truncated: no right row indicator and a stop of one bar)
        /// </summary>
        public Barcodes.BarElement[][] translate2D(int[] codewordSeq)
        {
            if (codewordSeq == null)
            {
                return null;
            }

            int width = this.columnCount + 2;
            Barcodes.BarElement[][] rows = new Barcodes.BarElement[codewordSeq.Length / width][];
            for (int row = 0; row < rows.Length; row++)
            {
                List<Barcodes.BarElement> bars = new List<Barcodes.BarElement>();
                appendPattern(bars, START_PATTERN);
                for (int col = 0; col < (this.truncated ? width - 1 : width); col++)
                {
                    appendCodeword(bars, row % 3 * 3, codewordSeq[row * width + col]);
                }
                appendPattern(bars, this.truncated ? TRUNCATED_STOP_PATTERN : STOP_PATTERN);
                rows[row] = bars.ToArray();
            }
            return rows;
        }

        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            return null;
        }

        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            return null;
        }
    }
}
