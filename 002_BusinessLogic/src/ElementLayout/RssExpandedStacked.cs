/*
 * Lays out an encoded message as a stack of symbol rows, each holding segmentsPerRow symbol
 * characters, with three separator rows between consecutive symbol rows. translate returns null,
 * and encodeCodewordsToBarMatrix calls translate2D. translate2D fills an integer grid of bar,
 * space or empty cells, then converts each grid row into one-module bar elements with AddModules.
 * Symbol rows take consecutive slices of the widths from
 * ExpandedSymbolEncoder.getSymbolElementWidths and also write complements into the separator rows
 * beside them; a later pass finishes the separator rows. setSegmentWidth accepts only even values
 * from 2 to 20.
 */
using Text;
using Barcodes4;
using Barcodes3;
using Barcodes;

namespace ElementLayout
{
    internal class RssExpandedStacked : Barcodes4.BarcodeEncoder
    {
        /// <summary>
        /// Symbol characters per row; 2 by default, and setSegmentWidth keeps it even.
        /// </summary>
        private int segmentsPerRow;
        private static int DataCharacterModules = 17;
        private static int FinderPatternModules = 15;
        /// <summary>
        /// Modules added to the row width for every two segments.
        /// </summary>
        private static int PairModules = 49;
        private static int GuardBarWidth = 1;
        private static int GuardSpaceWidth = 1;
        private static int[] LeftGuard = { GuardSpaceWidth, GuardBarWidth };
        private static int[] RightGuard = { GuardSpaceWidth, GuardBarWidth };

        /// <summary>
        /// Cell values in the module grid. Empty cells are drawn as spaces by AddModules, because
        /// only ModuleBar becomes a bar.
        /// </summary>
        private static int ModuleBar = 1;
        private static int ModuleSpace = 0;
        private static int ModuleEmpty = 2;

        public RssExpandedStacked()
            : base()
        {
            encodingType = 53;
            typeTwoWidth = false;
            checksumMode = ModeDisabled;
            quietZoneMode = ModeEnabled;
            bearerBarMode = ModeDisabled;
            hriMode = ModeEnabled;
            defaultQuietZone = 0;
            defaultBearerBar = 0;

            segmentsPerRow = 2;
        }

        protected override bool validate(int aCharVal)
        {
            return (aCharVal >= 0) && (aCharVal <= 127);
        }
        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            return srcValSeq;
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            return ExpandedSymbolEncoder.encodeMessage(userInput.getValidMsgValSeq(true));
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            return codewordSeq;
        }

        public override BarElement[] translate(int[] codewordSeq)
        {
            return null;
        }

