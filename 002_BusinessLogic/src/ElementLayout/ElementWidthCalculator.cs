/*
 * Turns a sequence of codewords into 42 element widths. The codewords are read as one large number
 * and split into four group values. Each value is looked up in a range table and becomes eight
 * interleaved widths. A modulo-79 checksum over those 32 widths then picks two finder patterns.
 * The four groups and two finders are laid out in a fixed order, so the checksum must be computed
 * from the group widths before assembly.
 */
using Checksum;
namespace ElementLayout
{
	internal class ElementWidthCalculator
	{
		/// <summary>
		/// 42 is four groups of 8 plus two finders of 5, which is exactly the number of slots
		/// AssembleWidths fills.
		/// </summary>
		private static int SymbolElementCount = 42;
		private static int GroupElementCount = 8;
		private static int HalfElementCount = 4;
		private static int FinderElementCount = 5;
		/// <summary>
		/// Nine five-element finder patterns. AssembleWidths picks one by checksum / 9 and one by
		/// checksum % 9, so a checksum in 0..80 always maps onto rows 0..8.
		/// </summary>
		private static int[][] FinderPatterns = new int[][]
		{
			new int[]
			{
				3,
				8,
				2,
				1,
				1
			},
			new int[]
			{
				3,
				5,
				5,
				1,
				1
			},
			new int[]
			{
				3,
				3,
				7,
				1,
				1
			},
			new int[]
			{
				3,
				1,
				9,
				1,
				1
			},
			new int[]
			{
				2,
				7,
				4,
				1,
				1
			},
			new int[]
			{
				2,
				5,
				6,
				1,
				1
			},
			new int[]
			{
				2,
				3,
				8,
				1,
				1
			},
			new int[]
			{
				1,
				5,
				7,
				1,
				1
			},
			new int[]
			{
				1,
				3,
				9,
				1,
				1
			}
		};
		/// <summary>
		/// These are column indices into both group tables. Each row covers the value range
		/// MinValue..MaxValue and holds module totals, widest-element limits and the divisor used
		/// to split a value.
		/// </summary>
		private static int MinValueColumn = 0;
		private static int MaxValueColumn = 1;
		private static int OddModulesColumn = 2;
		private static int EvenModulesColumn = 3;
		private static int OddWidestColumn = 4;
		private static int EvenWidestColumn = 5;
		private static int InnerDivisorColumn = 6;
		private static int OuterDivisorColumn = 7;
		/// <summary>
		/// Rows for groups 0 and 2, covering 0..2840 in ascending order. Only OuterDivisorColumn is
		/// read for these groups.
		/// </summary>
		private static int[][] OuterGroupTable = new int[][]
		{
			new int[]
			{
				0,
				160,
				12,
				4,
				8,
				1,
				161,
				1
			},
			new int[]
			{
				161,
				960,
				10,
				6,
				6,
				3,
				80,
				10
			},
			new int[]
			{
				961,
				2014,
				8,
				8,
				4,
				5,
				31,
				34
			},
			new int[]
			{
				2015,
				2714,
				6,
				10,
				3,
				6,
				10,
				70
			},
			new int[]
			{
				2715,
				2840,
				4,
				12,
				1,
				8,
				1,
				126
			}
		};
		/// <summary>
		/// Rows for groups 1 and 3, covering 0..1596, and only InnerDivisorColumn is read here. The
		/// last maximum, 1596, equals GroupDivisor - 1, so every remainder finds a row.
		/// </summary>
		private static int[][] InnerGroupTable = new int[][]
		{
			new int[]
			{
				0,
				335,
				5,
				10,
				2,
				7,
				4,
				84
			},
			new int[]
			{
				336,
				1035,
				7,
				8,
				4,
				5,
				20,
				35
			},
			new int[]
			{
				1036,
				1515,
				9,
				6,
				6,
				3,
				48,
				10
			},
			new int[]
			{
				1516,
				1596,
				11,
				4,
				8,
				1,
				81,
				1
			}
		};
		private static int GroupCount = 4;
		/// <summary>
		/// The number is first split by this divisor into a left and a right part, and each part is
		/// then split by GroupDivisor. Since 4537077 = 1597 × 2841, the right part's quotient never
		/// exceeds 2840, the outer table's last maximum.
		/// </summary>
		private static string PairDivisor = "4537077";
		private static int GroupDivisor = 1597;
		public static int[] getSymbolElementWidths(int[] codewordSeq)
		{
			long[] groupValues = ElementWidthCalculator.SplitIntoGroups(codewordSeq);
			int[][] groupWidths = ElementWidthCalculator.ComputeGroupWidths(groupValues);
			int checksum = ElementWidthCalculator.ComputeChecksum(groupWidths);
			return ElementWidthCalculator.AssembleWidths(groupWidths, checksum);
		}
		/// <summary>
		/// Each codeword is cast to a character, and the characters are joined into the string
		/// LargeInteger parses. Example: the number 4537078 gives left 1 and right 1, so the groups
		/// are [0, 1, 0, 1].
		/// </summary>
		private static long[] SplitIntoGroups(int[] codewordSeq)
		{
			string text = "";
			for (int i = 0; i < codewordSeq.Length; i++)
			{
				text += (char)codewordSeq[i];
			}
			LargeInteger number = new LargeInteger(text);
			LargeInteger quotient = LargeInteger.Divide(number, new LargeInteger(ElementWidthCalculator.PairDivisor));
			LargeInteger remainder = LargeInteger.Remainder(number, new LargeInteger(ElementWidthCalculator.PairDivisor));
			long leftValue = quotient.longValue();
			long rightValue = remainder.longValue();
			// Groups 0 and 2 are quotients and use the outer table. Groups 1 and 3 are remainders
			// in 0..1596 and use the inner table.
			return new long[]
			{
				leftValue / (long)ElementWidthCalculator.GroupDivisor,
				leftValue % (long)ElementWidthCalculator.GroupDivisor,
				rightValue / (long)ElementWidthCalculator.GroupDivisor,
				rightValue % (long)ElementWidthCalculator.GroupDivisor
			};
		}
		/// <summary>
		/// For each group, the table row gives an offset and a divisor, and the offset value splits
		/// into an odd index and an even index. Each index becomes four widths.
		/// </summary>
		private static int[][] ComputeGroupWidths(long[] groupValues)
		{
			int[][] widths = new int[ElementWidthCalculator.GroupCount][];
			for (int i = 0; i < ElementWidthCalculator.GroupCount; i++)
			{
				widths[i] = new int[ElementWidthCalculator.GroupElementCount];
			}
			for (int j = 0; j < ElementWidthCalculator.GroupCount; j++)
			{
				long oddValue = 0L;
				long evenValue = 0L;
				int[] oddWidths;
				int[] evenWidths;
				if (ElementWidthCalculator.IsOuterGroup(j))
				{
					int row = ElementWidthCalculator.FindTableRow(groupValues[j], j);
					int minValue = ElementWidthCalculator.OuterGroupTable[row][ElementWidthCalculator.MinValueColumn];
					// Outer example: value 200 falls in row 1 (161..960). 200 - 161 = 39, and
					// dividing by 10 gives odd 3 and even 9.
					oddValue = (groupValues[j] - (long)minValue) / (long)ElementWidthCalculator.OuterGroupTable[row][ElementWidthCalculator.OuterDivisorColumn];
					evenValue = (groupValues[j] - (long)minValue) % (long)ElementWidthCalculator.OuterGroupTable[row][ElementWidthCalculator.OuterDivisorColumn];
					// The final flag differs by half and by group kind: true goes to the outer odd
					// half and the inner even half.
					oddWidths = RssWidthCalculator.getRSSwidths((int)oddValue, ElementWidthCalculator.OuterGroupTable[row][ElementWidthCalculator.OddModulesColumn], ElementWidthCalculator.HalfElementCount, ElementWidthCalculator.OuterGroupTable[row][ElementWidthCalculator.OddWidestColumn], true);
					evenWidths = RssWidthCalculator.getRSSwidths((int)evenValue, ElementWidthCalculator.OuterGroupTable[row][ElementWidthCalculator.EvenModulesColumn], ElementWidthCalculator.HalfElementCount, ElementWidthCalculator.OuterGroupTable[row][ElementWidthCalculator.EvenWidestColumn], false);
				}
				else
				{
					int row = ElementWidthCalculator.FindTableRow(groupValues[j], j);
					int minValue = ElementWidthCalculator.InnerGroupTable[row][ElementWidthCalculator.MinValueColumn];
					// Inner groups swap the roles, so odd is the remainder and even the quotient.
					// Example: value 1 in row 0 gives odd 1 % 4 = 1 and even 1 / 4 = 0.
					oddValue = (groupValues[j] - (long)minValue) % (long)ElementWidthCalculator.InnerGroupTable[row][ElementWidthCalculator.InnerDivisorColumn];
					evenValue = (groupValues[j] - (long)minValue) / (long)ElementWidthCalculator.InnerGroupTable[row][ElementWidthCalculator.InnerDivisorColumn];
					oddWidths = RssWidthCalculator.getRSSwidths((int)oddValue, ElementWidthCalculator.InnerGroupTable[row][ElementWidthCalculator.OddModulesColumn], ElementWidthCalculator.HalfElementCount, ElementWidthCalculator.InnerGroupTable[row][ElementWidthCalculator.OddWidestColumn], false);
					evenWidths = RssWidthCalculator.getRSSwidths((int)evenValue, ElementWidthCalculator.InnerGroupTable[row][ElementWidthCalculator.EvenModulesColumn], ElementWidthCalculator.HalfElementCount, ElementWidthCalculator.InnerGroupTable[row][ElementWidthCalculator.EvenWidestColumn], true);
				}
				// Odd-half widths land at positions 0, 2, 4, 6 and even-half widths at 1, 3, 5, 7.
				for (int k = 0; k < ElementWidthCalculator.HalfElementCount; k++)
				{
					widths[j][k * 2] = oddWidths[k];
					widths[j][k * 2 + 1] = evenWidths[k];
				}
			}
			return widths;
		}
		private static bool IsOuterGroup(int index)
		{
			return index == 0 || index == 2;
		}
		/// <summary>
		/// Returns the first row whose maximum is at least value, which relies on ascending rows.
		/// If value exceeds every maximum it returns -1, and the caller uses that as a table index
		/// with no check.
		/// </summary>
		private static int FindTableRow(long value, int index)
		{
			if (ElementWidthCalculator.IsOuterGroup(index))
			{
				for (int i = 0; i < ElementWidthCalculator.OuterGroupTable.Length; i++)
				{
					if (value <= (long)ElementWidthCalculator.OuterGroupTable[i][ElementWidthCalculator.MaxValueColumn])
					{
						return i;
					}
				}
			}
			else
			{
				for (int j = 0; j < ElementWidthCalculator.InnerGroupTable.Length; j++)
				{
					if (value <= (long)ElementWidthCalculator.InnerGroupTable[j][ElementWidthCalculator.MaxValueColumn])
					{
						return j;
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// Weights run 1, 3, 9, 27, 2, … as powers of 3 reduced mod 79 across all 32 widths, group
		/// by group. Reducing the sum at every step keeps it below 79.
		/// </summary>
		private static int ComputeChecksum(int[][] matrix)
		{
			int checksum = 0;
			int weight = 1;
			for (int i = 0; i < ElementWidthCalculator.GroupCount; i++)
			{
				for (int j = 0; j < ElementWidthCalculator.GroupElementCount; j++)
				{
					checksum += matrix[i][j] * weight;
					weight *= 3;
					weight %= 79;
					checksum %= 79;
				}
			}
			// Raw results 0..78 are shifted past 8 and 72, so the final value is 0..80 and never 8
			// or 72. For example, raw 8 becomes 9 and raw 71 becomes 73.
			if (checksum >= 8)
			{
				checksum++;
			}
			if (checksum >= 72)
			{
				checksum++;
			}
			return checksum;
		}
		/// <summary>
		/// Print order is group 0, left finder, group 1 reversed, group 3, right finder reversed,
		/// group 2 reversed, giving 8 + 5 + 8 + 8 + 5 + 8 = 42. Example: checksum 9 picks finder
		/// row 1 on the left and row 0 on the right.
		/// </summary>
		private static int[] AssembleWidths(int[][] matrix, int checksum)
		{
			int[] widths = new int[ElementWidthCalculator.SymbolElementCount];
			int position = 0;
			for (int i = 0; i < ElementWidthCalculator.GroupElementCount; i++)
			{
				widths[position++] = matrix[0][i];
			}
			for (int j = 0; j < ElementWidthCalculator.FinderElementCount; j++)
			{
				widths[position++] = ElementWidthCalculator.FinderPatterns[checksum / 9][j];
			}
			for (int k = 0; k < ElementWidthCalculator.GroupElementCount; k++)
			{
				widths[position++] = matrix[1][ElementWidthCalculator.GroupElementCount - k - 1];
			}
			for (int l = 0; l < ElementWidthCalculator.GroupElementCount; l++)
			{
				widths[position++] = matrix[3][l];
			}
			for (int m = 0; m < ElementWidthCalculator.FinderElementCount; m++)
			{
				widths[position++] = ElementWidthCalculator.FinderPatterns[checksum % 9][ElementWidthCalculator.FinderElementCount - m - 1];
			}
			for (int n = 0; n < ElementWidthCalculator.GroupElementCount; n++)
			{
				widths[position++] = matrix[2][ElementWidthCalculator.GroupElementCount - n - 1];
			}
			return widths;
		}
	}
}
