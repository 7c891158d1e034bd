/*
 * Turns a message into Data Matrix codewords and then into a grid of modules. convertCodeword runs
 * HighLevelEncoder in the chosen data mode and records how the encoding ended. appendCheckSum uses
 * that record: it grows sizeMode when the data does not fit, repairs the C40, Text or EDIFACT
 * ending for the chosen capacity, pads, and adds error correction codewords. translate2D then
 * draws each data region's border and places the codeword bits with MatrixPlacer. Because the
 * fields endMode, unlatchPos, edifactCharCount, edifactUnlatchPos and sizeMode carry state between
 * these steps, the calls must run in that order on one instance.
 */
using System;

namespace DataMatrix2
{
    class DataMatrixEncoder : Barcodes4.BarcodeEncoder
    {
        /// <summary>
        /// Encodation modes, assigned to HighLevelEncoder.sysMode and compared with the mode it
        /// ended in.
        /// </summary>
        public const int MODE_AUTO = 0;
        public const int MODE_ASCII = 1;
        public const int MODE_C40 = 2;
        public const int MODE_TEXT = 3;
        public const int MODE_X12 = 4;
        public const int MODE_EDIFACT = 5;
        public const int MODE_BASE256 = 6;
        public const int MODE_CUSTOMER = 7;

        /// <summary>
        /// Format numbers index every per-symbol table below; 0 to 23 are square symbols and 24 to
        /// 29 are rectangular.
        /// </summary>
        public const int FORMAT_10X10 = 0;
        public const int FORMAT_12X12 = 1;
        public const int FORMAT_14X14 = 2;
        public const int FORMAT_16X16 = 3;
        public const int FORMAT_18X18 = 4;
        public const int FORMAT_20X20 = 5;
        public const int FORMAT_22X22 = 6;
        public const int FORMAT_24X24 = 7;
        public const int FORMAT_26X26 = 8;
        public const int FORMAT_32X32 = 9;
        public const int FORMAT_36X36 = 10;
        public const int FORMAT_40X40 = 11;
        public const int FORMAT_44X44 = 12;
        public const int FORMAT_48X48 = 13;
        public const int FORMAT_52X52 = 14;
        public const int FORMAT_64X64 = 15;
        public const int FORMAT_72X72 = 16;
        public const int FORMAT_80X80 = 17;
        public const int FORMAT_88X88 = 18;
        public const int FORMAT_96X96 = 19;
        public const int FORMAT_104X104 = 20;
        public const int FORMAT_120X120 = 21;
        public const int FORMAT_132X132 = 22;
        public const int FORMAT_144X144 = 23;
        public const int FORMAT_8X18 = 24;
        public const int FORMAT_8X32 = 25;
        public const int FORMAT_12X26 = 26;
        public const int FORMAT_12X36 = 27;
        public const int FORMAT_16X36 = 28;
        public const int FORMAT_16X48 = 29;

        /// <summary>
        /// SetModule compares against these values, and every element it sets is also given
        /// DARK_MODULE (1) as its module width.
        /// </summary>
        private static int DARK_MODULE = 1;	//pixel value
        private static int LIGHT_MODULE = 0;

        /// <summary>
        /// Equals 24, the first rectangular format; the automatic size search and the region layout
        /// in translate2D both split on this boundary.
        /// </summary>
        public static int NUM_OF_SQUR_SYMBOL = FORMAT_8X18;

        private static int DEFAULT_SYS_MODE = 6;	//sysMode

