/*
 * Turns a sequence of character values into Code 128 codewords, switching among three code sets as
 * it goes. EncodeCodewords picks a start codeword with getStartCode and then walks the input once.
 * The current set decides whether it emits digit pairs, single characters, one-character shifts or
 * a switch to another set. The small predicates (isDigit, isControl, isLowerCase, countDigits,
 * areDigits, controlBeforeLowerCase) look ahead in the input to make those choices, and
 * getCodewordValue maps a character to its value within a set.
 */
using System;
using System.Web.UI.WebControls;

namespace App.Barcodes
{
	internal class Code128Encoder
	{
		private const int CodeSetA = 1;
		private const int CodeSetB = 2;
		private const int CodeSetC = 3;
		
		internal static int[] EncodeCodewords(int[] values, bool addFnc1)
		{
			// Scratch buffer; only the prefix of length count is filled, and that prefix is copied
			// out at the end.
			int[] codewords = new int[2000];
			int count = 0;
			int codeSet = 2;
			int pos = 0;
			int startCode = getStartCode(values);
			// The start codeword fixes the first set: 103 gives set 1, 104 gives set 2, and
			// anything else (105) gives set 3.
			if (startCode == 103)
			{
				codeSet = 1;
			}
			else if (startCode == 104)
			{
				codeSet = 2;
			}
			else
			{
				codeSet = 3;
			}
			codewords[count++] = startCode;
			// When requested, codeword 102 goes directly after the start codeword, before any
			// data.
			if (addFnc1)
			{
				codewords[count++] = 102;
			}
			while (pos < values.Length)
			{
				int digitCount;
				int pairIdx;
				if (codeSet == 3)
				{
					// Set 3 packs two digits per codeword, so '4','7' become 47; an odd run leaves
					// its last digit for another set.
					digitCount = countDigits(values, pos);
					for (pairIdx = 0; pairIdx < digitCount / 2; pairIdx++)
					{
						codewords[count++] = getCodewordValue(3, values[pos], values[pos + 1]);
						pos += 2;
					}
					// After an even run the encoder leaves set 3, unless the next value is the one
					// isFnc1At tests for; that value is emitted as 102 and the set stays 3.
					if (digitCount % 2 == 0)
					{
						if (isFnc1At(values, pos))
						{
							codewords[count++] = 102;
							pos++;
							codeSet = 3;
						}
						else if (pos + 2 < values.Length && isControl(values[pos]) && isLowerCase(values[pos + 1]))
						{
							// The encoder moves to set 1 only when a value of 31 or less is
							// followed by one in 96..127; otherwise it switches to set 2 with 100.
							codewords[count++] = 101;
							codeSet = 1;
						}
						else
						{
							codewords[count++] = 100;
							codeSet = 2;
						}
					}
					else if (pos + 3 < values.Length && isControl(values[pos + 1]) && isLowerCase(values[pos + 2]))
					{
						// After an odd run the leftover digit still sits at pos, so this
						// look-ahead starts one position later than the even case.
						codewords[count++] = 101;
						codeSet = 1;
					}
					else
					{
						codewords[count++] = 100;
						codeSet = 2;
					}
				}
				else
				{
					int runLengthA;
					int leadChar;
					int nextChar;
					int runLengthB;
					if (codeSet == 1)
					{
						int otherChar;
						if (isDigit(values[pos]))
						{
							// Four or more digits ahead justify switching to set 3 with 99. An odd
							// run first sends its leading digit in the current set so the pairs
							// come out even: a run of five sends '1' as 17 and then 99, leaving
							// four digits for pairs.
							if (pos + 3 < values.Length && areDigits(values, pos, 4))
							{
								runLengthA = countDigits(values, pos);
								if (runLengthA % 2 == 1)
								{
									leadChar = values[pos++];
									if (leadChar >= 128 && leadChar <= 255)
									{
										codewords[count++] = 101;
										leadChar -= 128;
									}
									codewords[count++] = getCodewordValue(1, leadChar, 0);
								}
								codewords[count++] = 99;
								codeSet = 3;
							}
							else
							{
								nextChar = values[pos++];
								if (nextChar >= 128 && nextChar <= 255)
								{
									codewords[count++] = 101;
									nextChar -= 128;
								}
								codewords[count++] = getCodewordValue(1, nextChar, 0);
							}
						}
						else if (isLowerCase(values[pos]))
						{
							// A value in 96..127 is shifted (98) and sent with its set 2 value
							// when a value of 31 or less lies ahead before any other value in
							// 96..127. Otherwise the encoder switches to set 2.
							if (pos + 2 < values.Length && controlBeforeLowerCase(values, pos + 1))
							{
								codewords[count++] = 98;
								codewords[count++] = getCodewordValue(2, values[pos++], 0);
							}
							else
							{
								codewords[count++] = 100;
								codeSet = 2;
							}
						}
						else
						{
							otherChar = values[pos++];
							// Values 128 to 255 are sent as 101 followed by the value less 128,
							// without leaving set 1, so 200 becomes 101, 40.
							if (otherChar >= 128 && otherChar <= 255)
							{
								codewords[count++] = 101;
								otherChar -= 128;
							}
							if (isLowerCase(otherChar))
							{
								codewords[count++] = 98;
							}
							codewords[count++] = getCodewordValue(isLowerCase(otherChar) ? 2 : 1, otherChar, 0);
						}
					}
					else if (codeSet == 2)
					{
						if (isDigit(values[pos]))
						{
							if (pos + 3 < values.Length && areDigits(values, pos, 4))
							{
								runLengthB = countDigits(values, pos);
								if (runLengthB % 2 == 1)
								{
									leadChar = values[pos++];
									if (leadChar >= 128 && leadChar <= 255)
									{
										codewords[count++] = 100;
										leadChar -= 128;
									}
									codewords[count++] = getCodewordValue(2, leadChar, 0);
								}
								codewords[count++] = 99;
								codeSet = 3;
							}
							else
							{
								nextChar = values[pos++];
								if (nextChar >= 128 && nextChar <= 255)
								{
									codewords[count++] = 100;
									nextChar -= 128;
								}
								codewords[count++] = getCodewordValue(2, nextChar, 0);
							}
						}
						else if (isControl(values[pos]))
						{
							// A value of 31 or less is shifted into set 1 for one codeword. The
							// encoder switches to set 1 instead when fewer than three values
							// remain, or when another such value comes ahead before any value in
							// 96..127.
							if (pos + 2 < values.Length && ! controlBeforeLowerCase(values, pos + 1))
							{
								codewords[count++] = 98;
								codewords[count++] = getCodewordValue(1, values[pos++], 0);
							}
							else
							{
								codewords[count++] = 101;
								codeSet = 1;
							}
						}
						else
						{
							int plainChar = values[pos++];
							// In set 2 the codeword placed before a value of 128..255 is 100, not
							// 101.
							if (plainChar >= 128 && plainChar <= 255)
							{
								codewords[count++] = 100;
								plainChar -= 128;
							}
							if (isControl(plainChar))
							{
								codewords[count++] = 98;
							}
							codewords[count++] = getCodewordValue(isControl(plainChar) ? 1 : 2, plainChar, 0);
						}
					}
				}
			}
			// A set switch left as the last codeword encodes nothing and is dropped. For "12", the
			// even-run exit adds 100 after 105, 12; that 100 is removed, giving 105, 12.
			if (codewords[count - 1] == 101 || codewords[count - 1] == 100 || codewords[count - 1] == 99)
			{
				count--;
			}
			int[] result = new int[count];
			Array.Copy(codewords, 0, result, 0, count);
			return result;
		}
		
