/*
 * Turns a sequence of digit codes into the 42 element widths of a two-character symbol with a
 * check pattern between the characters. getSymbolElementWidths runs a fixed pipeline. SplitValue
 * reads the digits as one decimal number, optionally adds CompositeOffset, and divides by 2013571
 * into a left and a right character value. ComputeCharacterWidths maps each value through
 * CharacterGroups into 14 widths using RssWidthCalculator. ComputeChecksum takes a weighted sum of
 * those 28 widths modulo 89, and AssembleElementWidths lays out left character, check pattern and
 * right character. All members are static and keep no state between calls.
 */
using System;

namespace ElementLayout
{
    /// <summary>
    /// This class is for code RSS-14 
    /// </summary>
    internal class Rss14Layout
    {
        /// <summary>
        /// 14 + 14 + 14: left character, check pattern, right character.
        /// </summary>
        private static int SymbolElementCount = 42;
        private static int CharacterElementCount = 14;
        /// <summary>
        /// Each character has 7 odd-position and 7 even-position elements, interleaved into 14.
        /// </summary>
        private static int OddEvenElementCount = 7;
        private static int CheckElementCount = 14;

        /// <summary>
        /// Has 89 entries, one for each checksum 0 to 88 that ComputeChecksum can return.
        /// </summary>
        private static int[] CheckCharacterTable = new int[] {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21,
                22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42,
                43, 45, 52, 57, 63, 64, 65, 66, 73, 74, 75, 76, 77, 78, 79, 82, 126, 127,
                128, 129, 130, 132, 141, 142, 143, 144, 145, 146, 210, 211, 212, 213, 214, 215,
                216, 217, 220, 316, 317, 318, 319, 320, 322, 323, 326, 337};

        /// <summary>
        /// Column indexes into each CharacterGroups row; these two hold the first and last
        /// character value of the group.
        /// </summary>
        private static int GroupStartColumn = 0;

        private static int GroupEndColumn = 1;

        /// <summary>
        /// Total modules shared by the group's odd elements and by its even elements.
        /// </summary>
        private static int OddModulesColumn = 2;

        private static int EvenModulesColumn = 3;

        /// <summary>
        /// Widest single odd element and widest single even element allowed.
        /// </summary>
        private static int OddMaxWidthColumn = 4;

        private static int EvenMaxWidthColumn = 5;

        /// <summary>
        /// Number of odd and even width patterns. Each group holds exactly odd × even values; for
        /// example, group 0 spans 0..183063, which is 183064 = 6538 × 28 values.
        /// </summary>
        private static int OddCombinationsColumn = 6;

        private static int EvenCombinationsColumn = 7;

        /// <summary>
        /// The groups cover 0 to 2013570 with no gaps, which is every possible remainder of
        /// division by CharacterDivisor.
        /// </summary>
        private static long[][] CharacterGroups = {
			new long[] {0, 183063, 17, 9, 6, 3, 6538, 28},
			new long[] {183064, 820063, 13, 13, 5, 4, 875, 728},
			new long[] {820064, 1000775, 9, 17, 3, 6, 28, 6454},
			new long[] {1000776, 1491020, 15, 11, 5, 4, 2415, 203},
			new long[] {1491021, 1979844, 11, 15, 4, 5, 203, 2408},
			new long[] {1979845, 1996938, 19, 7, 8, 1, 17094, 1},
			new long[] {1996939, 2013570, 7, 19, 1, 8, 1, 16632}
		};

        private static int CharacterCount = 2;

        /// <summary>
        /// Decimal strings, parsed as Checksum.LargeInteger in SplitValue.
        /// </summary>
        private static String CharacterDivisor = "2013571", CompositeOffset = "2015133531096";

