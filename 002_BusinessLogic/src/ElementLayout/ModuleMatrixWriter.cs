/*
 * Expands 42 element widths into rows of 50 light or dark modules. The first 21 widths fill the
 * top row and the last 21 fill the bottom row, each framed by two fixed guard modules at both
 * ends. The rows in between are derived from those outer rows. One method builds a three-row
 * layout; the other builds five rows with an alternating centre row.
 */
namespace ElementLayout
{
	internal class ModuleMatrixWriter
	{
		/// <summary>
		/// Element i is written as i % 2, so even-indexed elements are light and odd-indexed
		/// elements are dark.
		/// </summary>
		private static int Dark = 1;
		private static int Light = 0;
		private static int ElementCount = 42;
		private static int RowElementCount = 21;
		/// <summary>
		/// A row is 2 guard modules, 46 data modules and 2 guard modules. The 21 widths per row
		/// must sum to 46 so the data ends exactly before the closing guard.
		/// </summary>
		private static int RowModuleCount = 50;
		/// <summary>
		/// moduleMatrix needs at least 3 rows of 50, and row 1 is built only after rows 0 and 2 are
		/// complete.
		/// </summary>
		public static void transformElementToModule(int[][] moduleMatrix, int[] elementWidths)
		{
			moduleMatrix[0][0] = ModuleMatrixWriter.Light;
			moduleMatrix[0][1] = ModuleMatrixWriter.Dark;
			int column = 2;
			for (int i = 0; i < ModuleMatrixWriter.RowElementCount; i++)
			{
				for (int j = 0; j < elementWidths[i]; j++)
				{
					moduleMatrix[0][column++] = i % 2;
				}
			}
			moduleMatrix[0][ModuleMatrixWriter.RowModuleCount - 2] = ModuleMatrixWriter.Dark;
			moduleMatrix[0][ModuleMatrixWriter.RowModuleCount - 1] = ModuleMatrixWriter.Light;
			moduleMatrix[2][0] = ModuleMatrixWriter.Dark;
			moduleMatrix[2][1] = ModuleMatrixWriter.Light;
			column = 2;
			// Element 21 is odd, so the bottom row's data starts dark after its dark-light guard.
			for (int k = ModuleMatrixWriter.RowElementCount; k < ModuleMatrixWriter.ElementCount; k++)
			{
				for (int l = 0; l < elementWidths[k]; l++)
				{
					moduleMatrix[2][column++] = k % 2;
				}
			}
			moduleMatrix[2][ModuleMatrixWriter.RowModuleCount - 2] = ModuleMatrixWriter.Light;
			moduleMatrix[2][ModuleMatrixWriter.RowModuleCount - 1] = ModuleMatrixWriter.Dark;
			// The separator is light in its first and last 4 columns. Elsewhere it is the opposite
			// of rows 0 and 2 where they agree, and otherwise the inverse of its own previous
			// module, which m >= 4 keeps in range.
			for (int m = 0; m < ModuleMatrixWriter.RowModuleCount; m++)
			{
				if (m < 4 || m >= ModuleMatrixWriter.RowModuleCount - 4)
				{
					moduleMatrix[1][m] = ModuleMatrixWriter.Light;
				}
				else if (moduleMatrix[0][m] == moduleMatrix[2][m])
				{
					moduleMatrix[1][m] = ((moduleMatrix[0][m] == ModuleMatrixWriter.Light) ? ModuleMatrixWriter.Dark : ModuleMatrixWriter.Light);
				}
				else
				{
					moduleMatrix[1][m] = ((moduleMatrix[1][m - 1] == ModuleMatrixWriter.Light) ? ModuleMatrixWriter.Dark : ModuleMatrixWriter.Light);
				}
			}
		}
		/// <summary>
		/// Needs 5 rows of 50. Rows 1 and 3 start as complements of rows 0 and 4, and row 2
		/// alternates. All three are forced light at the edges after the data loops, overriding
		/// earlier writes.
		/// </summary>
		public static void transformElementToModuleOmni(int[][] moduleMatrix, int[] elementWidths)
		{
			moduleMatrix[0][0] = ModuleMatrixWriter.Light;
			moduleMatrix[0][1] = ModuleMatrixWriter.Dark;
			int column = 2;
			for (int i = 0; i < ModuleMatrixWriter.RowElementCount; i++)
			{
				for (int j = 0; j < elementWidths[i]; j++)
				{
					moduleMatrix[0][column++] = i % 2;
					moduleMatrix[1][column - 1] = ((moduleMatrix[0][column - 1] == ModuleMatrixWriter.Light) ? ModuleMatrixWriter.Dark : ModuleMatrixWriter.Light);
					// Inside elements 8 and 10, every module after the first alternates off its
					// left neighbour instead. Example: element 8 is light in row 0, so a width of
					// 3 gives 1, 0, 1 in row 1.
					if ((i == 8 || i == 10) && j != 0)
					{
						moduleMatrix[1][column - 1] = ((moduleMatrix[1][column - 2] == ModuleMatrixWriter.Light) ? ModuleMatrixWriter.Dark : ModuleMatrixWriter.Light);
					}
				}
			}
			moduleMatrix[0][ModuleMatrixWriter.RowModuleCount - 2] = ModuleMatrixWriter.Dark;
			moduleMatrix[0][ModuleMatrixWriter.RowModuleCount - 1] = ModuleMatrixWriter.Light;
			moduleMatrix[4][0] = ModuleMatrixWriter.Dark;
			moduleMatrix[4][1] = ModuleMatrixWriter.Light;
			column = 2;
			for (int k = ModuleMatrixWriter.RowElementCount; k < ModuleMatrixWriter.ElementCount; k++)
			{
				for (int l = 0; l < elementWidths[k]; l++)
				{
					moduleMatrix[4][column++] = k % 2;
					moduleMatrix[3][column - 1] = ((moduleMatrix[4][column - 1] == ModuleMatrixWriter.Light) ? ModuleMatrixWriter.Dark : ModuleMatrixWriter.Light);
					// Same alternation on the bottom side, applied only to element 32 (21 + 11).
					if (k == ModuleMatrixWriter.RowElementCount + 11 && l != 0)
					{
						moduleMatrix[3][column - 1] = ((moduleMatrix[3][column - 2] == ModuleMatrixWriter.Light) ? ModuleMatrixWriter.Dark : ModuleMatrixWriter.Light);
					}
				}
			}
			moduleMatrix[4][ModuleMatrixWriter.RowModuleCount - 2] = ModuleMatrixWriter.Light;
			moduleMatrix[4][ModuleMatrixWriter.RowModuleCount - 1] = ModuleMatrixWriter.Dark;
			for (int m = 0; m < ModuleMatrixWriter.RowModuleCount; m++)
			{
				if (m < 4 || m >= ModuleMatrixWriter.RowModuleCount - 4)
				{
					moduleMatrix[1][m] = ModuleMatrixWriter.Light;
					moduleMatrix[2][m] = ModuleMatrixWriter.Light;
					moduleMatrix[3][m] = ModuleMatrixWriter.Light;
				}
				else
				{
					// Columns 4..45 of the centre row follow m % 2, starting light at column 4.
					moduleMatrix[2][m] = m % 2;
				}
			}
		}
	}
}
