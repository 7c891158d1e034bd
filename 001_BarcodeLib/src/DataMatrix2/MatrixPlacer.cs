/*
 * Works out where each bit of each codeword sits in the data region, as a matrix of 10 × codeword
 * + bit (codeword from 1, bit 1–8) with 0 where nothing is placed. GetBytePosMatrix walks the
 * region in diagonal sweeps and places each codeword as an eight-module shape around a reference
 * corner. Four corner shapes handle codewords that wrap at corners in particular region sizes.
 * PlaceModule wraps positions that fall off the top or left edge. The fields are set by
 * GetBytePosMatrix and read by the helpers, so the helpers work only after it has set them.
 */
namespace DataMatrix2
{
    internal class MatrixPlacer
    {
        private int[][] positions;

        private int rowCount;

        private int columnCount;

        private int codewordCount;

        /// <summary>
        /// Example: codeword 3, bit 5 stores 35. A negative row wraps to the bottom and shifts the
        /// column by 4 − (rowCount + 4) % 8, which is −2 with 10 rows. A negative column wraps to
        /// the right edge with the matching row shift.
        /// </summary>
        private void PlaceModule(int row, int column, int codeword, int bit)
        {
            if (row < 0)
            {
                row += rowCount;
                column += 4 - (rowCount + 4) % 8;
            }
            if (column < 0)
            {
                column += columnCount;
                row += 4 - (columnCount + 4) % 8;
            }
            positions[row][column] = 10 * codeword + bit;
        }

        /// <summary>
        /// The shape's bottom-right module is (row, column): bits 1–2 are two rows up, bits 3–5 one
        /// row up, and bits 6–8 on the row itself.
        /// </summary>
        private void PlaceUtah(int row, int column, int codeword)
        {
            PlaceModule(row - 2, column - 2, codeword, 1);
            PlaceModule(row - 2, column - 1, codeword, 2);
            PlaceModule(row - 1, column - 2, codeword, 3);
            PlaceModule(row - 1, column - 1, codeword, 4);
            PlaceModule(row - 1, column, codeword, 5);
            PlaceModule(row, column - 2, codeword, 6);
            PlaceModule(row, column - 1, codeword, 7);
            PlaceModule(row, column, codeword, 8);
        }

        /// <summary>
        /// Used when the sweep reaches row nRow at column 0; bits 1–3 go along the bottom-left and
        /// bits 4–8 along the top-right.
        /// </summary>
        private void PlaceCorner1(int codeword)
        {
            PlaceModule(rowCount - 1, 0, codeword, 1);
            PlaceModule(rowCount - 1, 1, codeword, 2);
            PlaceModule(rowCount - 1, 2, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 1, codeword, 6);
            PlaceModule(2, columnCount - 1, codeword, 7);
            PlaceModule(3, columnCount - 1, codeword, 8);
        }

        private void PlaceCorner2(int codeword)
        {
            PlaceModule(rowCount - 3, 0, codeword, 1);
            PlaceModule(rowCount - 2, 0, codeword, 2);
            PlaceModule(rowCount - 1, 0, codeword, 3);
            PlaceModule(0, columnCount - 4, codeword, 4);
            PlaceModule(0, columnCount - 3, codeword, 5);
            PlaceModule(0, columnCount - 2, codeword, 6);
            PlaceModule(0, columnCount - 1, codeword, 7);
            PlaceModule(1, columnCount - 1, codeword, 8);
        }

        private void PlaceCorner3(int codeword)
        {
            PlaceModule(rowCount - 3, 0, codeword, 1);
            PlaceModule(rowCount - 2, 0, codeword, 2);
            PlaceModule(rowCount - 1, 0, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 1, codeword, 6);
            PlaceModule(2, columnCount - 1, codeword, 7);
            PlaceModule(3, columnCount - 1, codeword, 8);
        }

        private void PlaceCorner4(int codeword)
        {
            PlaceModule(rowCount - 1, 0, codeword, 1);
            PlaceModule(rowCount - 1, columnCount - 1, codeword, 2);
            PlaceModule(0, columnCount - 3, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 3, codeword, 6);
            PlaceModule(1, columnCount - 2, codeword, 7);
            PlaceModule(1, columnCount - 1, codeword, 8);
        }

        /// <summary>
        /// nSize is the number of codewords to place, and nRow and nCol give the data region size.
        /// The sweep starts at row 4, column 0.
        /// </summary>
        public int[][] GetBytePosMatrix(int nRow, int nCol, int nSize)
        {
            positions = new int[nRow][];
            for (int rowIndex = 0; rowIndex < nRow; rowIndex++)
            {
                positions[rowIndex] = new int[nCol];
            }
            rowCount = nRow;
            columnCount = nCol;
            codewordCount = nSize;
            int row = 4;
            int column = 0;
            int codeword = 1;
            for (int r = 0; r < nRow; r++)
            {
                for (int c = 0; c < nCol; c++)
                {
                    positions[r][c] = 0;
                }
            }
            do
            {
                // Corner shapes apply at fixed sweep positions: the first at (nRow, 0). The second
                // is at (nRow − 2, 0) when nCol is not a multiple of 4, and the third there when
                // nCol % 8 is 4. The fourth is at (nRow + 4, 2) when nCol is a multiple of 8.
                if (row == nRow && column == 0)
                {
                    PlaceCorner1(codeword++);
                }
                else if (row == nRow - 2 && column == 0 && nCol % 4 != 0)
                {
                    PlaceCorner2(codeword++);
                }
                else if (row == nRow - 2 && column == 0 && nCol % 8 == 4)
                {
                    PlaceCorner3(codeword++);
                }
                else if (row == nRow + 4 && column == 2 && nCol % 8 == 0)
                {
                    PlaceCorner4(codeword++);
                }
                if (codeword > codewordCount)
                {
                    break;
                }
                do
                {
                    // A shape is placed only at a free position inside the region, so a module
                    // already taken by a corner shape is skipped without using up a codeword.
                    if (row < nRow && column >= 0 && row >= 0 && column < nCol && positions[row][column] == 0)
                    {
                        PlaceUtah(row, column, codeword++);
                    }
                    row -= 2;
                    column += 2;
                }
                while (codeword <= codewordCount && row >= 0 && column < nCol);
                // Moves to the start of the downward-left diagonal.
                row++;
                column += 3;
                do
                {
                    if (row >= 0 && column < nCol && row < nRow && column >= 0 && positions[row][column] == 0)
                    {
                        PlaceUtah(row, column, codeword++);
                    }
                    row += 2;
                    column -= 2;
                }
                while (codeword <= codewordCount && row < nRow && column >= 0);
                // Moves to the start of the next upward-right diagonal.
                row += 3;
                column++;
            }
            while (codeword <= codewordCount && (row < nRow || column < nCol));
            // When the sweep leaves the bottom-right module free, it and the module diagonally
            // inside it are set to 1, a value no codeword entry (at least 11) can take.
            if (positions[nRow - 1][nCol - 1] == 0)
            {
                positions[nRow - 1][nCol - 1] = 1;
                positions[nRow - 2][nCol - 2] = 1;
            }
            return positions;
        }
    }
}
