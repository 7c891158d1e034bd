/*
 * Produces the element widths of a symbol in two steps. encodeMessage parses a value sequence into
 * a message and returns ExpandedMessageEncoder's 12-bit character values, or null when parsing
 * fails or the encoder reports the result invalid. getSymbolElementWidths expands each value into
 * eight widths through the group table and RssWidthCalculator, then derives a check value from
 * those widths. It finally interleaves the check character, finder patterns and data characters
 * into one width array, choosing the finder layout from the character count, so it relies on 3 to
 * 21 data characters.
 */
namespace ElementLayout
{
	internal class ExpandedSymbolEncoder
	{
		private static int ElementsPerCharacter = 8;

		private static int WidthsPerParity = 4;

		/// <summary>
		/// Five-element finder patterns; FinderSequences rows hold indexes into this table.
		/// </summary>
		private static int[][] FinderPatterns = new int[][]
		{
			new int[] { 1, 8, 4, 1, 1 },
			new int[] { 1, 1, 4, 8, 1 },
			new int[] { 3, 6, 4, 1, 1 },
			new int[] { 1, 1, 4, 6, 3 },
			new int[] { 3, 4, 6, 1, 1 },
			new int[] { 1, 1, 6, 4, 3 },
			new int[] { 3, 2, 8, 1, 1 },
			new int[] { 1, 1, 8, 2, 3 },
			new int[] { 2, 6, 5, 1, 1 },
			new int[] { 1, 1, 5, 6, 2 },
			new int[] { 2, 2, 9, 1, 1 },
			new int[] { 1, 1, 9, 2, 2 }
		};

		/// <summary>
		/// Row r gives the finder order for r + 2 finders; CalculateChecksum and GetFinderWidths
		/// both index it with finderCount - 2, and 3 to 21 data characters give rows 0 to 9.
		/// </summary>
		private static int[][] FinderSequences = new int[][]
		{
			new int[] { 0, 1 },
			new int[] { 0, 3, 2 },
			new int[] { 0, 5, 2, 7 },
			new int[] { 0, 9, 2, 7, 4 },
			new int[] { 0, 9, 2, 7, 6, 11 },
			new int[] { 0, 9, 2, 7, 8, 11, 10 },
			new int[] { 0, 1, 2, 3, 4, 5, 6, 7 },
			new int[] { 0, 1, 2, 3, 4, 5, 6, 9, 8 },
			new int[] { 0, 1, 2, 3, 4, 5, 6, 9, 10, 11 },
			new int[] { 0, 1, 2, 3, 4, 7, 6, 9, 8, 11, 10 }
		};

		/// <summary>
		/// Starting weights per finder index; the column, 0 or 1, is picked by the character's
		/// position next to that finder.
		/// </summary>
		private static int[][] ChecksumWeights = new int[][]
		{
			new int[] { 0, 1 },
			new int[] { 20, 189 },
			new int[] { 193, 62 },
			new int[] { 185, 113 },
			new int[] { 150, 46 },
			new int[] { 76, 43 },
			new int[] { 16, 109 },
			new int[] { 70, 134 },
			new int[] { 148, 6 },
			new int[] { 120, 79 },
			new int[] { 103, 161 },
			new int[] { 55, 45 }
		};

		private static int ValueMinIndex = 0;

		private static int ValueMaxIndex = 1;

		private static int OddModulesIndex = 2;

		private static int EvenModulesIndex = 3;

		private static int OddWidestIndex = 4;

		private static int EvenWidestIndex = 5;

		private static int TotalEvenIndex = 6;

		private static int DivisorIndex = 7;

		/// <summary>
		/// Per group: value range, odd and even module totals, widest odd and even element, and the
		/// divisor that splits a value. Value 500 is in group 1 with offset 152, giving odd part
		/// 152 / 20 = 7 and even part 12.
		/// </summary>
		private static int[][] CharacterGroups = new int[][]
		{
			new int[] { 0, 347, 12, 5, 7, 2, 87, 4 },
			new int[] { 348, 1387, 10, 7, 5, 4, 52, 20 },
			new int[] { 1388, 2947, 8, 9, 4, 5, 30, 52 },
			new int[] { 2948, 3987, 6, 11, 3, 6, 10, 104 },
			new int[] { 3988, 4191, 4, 13, 1, 8, 1, 204 }
		};

		public static int[] encodeMessage(int[] msgValSeq)
		{
			Gs1Messages.Gs1Message gs1Msg = Gs1Messages.Gs1MessageParser.BuildMessage(msgValSeq);
			int[] result;
			if (gs1Msg == null)
			{
				result = null;
			}
			else
			{
				ExpandedMessageEncoder encoder = new ExpandedMessageEncoder(gs1Msg, false);
				if (!encoder.isValid())
				{
					result = null;
				}
				else
				{
					result = encoder.getDataCharacters();
				}
			}
			return result;
		}

		public static int[] getSymbolElementWidths(int[] codewordSeq)
		{
			int[][] dataWidths = ExpandedSymbolEncoder.GetCharacterWidths(codewordSeq);
			int[][] checkWidths = ExpandedSymbolEncoder.GetCharacterWidths(new int[]
			{
				ExpandedSymbolEncoder.CalculateChecksum(dataWidths)
			});
			return ExpandedSymbolEncoder.AssembleElementWidths(dataWidths, checkWidths);
		}