        //the size of 2-D data matrix which can be decided according to the user input
        public static int[][] SYMBOL_SIZE = new int[][] {
            new int[] { 10, 10}, new int[] { 12, 12}, new int[] { 14, 14}, new int[] { 16, 16},
            new int[] { 18, 18}, new int[] { 20, 20}, new int[] { 22, 22}, new int[] { 24, 24},
            new int[] { 26, 26}, new int[] { 32, 32}, new int[] { 36, 36}, new int[] { 40, 40},
            new int[] { 44, 44}, new int[] { 48, 48}, new int[] { 52, 52}, new int[] { 64, 64},
            new int[] { 72, 72}, new int[] { 80, 80}, new int[] { 88, 88}, new int[] { 96, 96},
            new int[] {104,104}, new int[] {120,120}, new int[] {132,132}, new int[] {144,144},
            new int[] {  8, 18}, new int[] {  8, 32}, new int[] { 12, 26}, new int[] { 12, 36},
            new int[] { 16, 36}, new int[] { 16, 48}};

        //the size of the mapping matrix (all data regions without finder & alignment pattern)
        private static int[][] MAPPING_MATRIX_SIZE = new int[][] {
            new int[] {  8,  8}, new int[] { 10, 10}, new int[] { 12, 12}, new int[] { 14, 14},
            new int[] { 16, 16}, new int[] { 18, 18}, new int[] { 20, 20}, new int[] { 22, 22},
            new int[] { 24, 24}, new int[] { 28, 28}, new int[] { 32, 32}, new int[] { 36, 36},
            new int[] { 40, 40}, new int[] { 44, 44}, new int[] { 48, 48}, new int[] { 56, 56},
            new int[] { 64, 64}, new int[] { 72, 72}, new int[] { 80, 80}, new int[] { 88, 88},
            new int[] { 96, 96}, new int[] {108,108}, new int[] {120,120}, new int[] {132,132},
            new int[] {  6, 16}, new int[] {  6, 28}, new int[] { 10, 24}, new int[] { 10, 32},
            new int[] { 14, 32}, new int[] { 14, 44}};

        //the size of the daten region of data matrix according to the sysymbol size
        public static int[][] DATA_REGION_SIZE = new int[][] {
            new int[] {  8,  8}, new int[] { 10, 10}, new int[] { 12, 12}, new int[] { 14, 14},
            new int[] { 16, 16}, new int[] { 18, 18}, new int[] { 20, 20}, new int[] { 22, 22},
            new int[] { 24, 24}, new int[] { 14, 14}, new int[] { 16, 16}, new int[] { 18, 18},
            new int[] { 20, 20}, new int[] { 22, 22}, new int[] { 24, 24}, new int[] { 14, 14},
            new int[] { 16, 16}, new int[] { 18, 18}, new int[] { 20, 20}, new int[] { 22, 22},
            new int[] { 24, 24}, new int[] { 18, 18}, new int[] { 20, 20}, new int[] { 22, 22},
            new int[] {  6, 16}, new int[] {  6, 14}, new int[] { 10, 24}, new int[] { 10, 16},
            new int[] { 14, 16}, new int[] { 14, 22}};

        /// <summary>
        /// numbers of data regions for the symbol
        /// the major array element is sysmode
        /// For square symbol, this is the total count of data regions.
        /// For rectangle symbol, this is the count of data regions placed side by side.
        /// </summary>
        public static int[] NUM_OF_DATA_REGION = {
            1, 1, 1, 1, 1, 1, 1, 1, 1,
            4, 4, 4, 4, 4, 4,
            16, 16, 16, 16, 16, 16,
            36, 36, 36,
            1, 2, 1, 2, 2, 2};

        //numbers of interleaved blocks for error correction
        private static int[] NUM_OF_BLOCKS = {
            1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
            2, 2, 4, 4, 4, 4, 6, 6, 8, 10,
            1, 1, 1, 1, 1, 1};

        //total codewords
        private static int[] NUM_OF_TOTAL_CODEWORDS = {
            8, 12, 18, 24, 32, 40, 50, 60,
            72, 98, 128, 162, 200, 242, 288, 392,
            512, 648, 800, 968, 1152, 1458, 1800, 2178,
            12, 21, 30, 40, 56, 77};