		private static bool isFnc1At(int[] values, int pos)
		{
			if (pos < values.Length && values[pos] == 1704224)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// True if a value of 31 or less appears at or after start before any value in 96..127;
		/// false when a value in 96..127 comes first or neither appears.
		/// </summary>
		private static bool controlBeforeLowerCase(int[] values, int start)
		{
			for (int idx = start; idx < values.Length; idx++)
			{
				if (isLowerCase(values[idx]))
				{
					return false;
				}
				if (isControl(values[idx]))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Length of the run of '0'-'9' values from start; 0 when start is past the end or is not a
		/// digit.
		/// </summary>
		private static int countDigits(int[] values, int start)
		{
			int count = 0;
			for (int idx = start; idx < values.Length; idx++)
			{
				if (! isDigit(values[idx]))
				{
					break;
				}
				count++;
			}
			return count;
		}
		
		/// <summary>
		/// Positions past the end are not checked and count as digits, so callers test the length
		/// first.
		/// </summary>
		private static bool areDigits(int[] values, int start, int length)
		{
			int total = values.Length;
			for (int idx = start; idx < start + length; idx++)
			{
				if (idx >= total)
				{
					break;
				}
				if (! isDigit(values[idx]))
				{
					return false;
				}
			}
			return true;
		}
		
		private static bool isDigit(int charVal)
		{
			return charVal >= 48 && charVal <= 57;
		}
		
		private static bool isControl(int charVal)
		{
			return charVal <= 31;
		}
		
		private static bool isLowerCase(int charVal)
		{
			return charVal >= 96 && charVal <= 127;
		}
		
		/// <summary>
		/// Three special values outside 0..255 map to fixed codewords; the first applies in every
		/// set and the other two only outside set 3. Set 1 sends values of 32 and up as value less
		/// 32 and lower ones as value plus 64, so 10 gives 74. Set 2 subtracts 32, so 'a' (97)
		/// gives 65. Only set 3 uses nextVal.
		/// </summary>
		private static int getCodewordValue(int codeSet, int charVal, int nextVal)
		{
			if (charVal == 1704224)
			{
				return 102;
			}
			if (codeSet != 3)
			{
				if (charVal == 1708033)
				{
					return 97;
				}
				if (charVal == 1708034)
				{
					return 96;
				}
			}
			switch (codeSet)
			{
				case 1:
					if (charVal >= 32)
					{
						return charVal - 32;
					}
					return charVal + 64;

				case 2:
					return charVal - 32;

				case 3:
					return (charVal - 48) * 10 + (nextVal - 48);

				default:
					return -1;
			}
		}
		
		/// <summary>
		/// Exactly two digits, or at least four leading digits, start in set 3 (105). A value of 31
		/// or less followed by one in 96..127 starts in set 1 (103). Anything else, such as "123",
		/// starts in set 2 (104).
		/// </summary>
		private static int getStartCode(int[] values)
		{
			if (values.Length == 2 && isDigit(values[0]) && isDigit(values[1]))
			{
				return 105;
			}
			if (values.Length >= 4 && areDigits(values, 0, 4))
			{
				return 105;
			}
			if (values.Length > 1 && isControl(values[0]) && isLowerCase(values[1]))
			{
				return 103;
			}
			return 104;
		}
	}
}