        /// <summary>
        /// Builds a decimal string by casting each code to char, so codes 48–57 become digits.
        /// Example: the digits "0000002013572" give 2013572, which splits into left 1 (2013572 /
        /// 2013571) and right 1 (the remainder).
        /// </summary>
        private static long[] SplitValue(int[] digits, bool isComposite)
        {
            String text = "";
            int idx;
            for (idx = 0; idx < digits.Length; idx++)
            {
                text += (char)digits[idx];
            }
            Checksum.LargeInteger value = new Checksum.LargeInteger(text);
            if (isComposite)
                value = Checksum.LargeInteger.Add(value, new Checksum.LargeInteger(CompositeOffset));
            Checksum.LargeInteger leftValue = Checksum.LargeInteger.Divide(value, new Checksum.LargeInteger(CharacterDivisor));
            Checksum.LargeInteger rightValue = Checksum.LargeInteger.Remainder(value, new Checksum.LargeInteger(CharacterDivisor));
            long[] result = new long[CharacterCount];
            result[0] = leftValue.longValue();
            result[1] = rightValue.longValue();
            return result;
        }
        private static int[][] ComputeCharacterWidths(long[] characterValues)
        {
            int[][] widths = new int[CharacterCount][];
            for (int idx = 0; idx < CharacterCount; idx++)
            {
                widths[idx] = new int[CharacterElementCount];
            }
            for (int chr = 0; chr < CharacterCount; chr++)
            {
                long oddValue = 0;
                long evenValue = 0;
                int[] oddWidths, evenWidths;
                // FindGroup returns the first group whose end is at least the value, or -1 when
                // the value is above every group's end.
                int group = FindGroup(characterValues[chr]);
                int groupStart = (int)CharacterGroups[group][GroupStartColumn];
                // Splits the offset inside the group into an odd and an even pattern index.
                // Example: value 184064 falls in group 1 (start 183064); offset 1000 gives odd
                // 1000 / 728 = 1 and even 1000 % 728 = 272.
                oddValue = (characterValues[chr] - groupStart) / CharacterGroups[group][EvenCombinationsColumn];
                evenValue = (characterValues[chr] - groupStart) % CharacterGroups[group][EvenCombinationsColumn];
                // Odd elements use noNarrow true and even elements use false, so only the even set
                // must include a width-1 element.
                oddWidths = RssWidthCalculator.getRSSwidths((int)oddValue, (int)CharacterGroups[group][OddModulesColumn], OddEvenElementCount, (int)CharacterGroups[group][OddMaxWidthColumn], true);
                evenWidths = RssWidthCalculator.getRSSwidths((int)evenValue, (int)CharacterGroups[group][EvenModulesColumn], OddEvenElementCount, (int)CharacterGroups[group][EvenMaxWidthColumn], false);
                for (int elm = 0; elm < OddEvenElementCount; elm++)
                {
                    // Odd widths fill the even indexes of the character, and even widths fill the
                    // odd indexes.
                    widths[chr][elm * 2] = oddWidths[elm];
                    widths[chr][elm * 2 + 1] = evenWidths[elm];
                }
            }
            return widths;
        }
        private static int FindGroup(long characterValue)
        {
            for (int group = 0; group < CharacterGroups.Length; group++)
            {
                if (characterValue <= CharacterGroups[group][GroupEndColumn])
                {
                    return group;
                }
            }
            return -1;
        }
        /// <summary>
        /// Weights run 1, 3, 9, 27, 81, 65, ... (each one is the previous times 3, modulo 89) over
        /// the 14 left widths and then the 14 right widths. Reducing after every step keeps the
        /// result in 0..88.
        /// </summary>
        private static int ComputeChecksum(int[][] widths)
        {
            int checksum = 0;
            int weight = 1;
            for (int chr = 0; chr < CharacterCount; chr++)
            {
                for (int elm = 0; elm < CharacterElementCount; elm++)
                {
                    checksum += widths[chr][elm] * weight;
                    weight *= 3;
                    weight %= 89;
                    checksum %= 89;
                }
            }
            return checksum;
        }
        private static int[] AssembleElementWidths(int[][] characterWidths, int checksumVal)
        {
            int[] result = new int[SymbolElementCount];
            int pos = 0;
            int idx;
            for (idx = 0; idx < CharacterElementCount; idx++)
            {
                result[pos++] = characterWidths[0][idx];
            }
            // The check pattern sits between the two characters, at indexes 14..27 of the result.
            int[] checkWidths = GetCheckPattern(checksumVal);
            for (int chk = 0; chk < CheckElementCount; chk++)
            {
                result[pos++] = checkWidths[chk];
            }
            for (int right = 0; right < CharacterElementCount; right++)
            {
                result[pos++] = characterWidths[1][right];
            }
            return result;
        }
        /// <summary>
        /// Example: checksum 44 maps through the table to 45, which splits into 45 / 21 = 2 and 45
        /// % 21 = 3. Each part gives 6 widths over 8 modules, none wider than 3, and the two sets
        /// are interleaved into the first 12 positions.
        /// </summary>
        private static int[] GetCheckPattern(int checksumVal)
        {
            int checkValue = CheckCharacterTable[checksumVal];
            int leftValue = checkValue / 21;
            int rightValue = checkValue % 21;
            int[] leftWidths = RssWidthCalculator.getRSSwidths(leftValue, 8, 6, 3, true);
            int[] rightWidths = RssWidthCalculator.getRSSwidths(rightValue, 8, 6, 3, true);
            int[] pattern = new int[CheckElementCount];
            for (int elm = 0; elm < 6; elm++)
            {
                pattern[elm * 2] = leftWidths[elm];
                pattern[elm * 2 + 1] = rightWidths[elm];
            }
            // The last two positions are always width 1.
            pattern[CheckElementCount - 2] = 1;
            pattern[CheckElementCount - 1] = 1;
            return pattern;
        }

        #region Public method
        public static int[] getSymbolElementWidths(int[] codewordSeq, bool isComposite)
        {
            long[] characterValues = SplitValue(codewordSeq, isComposite);
            int[][] characterWidths = ComputeCharacterWidths(characterValues);
            // The checksum depends only on the character widths, so it must be computed before
            // assembly.
            int chk = ComputeChecksum(characterWidths);
            return AssembleElementWidths(characterWidths, chk);
        }
        public Rss14Layout() { }
        #endregion
    }
}