        //data codewords
        private static int[] NUM_OF_DATA_CODEWORDS = {
            3,  5,  8, 12, 18, 22, 30, 36,
            44, 62, 86, 114, 144, 174, 204, 280,
            368, 456, 576, 696, 816, 1050, 1304, 1558,
            5, 10, 16, 22, 32, 49};

        //error correction codewords
        private static int[] NUM_OF_ECC_CODEWORDS = {
            5,  7, 10, 12, 14, 18, 20, 24,
            28, 36, 42, 48, 56, 68, 84, 112,
            144, 192, 224, 272, 336, 408, 496, 620,
            7, 11, 14, 18, 24, 28};

        //proposed encodation mode. If dynamic is not required, use this to specify the mode
        public int dataMode;

        /// <summary>
        /// Format index into the size and codeword tables; appendCheckSum may raise it, and
        /// translate2D must see the same value so the grid matches the codeword count.
        /// </summary>
        public int sizeMode;

        // the ECI reference (value) for data user "wants" to encode.
        public int eci;

        /// <summary>
        /// Mode the high-level encoder ended in, saved by convertCodeword; it chooses which ending
        /// repair appendCheckSum applies.
        /// </summary>
        private int endMode;//end mode

        /// <summary>
        /// Index where a trailing C40 or Text unlatch was cut out by convertCodeword, or -1 when
        /// the unlatch was left in the sequence.
        /// </summary>
        private int unlatchPos;//position of semi-codeword meaning end_of_data;

        /// <summary>
        /// Characters in the final EDIFACT group, handed to CompleteEdifactEncoding; it is -1 until
        /// an encoding ends in EDIFACT.
        /// </summary>
        private int edifactCharCount = -1;//charCount of unlatched EDIFACT mode;

        /// <summary>
        /// Refreshed from the high-level encoder on each convertCodeword call; appendCheckSum drops
        /// the codeword at this index when it lands two from the end of a full symbol.
        /// </summary>
        private int edifactUnlatchPos = -1;//position of an EDIFACT unlatch alone in its codeword before more data;

        public DataMatrixEncoder()
        {
            encodingType = 102;
            defaultBarWidth = 3;
            defaultBarHeight = 3;
            // Checksum and quiet zone are forced, while bearer bars and human-readable text are
            // disabled.
            checksumMode = quietZoneMode = Barcodes4.BarcodeEncoder.ModeForced;
            bearerBarMode = hriMode = Barcodes4.BarcodeEncoder.ModeDisabled;
            defaultQuietZone = defaultBearerBar = 0;

            // Starts with the smallest square symbol; appendCheckSum enlarges it when the data
            // needs more room.
            dataMode = MODE_ASCII;
            sizeMode = FORMAT_10X10;
            eci = 3;
        }

        /// <summary>
        /// Every mode accepts 0 to 255 except two. X12 takes only digits, uppercase letters, CR,
        /// '*', '&gt;' and space, and EDIFACT takes 32 to 94. For example, 'a' (97) passes in ASCII
        /// but fails in both X12 and EDIFACT.
        /// </summary>
        protected override bool validate(int aCharVal)
        {
            switch (this.dataMode)
            {
                case MODE_ASCII:
                    return aCharVal >= 0 && aCharVal <= 0xFF;
                case MODE_C40:
                    return aCharVal >= 0 && aCharVal <= 0xFF;
                case MODE_TEXT:
                    return aCharVal >= 0 && aCharVal <= 0xFF;
                case MODE_X12:
                    if (aCharVal >= '0' && aCharVal <= '9')
                        return true;
                    if (aCharVal >= 'A' && aCharVal <= 'Z')
                        return true;
                    if (aCharVal == 13 || aCharVal == '*' || aCharVal == '>' || aCharVal == 32)
                        return true;
                    return false;
                case MODE_EDIFACT:
                    return aCharVal >= 32 && aCharVal <= 94;
                case MODE_BASE256:
                    return aCharVal >= 0 && aCharVal <= 0xFF;
            }

            return aCharVal >= 0 && aCharVal <= 0xFF;
        }