        public BarElement[][] translate2D(int[] codewordSeq)
        {
            if (codewordSeq == null || codewordSeq.Length == 0)
            {
                return null;
            }

            // Counts codewords plus one as segments and rounds up. Example: 4 codewords with 2 per
            // row give 5 segments, which is 2 full rows plus a partial one, so rowCount is 3.
            int rowCount = (codewordSeq.Length + 1) / segmentsPerRow;
            bool hasPartialRow = ((codewordSeq.Length + 1) % segmentsPerRow != 0);
            if (hasPartialRow) rowCount++;

            // Symbol rows sit at indexes 0, 4, 8, ... with three separator rows between each pair,
            // so 3 symbol rows need 3 * 4 - 3 = 9 matrix rows.
            int matrixRows = rowCount * 4 - 3;
            // With 2 segments per row: 2 / 2 * 49 + 4 = 53 modules.
            int rowWidth = segmentsPerRow / 2 * PairModules + 4;

            // With 2 segments: 16 + 5 + 4 = 25 elements, of which rowElements - 4 = 21 come from
            // elementWidths for each row.
            int rowElements = GetRowElementCount(segmentsPerRow);

            BarElement[][] bars = new BarElement[matrixRows][];
            int[][] modules = new int[matrixRows][];
            int x, y, z;

            for (x = 0; x < bars.Length; x++)
            {
                bars[x] = new BarElement[rowWidth];

                for (y = 0; y < bars[x].Length; y++)
                {
                    bars[x][y] = new BarElement();
                }
                modules[x] = new int[rowWidth];
                for (z = 0; z < rowWidth; z++)
                {
                    // Every cell starts as ModuleEmpty; the separator pass at the end tests for
                    // this value in the next symbol row.
                    modules[x][z] = ModuleEmpty;
                }
            }

            int[] elementWidths = ExpandedSymbolEncoder.getSymbolElementWidths(codewordSeq);

            for (int row = 0; row < rowCount; row++)
            {
                // A row is written right to left only when segmentsPerRow is a multiple of 4 and
                // the row index is odd.
                bool reversed = false;
                if (segmentsPerRow % 4 == 0)
                {
                    reversed = (row % 2 != 0);
                }
                bool shifted = false;
                // A reversed final row that is also partial is written left to right instead,
                // starting one module further right.
                if (reversed && row == rowCount - 1)
                {
                    if (hasPartialRow)
                    {
                        reversed = false;
                        shifted = true;
                    }
                }

                // The guard starts space then bar on even rows, and bar then space on odd rows.
                modules[row * 4][0] = (row % 2 == 0) ? ModuleSpace : ModuleBar;
                modules[row * 4][1] = (row % 2 == 0) ? ModuleBar : ModuleSpace;
                int col = 2;

                // A shifted row replaces the guard with space, space, bar and starts the data one
                // column later.
                if (shifted)
                {
                    modules[row * 4][0] = ModuleSpace;
                    modules[row * 4][1] = ModuleSpace;
                    modules[row * 4][2] = ModuleBar;
                    col++;
                }
                for (int elemIdx = 0; elemIdx < rowElements - 4; elemIdx++)
                {
                    // Row r takes elements from r * (rowElements - 4) onward. Indexes past the end
                    // are skipped, which leaves a short last row.
                    if (row * (rowElements - 4) + elemIdx < elementWidths.Length)
                    {
                        for (int element = row * (rowElements - 4) + elemIdx, unit = 0; unit < elementWidths[element]; unit++)
                        {
                            int pos;
                            if (reversed)
                            {
                                // In reversed rows col still counts up, but the position is
                                // mirrored from the right edge.
                                pos = rowWidth - 1 - (col++);
                            }
                            else
                            {
                                pos = col;
                                col = pos + 1;
                            }
                            int column = pos;
                            // Even element indexes become spaces and odd ones bars.
                            modules[row * 4][column] = element % 2;

                            if (row != rowCount - 1)
                            {
                                // The separator rows directly below and above hold the complement
                                // of this module. The first symbol row has none above it and the
                                // last has none below.
                                modules[row * 4 + 1][column] = (modules[row * 4][column] == ModuleSpace ? ModuleBar : ModuleSpace);
                            }

                            if (row != 0)
                            {
                                modules[row * 4 - 1][column] = (modules[row * 4][column] == ModuleSpace ? ModuleBar : ModuleSpace);
                            }

                            // At these element positions within each 42-element cycle, the
                            // separator module is instead the complement of its neighbour in the
                            // separator row, the cell written just before it in the writing
                            // direction.
                            if (element % 42 == 8
                                || element % 42 == 10
                                || element % 42 == 32)
                            {
                                int neighbour = reversed ? column + 1 : column - 1;

                                if (row != rowCount - 1)
                                {
                                    modules[row * 4 + 1][column] = (modules[row * 4 + 1][neighbour] == ModuleSpace ? ModuleBar : ModuleSpace);
                                }
                                if (row != 0)
                                {
                                    modules[row * 4 - 1][column] = (modules[row * 4 - 1][neighbour] == ModuleSpace ? ModuleBar : ModuleSpace);
                                }
                            }
                        }
                    }
                }
                // Writes two closing modules at col and col + 1, chosen from the module at col - 1
                // and the row's parity. In a forward row, col - 1 is the last data module.
                if (row % 2 == 0)
                {
                    if (modules[row * 4][col - 1] == ModuleBar)
                    {
                        modules[row * 4][col++] = ModuleSpace;
                        modules[row * 4][col] = ModuleBar;
                    }
                    else
                    {
                        modules[row * 4][col++] = ModuleBar;
                        modules[row * 4][col] = ModuleSpace;
                    }
                }
                else
                {
                    if (modules[row * 4][col - 1] == ModuleSpace)
                    {
                        modules[row * 4][col++] = ModuleBar;
                        modules[row * 4][col] = ModuleSpace;
                    }
                    else
                    {
                        modules[row * 4][col++] = ModuleSpace;
                        modules[row * 4][col] = ModuleBar;
                    }
                }
                // On the last row every cell after the closing modules is reset to empty, so a
                // short row ends in blank cells.
                if (row == rowCount - 1)
                {
                    for (int rest = col + 1; rest < rowWidth; rest++)
                    {
                        modules[row * 4][rest] = ModuleEmpty;
                    }
                }
                AddModules(bars[row * 4], 0, modules[row * 4], false);
            }
            // Finishes the three rows between each pair of symbol rows.
            for (int sep = 0; sep < rowCount - 1; sep++)
            {
                for (int sepCol = 0; sepCol < rowWidth; sepCol++)
                {
                    // The four outermost columns on each side are spaces in all three separator
                    // rows.
                    if (sepCol < 4 || sepCol >= rowWidth - 4)
                    {
                        modules[sep * 4 + 1][sepCol] = ModuleSpace;
                        modules[sep * 4 + 2][sepCol] = ModuleSpace;
                        modules[sep * 4 + 3][sepCol] = ModuleSpace;
                    }
                    else
                    {
                        // The middle separator row alternates: space on even columns, bar on odd
                        // columns.
                        modules[sep * 4 + 2][sepCol] = sepCol % 2 == 0 ? ModuleSpace : ModuleBar;

                        // Where the next symbol row is empty, the four cells before this column in
                        // the lower separator row become spaces. sepCol is at least 4 here, so the
                        // indexes stay in range.
                        if (modules[sep * 4 + 4][sepCol] == ModuleEmpty)
                        {
                            for (int back = 0; back < 4; back++)
                            {
                                modules[sep * 4 + 3][sepCol - back - 1] = ModuleSpace;
                            }
                        }
                    }
                }
                // Separator rows are converted with setModuleHeight(1); symbol rows are not.
                AddModules(bars[sep * 4 + 1], 0, modules[sep * 4 + 1], true);
                AddModules(bars[sep * 4 + 2], 0, modules[sep * 4 + 2], true);
                AddModules(bars[sep * 4 + 3], 0, modules[sep * 4 + 3], true);
            }
            return bars;
        }
        public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            return translate2D(codewordSeq);
        }
        private int GetRowElementCount(int segments)
        {
            // 8 elements per segment, 5 per finder (one finder for every two segments), plus 4 for
            // the two guards.
            int finderCount = segments / 2;
            return segments * 8 + finderCount * 5 + 2 + 2;
        }

        private int AddModules(BarElement[] rowBars, int barCount, int[] rowModules, bool isHeightChange)
        {
            int ofs = barCount;
            for (int x = 0; x < rowModules.Length; x++)
            {
                if (rowModules[x] == ModuleBar)
                    rowBars[ofs].setType(BarElement.TYPE_BAR);
                else
                    rowBars[ofs].setType(BarElement.TYPE_SPACE);
                rowBars[ofs].setModuleWidth(1);
                if (isHeightChange)
                    rowBars[ofs].setModuleHeight(1);
                rowBars[ofs].setInterval(false);
                ofs++;
            }
            return ofs;
        }
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            Barcode2.TextSymbol[] hri = new Barcode2.TextSymbol[1];
            hri[0] = new Barcode2.TextSymbol();
            if (hasChecksum && showChecksumChar)
            {
                msgSeqVal = appendCheckSum(msgSeqVal);
            }
            hri[0].textStr = TextConverter.convertToString(msgSeqVal);
            hri[0].distanceY = textMarginInPixel;
            return hri;
        }
        public int getSegmentWidth()
        {
            return segmentsPerRow;
        }

        public void setSegmentWidth(int segmentWidth)
        {
            // Odd values and values outside 2..20 are ignored, and the previous setting is kept.
            if (segmentWidth < 2 || segmentWidth > 20) return;
            if (segmentWidth % 2 != 0) return;
            segmentsPerRow = segmentWidth;
        }
    }
}
