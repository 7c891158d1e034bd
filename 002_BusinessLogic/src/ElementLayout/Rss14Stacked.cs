/*
 * Lays out the same 14-digit message as Rss14Basic, inheriting its validation and text handling,
 * as a three-row matrix of one-module cells; the text line is turned off. translate returns null,
 * so bars come only from encodeCodewordsToBarMatrix, which calls translate2D. translate2D gets
 * element widths from ElementWidthCalculator, has ModuleMatrixWriter.transformElementToModule fill
 * three rows of 50 module values, and converts each row with AddModules.
 */
using Barcodes;

namespace ElementLayout
{
    internal class Rss14Stacked : Rss14Basic
    {
        private static int RowCount = 3;
        #region Overriden methods
        public Rss14Stacked()
            : base()
        {
            encodingType = 49;
            typeTwoWidth = false;
            checksumMode = ModeDisabled;
            quietZoneMode = ModeEnabled;
            bearerBarMode = ModeDisabled;
            hriMode = ModeDisabled;
            defaultQuietZone = 0;
            defaultBearerBar = 0;
        }
        public override BarElement[] translate(int[] codewordSeq)
        {
            // No single row is produced for this layout; encodeCodewordsToBarMatrix goes to
            // translate2D instead.
            return null;
        }
        public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            return translate2D(codewordSeq);
        }
        public BarElement[][] translate2D(int[] codewordSeq)
        {
            Barcodes.BarElement[][] barCharacters = new BarElement[RowCount][];
            int[][] modules = new int[RowCount][];
            int idx, ofs;
            for (idx = 0; idx < RowCount; idx++)
            {
                // 50 cells per row, the same width as each modules row, so every module value maps
                // to one element.
                barCharacters[idx] = new BarElement[50];
                for (ofs = 0; ofs < barCharacters[idx].Length; ofs++)
                {
                    barCharacters[idx][ofs] = new BarElement();
                }
                modules[idx] = new int[50];
            }
            int[] elementWidths = ElementWidthCalculator.getSymbolElementWidths(codewordSeq);
            // modules is read back row by row afterwards, so the writer's output arrives through
            // this array.
            ModuleMatrixWriter.transformElementToModule(modules, elementWidths);
            AddModules(barCharacters[0], 0, modules[0], false);
            // Only the middle row gets setModuleHeight(1); the outer rows keep the default height.
            AddModules(barCharacters[1], 0, modules[1], true);
            AddModules(barCharacters[2], 0, modules[2], false);

            return barCharacters;
        }
        /// <summary>
        /// A value of 1 becomes a bar and any other value a space, and every element is one module
        /// wide. Returns the offset after the last element.
        /// </summary>
        private int AddModules(BarElement[] barCharacters, int barCount, int[] rowModules, bool isHeightChange)
        {
            int ofs = barCount;
            for (int idx = 0; idx < rowModules.Length; idx++)
            {
                if (rowModules[idx] == 1)
                    barCharacters[ofs].setType(BarElement.TYPE_BAR);
                else
                    barCharacters[ofs].setType(BarElement.TYPE_SPACE);
                barCharacters[ofs].setModuleWidth(1);
                if (isHeightChange)
                    barCharacters[ofs].setModuleHeight(1);
                barCharacters[ofs].setInterval(false);
                ofs++;
            }
            return ofs;
        }

        #endregion
    }
}