        /// <summary>
        /// Returns the array it was given and checks none of its values.
        /// </summary>
        public override int[] validate(int[] srcValSeq)
        {
            return srcValSeq;
        }

        /// <summary>
        /// Returns null when the encoder yields no codewords. Otherwise it copies only the first
        /// getLength() values into an exact-size array, so later length checks see the real
        /// codeword count.
        /// </summary>
        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            HighLevelEncoder sysEncoder = new HighLevelEncoder();
            sysEncoder.sysMode = dataMode;
            sysEncoder.processMessage(userInput);
            if (sysEncoder.getLength() == 0)
            {
                return null;
            }

            int[] values = sysEncoder.getValues();
            int[] codewordSeq = new int[sysEncoder.getLength()];
            Array.Copy(values, 0, codewordSeq, 0, codewordSeq.Length);

            endMode = sysEncoder.getEndMode();
            edifactUnlatchPos = sysEncoder.getEdifactUnlatchPos();
            // A C40 or Text unlatch is removed only when it is the last codeword. For example,
            // with 10 codewords and the unlatch at 9, 10 - 9 = 1 < 2, so it is cut, leaving 9
            // codewords and unlatchPos 9. appendCheckSum puts it back only if the chosen symbol
            // has room for it.
            switch (endMode)
            {
                case MODE_EDIFACT:
                    this.edifactCharCount = sysEncoder.getEDIFACT_charInLastTriplet();
                    break;
                case MODE_C40:
                    this.unlatchPos = C40Encoder.FindTrailingC40Unlatch(codewordSeq);
                    if (codewordSeq.Length - this.unlatchPos < 2)
                        codewordSeq = this.RemoveUnlatch(codewordSeq, this.unlatchPos);
                    else
                        this.unlatchPos = -1;       // Clear this flag.
                    break;
                case MODE_TEXT:
                    this.unlatchPos = TextEncoder.FindTrailingTextUnlatch(codewordSeq);
                    if (codewordSeq.Length - this.unlatchPos < 2)
                        codewordSeq = this.RemoveUnlatch(codewordSeq, this.unlatchPos);
                    else
                        this.unlatchPos = -1;       // Clear this flag.
                    break;
            }

            return codewordSeq;
        }

        #region Special processing when data length in codeword is 2 less than target symbol size
        /// <summary>
        /// Returns a copy that is one shorter, with the element at pos removed and the tail shifted
        /// left. For example, [a, b, U, c] with pos 2 becomes [a, b, c]. lenOfOtherPart counts the
        /// removed element, which is why the tail copy needs more than one element. pos must lie
        /// inside the array.
        /// </summary>
        private int[] RemoveUnlatch(int[] originCodewordSeq, int pos)
        {
            int[] newCodewordSeq = new int[originCodewordSeq.Length - 1];
            Array.Copy(originCodewordSeq, newCodewordSeq, pos);
            int lenOfOtherPart = originCodewordSeq.Length - pos;
            if (lenOfOtherPart > 1)
                Array.Copy(originCodewordSeq, pos + 1, newCodewordSeq, pos, lenOfOtherPart - 1);
            return newCodewordSeq;
        }

        /// <summary>
        /// Returns the input unchanged when it already fills symbolDataSize exactly. Otherwise it
        /// inserts the 0xFE unlatch at pos and shifts the rest right. For example, 9 codewords with
        /// pos 9 and capacity 12 become 10 codewords ending in 0xFE.
        /// </summary>
        private int[] InsertUnlatch(int[] originCodewordSeq, int pos, int symbolDataSize)
        {
            int lenDelta = symbolDataSize - originCodewordSeq.Length;
            if (lenDelta == 0)
                return originCodewordSeq;

            int[] newCodewordSeq = new int[originCodewordSeq.Length + 1];
            Array.Copy(originCodewordSeq, newCodewordSeq, pos);
            newCodewordSeq[pos] = 0xFE;         //unlatch
            int lenOfOtherPart = originCodewordSeq.Length - pos;
            if (lenOfOtherPart > 0)
                Array.Copy(originCodewordSeq, pos, newCodewordSeq, pos + 1, lenOfOtherPart);

            return newCodewordSeq;
        }
        #endregion