		private static int[][] GetCharacterWidths(int[] values)
		{
			int[][] widths = new int[values.Length][];
			for (int i = 0; i < values.Length; i++)
			{
				widths[i] = new int[ExpandedSymbolEncoder.ElementsPerCharacter];
			}
			for (int j = 0; j < values.Length; j++)
			{
				int value = values[j];
				int group = ExpandedSymbolEncoder.FindGroup(value);
				int groupStart = ExpandedSymbolEncoder.CharacterGroups[group][ExpandedSymbolEncoder.ValueMinIndex];
				long oddValue = (long)((value - groupStart) / ExpandedSymbolEncoder.CharacterGroups[group][ExpandedSymbolEncoder.DivisorIndex]);
				long evenValue = (long)((value - groupStart) % ExpandedSymbolEncoder.CharacterGroups[group][ExpandedSymbolEncoder.DivisorIndex]);
				int[] oddWidths = RssWidthCalculator.getRSSwidths((int)oddValue, ExpandedSymbolEncoder.CharacterGroups[group][ExpandedSymbolEncoder.OddModulesIndex], ExpandedSymbolEncoder.WidthsPerParity, ExpandedSymbolEncoder.CharacterGroups[group][ExpandedSymbolEncoder.OddWidestIndex], false);
				int[] evenWidths = RssWidthCalculator.getRSSwidths((int)evenValue, ExpandedSymbolEncoder.CharacterGroups[group][ExpandedSymbolEncoder.EvenModulesIndex], ExpandedSymbolEncoder.WidthsPerParity, ExpandedSymbolEncoder.CharacterGroups[group][ExpandedSymbolEncoder.EvenWidestIndex], true);
				// Odd widths fill even positions and even widths odd positions, giving eight
				// alternating elements.
				for (int k = 0; k < ExpandedSymbolEncoder.WidthsPerParity; k++)
				{
					widths[j][k * 2] = oddWidths[k];
					widths[j][k * 2 + 1] = evenWidths[k];
				}
			}
			return widths;
		}

		private static int CalculateChecksum(int[][] widths)
		{
			int checksum = 0;
			// For n data characters this is n / 2 + 1, the same count AssembleElementWidths gets
			// from (n + 2) / 2.
			int finderCount = widths.Length / 2 + 1;
			for (int i = 0; i < widths.Length; i++)
			{
				// Character i sits beside finder (i + 1) / 2 and uses column (i + 1) % 2, so
				// character 0 starts with weight 1; each further element's weight triples mod 211.
				int finderIndex = ExpandedSymbolEncoder.FinderSequences[finderCount - 2][(i + 1) / 2];
				int weight = ExpandedSymbolEncoder.ChecksumWeights[finderIndex][(i + 1) % 2];
				for (int j = 0; j < ExpandedSymbolEncoder.ElementsPerCharacter; j++)
				{
					checksum += widths[i][j] * weight;
					weight *= 3;
					weight %= 211;
					checksum %= 211;
				}
			}
			// Adds 211 for each data character beyond three, so 4 data characters give checksum +
			// 211; the result is then turned into a character like any other value.
			checksum += (widths.Length - 3) * 211;
			return checksum;
		}

		private static int[] AssembleElementWidths(int[][] dataWidths, int[][] checkWidths)
		{
			int charCount = dataWidths.Length + 1;
			// With 4 data characters there are 5 characters, 3 finders and 5*8 + 3*5 = 55
			// elements. Slot 0 holds the check character; after that, i % 3 == 1 is a finder, i %
			// 3 == 2 a data character written in reverse and i % 3 == 0 one written forward.
			int finderCount = (charCount + 1) / 2;
			int elementCount = charCount * ExpandedSymbolEncoder.ElementsPerCharacter + finderCount * 5;
			int[] widths = new int[elementCount];
			int[][] finderWidths = ExpandedSymbolEncoder.GetFinderWidths(finderCount);
			int pos = 0;
			int dataIndex = 0;
			for (int i = 0; i < charCount + finderCount; i++)
			{
				if (i == 0)
				{
					for (int j = 0; j < ExpandedSymbolEncoder.ElementsPerCharacter; j++)
					{
						widths[pos++] = checkWidths[0][j];
					}
				}
				else
				{
					if (i % 3 == 1)
					{
						for (int k = 0; k < 5; k++)
						{
							widths[pos++] = finderWidths[i / 3][k];
						}
					}
					else
					{
						if (i % 3 == 0)
						{
							for (int l = 0; l < ExpandedSymbolEncoder.ElementsPerCharacter; l++)
							{
								widths[pos++] = dataWidths[dataIndex][l];
							}
						}
						else
						{
							for (int m = 0; m < ExpandedSymbolEncoder.ElementsPerCharacter; m++)
							{
								widths[pos++] = dataWidths[dataIndex][7 - m];
							}
						}
						dataIndex++;
					}
				}
			}
			return widths;
		}

		/// <summary>
		/// Returns the first group whose upper bound is at least value, or -1 above 4191.
		/// </summary>
		private static int FindGroup(int value)
		{
			for (int i = 0; i < ExpandedSymbolEncoder.CharacterGroups.Length; i++)
			{
				if (value <= ExpandedSymbolEncoder.CharacterGroups[i][ExpandedSymbolEncoder.ValueMaxIndex])
				{
					return i;
				}
			}
			return -1;
		}

		private static int[][] GetFinderWidths(int finderCount)
		{
			int[][] finderWidths = new int[finderCount][];
			for (int i = 0; i < finderCount; i++)
			{
				finderWidths[i] = new int[5];
			}
			for (int j = 0; j < finderCount; j++)
			{
				int patternIndex = ExpandedSymbolEncoder.FinderSequences[finderCount - 2][j];
				int[] pattern = ExpandedSymbolEncoder.FinderPatterns[patternIndex];
				for (int k = 0; k < 5; k++)
				{
					finderWidths[j][k] = pattern[k];
				}
			}
			return finderWidths;
		}
	}
}