        /// <summary>
        /// A null sequence passes through as null. A requested format that is large enough is kept,
        /// including a rectangular one, even if a smaller one would do.
        /// </summary>
        public sealed override int[] appendCheckSum(int[] codewordSeq)
        {
            if (codewordSeq == null)
                return null;

            // Only square formats are searched, smallest first. For example, 20 codewords with
            // sizeMode 0 (capacity 3) pass 3, 5, 8, 12 and 18, and stop at index 5 (20x20, 22 data
            // codewords).
            if (NUM_OF_DATA_CODEWORDS[sizeMode] < codewordSeq.Length)
            {
                int i = 0;
                for (i = 0; i < NUM_OF_SQUR_SYMBOL; i++)		//auto-adjust the symbol size
                {
                    if (codewordSeq.Length <= NUM_OF_DATA_CODEWORDS[i])
                    {
                        sizeMode = i;
                        break;
                    }
                }
                // i reaches 24 only when no square format holds the data, which means more than
                // 1558 codewords; the result is then null.
                if (i >= NUM_OF_SQUR_SYMBOL)
                {
                    return null;			//Error: overrange!!
                }
            }

            //if the data length in codeword is 2 less than the target symbol size, special processing is required
            switch (endMode)
            {
                case MODE_EDIFACT:
                    // Rewrites the EDIFACT ending for the capacity just chosen, using the group
                    // character count that convertCodeword saved.
                    codewordSeq = EdifactEncoder.CompleteEdifactEncoding(codewordSeq, this.edifactCharCount, NUM_OF_DATA_CODEWORDS[sizeMode]);
                    break;

                case MODE_C40:
                case MODE_TEXT:
                    // -1 means convertCodeword left the unlatch in place, so there is nothing to
                    // restore.
                    if (unlatchPos != -1)
                    {
                        codewordSeq = InsertUnlatch(codewordSeq, this.unlatchPos, NUM_OF_DATA_CODEWORDS[sizeMode]);
                    }
                    break;
            }

            //readers return to ASCII by themselves when two codewords or fewer are left, so an unlatch there would be read as data
            if (codewordSeq.Length == NUM_OF_DATA_CODEWORDS[sizeMode] && edifactUnlatchPos == codewordSeq.Length - 2)
            {
                // For example, with capacity 12, length 12 and edifactUnlatchPos 10, that codeword
                // is dropped; the 11 left are padded back to 12 below.
                codewordSeq = RemoveUnlatch(codewordSeq, edifactUnlatchPos);
            }

            // Pads up to the data capacity, then appends the error correction codewords split over
            // NUM_OF_BLOCKS blocks. Data plus ECC counts equal NUM_OF_TOTAL_CODEWORDS for every
            // format, for example 3 + 5 = 8 for 10x10.
            CodewordTools errCorrector = new CodewordTools();
            codewordSeq = errCorrector.addPadCharacter(codewordSeq, NUM_OF_DATA_CODEWORDS[sizeMode]);
            codewordSeq = errCorrector.addErrorCodewords(codewordSeq, NUM_OF_ECC_CODEWORDS[sizeMode], NUM_OF_BLOCKS[sizeMode]);

            return codewordSeq;
        }

        /// <summary>
        /// The one-dimensional hooks return null; the module grid for this symbology comes only
        /// from translate2D.
        /// </summary>
        public override Barcodes.BarElement[] translate(int[] msgValSeq)
        {
            return null;
        }

        /// <summary>
        /// The outer array index runs over SYMBOL_SIZE[0] and the inner over SYMBOL_SIZE[1].
        /// codewords must come from appendCheckSum with the same sizeMode.
        /// </summary>
        public Barcodes.BarElement[][] translate2D(int[] codewords)
        {
            int numOfCol = SYMBOL_SIZE[sizeMode][0];
            int numOfRow = SYMBOL_SIZE[sizeMode][1];

            Barcodes.BarElement[][] barValArr = new Barcodes.BarElement[numOfCol][];
            for (int i = 0; i < barValArr.Length; i++)
            {
                barValArr[i] = new Barcodes.BarElement[numOfRow];
                for (int j = 0; j < barValArr[i].Length; j++)
                {
                    barValArr[i][j] = new Barcodes.BarElement();      // light spot is default.
                }
            }

            // Generate the finder & alignment pattern.
            int rowCntInMatrixOfRegions = 1;
            int colCntInMatrixOfRegions = 1;
            // Square symbols hold a square grid of regions, so 16 regions become 4 by 4.
            // Rectangular symbols repeat their regions along the second array index only: for 8x32
            // that is two blocks, at offsets 0 and 16.
            if (sizeMode < NUM_OF_SQUR_SYMBOL)
            {
                rowCntInMatrixOfRegions = (int)(Math.Sqrt(NUM_OF_DATA_REGION[sizeMode]));
                colCntInMatrixOfRegions = rowCntInMatrixOfRegions;
            }
            else
            {
                colCntInMatrixOfRegions = NUM_OF_DATA_REGION[sizeMode];
            }
            for (int i = 0; i < rowCntInMatrixOfRegions; i++)
            {
                for (int j = 0; j < colCntInMatrixOfRegions; j++)
                {
                    DrawFinderPattern(barValArr, i, j);
                }
            }

            PlaceCodewords(barValArr, codewords);

            return barValArr;
        }

        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            return null;
        }

        /// <summary>
        /// Generate the finder & alignment pattern from a region to specified x&y offset
        /// </summary>
        /// <param name="bitVals"></param>
        /// <param name="deltaRow">      0, 1, 2, 3 ... </param>
        /// <param name="deltaCol"></param>
        private void DrawFinderPattern(Barcodes.BarElement[][] bitVals, int deltaRow, int deltaCol)
        {
            // Each region takes region size + 2 modules per axis, including its border. For
            // example, in 32x32 (region 14), blocks start at 0 and 16 and their far edges sit at
            // 15 and 31. The offsets are always even, so the odd/even tests below give the same
            // pattern in every block. Both loops stop short of the far corner, so the element at
            // the far corner of each block keeps the state it was constructed with.
            int botLineXOffset = deltaRow * (DATA_REGION_SIZE[sizeMode][0] + 2);
            int botLineYOffset = deltaCol * (DATA_REGION_SIZE[sizeMode][1] + 2);

            //xOfUpRightCornel-xOfBotLeftCornel == 1, yOfUpRightCornel-yOfBotLeftCornel == 1
            int xOfUpRightCornel = botLineXOffset + DATA_REGION_SIZE[sizeMode][0] + 2 - 1;
            int yOfUpRightCornel = botLineYOffset + DATA_REGION_SIZE[sizeMode][1] + 2 - 1;

            // draw bottom line
            for (int x = botLineXOffset; x < xOfUpRightCornel; x++)
            {
                SetModule(bitVals[x][botLineYOffset], DARK_MODULE);

                int barVal = (x % 2 != 0) ? DARK_MODULE : LIGHT_MODULE;
                SetModule(bitVals[x][yOfUpRightCornel], barVal);
            }

            // draw left line
            for (int y = botLineYOffset; y < yOfUpRightCornel; y++)
            {
                int barVal = (y % 2 == 0) ? DARK_MODULE : LIGHT_MODULE;
                SetModule(bitVals[botLineXOffset][y], barVal);

                SetModule(bitVals[xOfUpRightCornel][y], DARK_MODULE);
            }
        }

        /// <summary>
        /// Put the bits of the codewords into the data regions according to the placement matrix.
        /// </summary>
        /// <param name="barMatrix"></param>
        /// <param name="codewords"></param>
        private int PlaceCodewords(Barcodes.BarElement[][] barMatrix, int[] codewords)
        {
            // The placement matrix covers the data area without borders, and its capacity is
            // area/8 codewords, for example 8*8/8 = 8 for 10x10. Each entry is decoded below: a
            // value of 10 or more is codeword number*10 + bit number, and a value below 10 is a
            // fixed module.
            MatrixPlacer barValMapCreator = new MatrixPlacer();
            int[][] barIndexMatrix = barValMapCreator.GetBytePosMatrix(
                MAPPING_MATRIX_SIZE[sizeMode][0], MAPPING_MATRIX_SIZE[sizeMode][1], MAPPING_MATRIX_SIZE[sizeMode][0] * MAPPING_MATRIX_SIZE[sizeMode][1] / 8);

            int deltaCol = 0;
            int deltaRow = 0;
            // A column is skipped when it is the first or last in its block of region size + 2.
            // deltaCol counts the skipped columns so that curCol - deltaCol indexes the placement
            // matrix. For example, with region 14, columns 0, 15 and 16 are skipped before column
            // 17, which maps to 14.
            for (int curCol = 0; curCol < SYMBOL_SIZE[sizeMode][0]; curCol++)
            {
                // Skip all pixels of finder & alignment pattern
                if (curCol % (DATA_REGION_SIZE[sizeMode][0] + 2) == 0
                    || curCol % (DATA_REGION_SIZE[sizeMode][0] + 2) == (DATA_REGION_SIZE[sizeMode][0] + 2 - 1))
                {
                    deltaCol++;
                    continue;
                }

                // Row skips repeat identically in every column, so the count starts again for each
                // column.
                deltaRow = 0;
                for (int curRow = 0; curRow < SYMBOL_SIZE[sizeMode][1]; curRow++)
                {
                    // Skip all pixels of finder & alignment pattern
                    if (curRow % (DATA_REGION_SIZE[sizeMode][1] + 2) == 0
                        || curRow % (DATA_REGION_SIZE[sizeMode][1] + 2) == (DATA_REGION_SIZE[sizeMode][1] + 2 - 1))
                    {
                        deltaRow++;
                        continue;
                    }

                    int bitIndex = barIndexMatrix[curCol - deltaCol][curRow - deltaRow];
                    // For example, an entry of 53 gives codeIndex 4 and shift 8 - 3 = 5, so bit 5
                    // of codewords[4] is used. An entry below 10 gives codeIndex -1, which is
                    // light for 0 and dark otherwise.
                    int codeIndex = bitIndex / 10 - 1;

                    int barVal;
                    if (codeIndex >= 0)
                    {
                        int barShift = 8 - bitIndex % 10;
                        barVal = ((((codewords[codeIndex] >> barShift) & 0x01) != 0) ? DARK_MODULE : LIGHT_MODULE);
                    }
                    else
                    {
                        barVal = (bitIndex != 0) ? DARK_MODULE : LIGHT_MODULE;
                    }

                    SetModule(barMatrix[curCol][curRow], barVal);
                }
            }

            // The result is always 0, and translate2D discards it.
            return 0;
        }

        /// <summary>
        /// A dark value becomes a bar and any other value a space; the interval flag is cleared on
        /// every element.
        /// </summary>
        private void SetModule(Barcodes.BarElement bitVal, int barValue)
        {
            if (barValue == DARK_MODULE)
                bitVal.setType(Barcodes.BarElement.TYPE_BAR);
            else
                bitVal.setType(Barcodes.BarElement.TYPE_SPACE);

            bitVal.setModuleWidth(DARK_MODULE);
            bitVal.setInterval(false);
        }

        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            return null;
        }
    }
}
