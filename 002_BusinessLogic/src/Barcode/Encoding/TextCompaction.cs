/*
 * Turns a run of printable characters into base-30 values and packs them into codewords, following
 * four character tables (upper, lower, mixed, punctuation) held in Data. convert walks the input
 * once, keeping the current sub-mode in a local. Each character that the mode holds is written
 * directly; otherwise it decides between a one-character shift and a latch that changes the mode,
 * using needShift, getTargetSubmode and the index lookups. Afterwards the value list is padded to
 * an even count and each pair becomes one codeword. Every helper reads the static tables and flags
 * that the static constructor sets before any call.
 */
namespace Barcode.Encoding
{
	using System;
	
	/// <summary> Encode Strings in Text format</summary>
	internal class TextCompaction
    {
        #region Members
        /// <summary>
        /// Sub-mode flags set to 1, 2, 4 and 8, so getSubmodesForChar can OR them into one int and
        /// callers test membership with a bitwise AND.
        /// </summary>
        private static int Upper;
        private static int Lower;
        private static int Mixed;
        private static int Punctuation;
        /// <summary>
        /// Character codes for tab, line feed and carriage return; they appear inside the mixed and
        /// punctuation rows of Data.
        /// </summary>
        private static int HT;
        private static int LF;
        private static int CR;
        /// <summary>
        /// Marker values 257 to 262 for the latch and shift entries of the tables; they are found
        /// by getIndexOfValue, never by character lookup.
        /// </summary>
        private static int AL;
        private static int AS;
        private static int LL;
        private static int ML;
        private static int PL;
        private static int PS;
        /// <summary>
        /// Padding value appended when the value count is odd, so the final pair can still be
        /// packed.
        /// </summary>
        private static int PAD;
        
        /* submode and char -> code */
        static int[][] Data;

        #endregion

        #region Methods
        /// <summary> * This method is used to encode strings containing only printable
        /// * characters. Each character becomes a value of the current sub-mode
        /// * (upper, lower, mixed or punctuation); latch and shift values switch
        /// * between sub-modes. Two values are combined into one codeword.
        /// 
        /// * @param srcStream Int Array containing the valid message values.
        /// * @param offset The starting offset of the processed buffer
        /// * @param dataLen The number of values to process
        /// </summary>
        public static int[] convert(int[] srcStream, int offset, int dataLen)
        {
            // Each character writes at most three values (two latch values plus the character),
            // which is what the sizing allows for.
            int[] destStream = new int[dataLen * 3];
            
            int codewordCount = 0;

            // Every call starts in the upper sub-mode; nothing carries over between calls.
            int sub_mode = Upper;

            int p;

            for (p = 0; p < dataLen; p++)
            {
                 int t = srcStream[offset + p];
                 // Flags of every sub-mode whose table holds the character; space, for example,
                 // gives Upper|Lower|Mixed.
                 int charSubmodes = getSubmodesForChar((char)t);
                
                if ((charSubmodes & sub_mode) > 0)
                {
                    destStream[codewordCount++] = getIndexOfChar((char)t, sub_mode);
                }
                else
                {
                    // A shift only changes the mode for one character, so it is used only when the
                    // following character still fits the current mode; otherwise a latch avoids
                    // switching again right away.
                    bool nextFitsSubmode = true;
                    // When the next character is the last one, or there is none, this test is
                    // skipped and nextFitsSubmode stays true.
                    if (p + 1 < dataLen - 1)
                    {
                          int srcChar = srcStream[offset + p + 1];
                          int srcCharSubmodes = getSubmodesForChar((char)srcChar);
                        if ((srcCharSubmodes & sub_mode) == 0)
                        {
                            nextFitsSubmode = false;
                        }
                    }

                    // Example: in lower mode, "aB" reaches 'B' with needShift true, so the lower
                    // table's shift value 27 is written, then 'B' at upper index 1, and sub_mode
                    // stays lower.
                    if (nextFitsSubmode && needShift(sub_mode, charSubmodes))
                    {
                          int shiftSubmode = getTargetSubmode(charSubmodes, true);
                        destStream[codewordCount++] = (getShiftCodeWord(sub_mode, shiftSubmode));
                        destStream[codewordCount++] = getIndexOfChar((char)t, shiftSubmode);
                    }
                    else
                    {
                          // A latch picks the first held mode in the order upper, lower, mixed,
                          // punctuation; the branches below write the table index of each latch
                          // value as found in the mode it is read from.
                          int targetSubmode = getTargetSubmode(charSubmodes, false);
                        
                        if (sub_mode == Upper)
                        {
                            if (targetSubmode == Lower)
                            {
                                destStream[codewordCount++] = (getIndexOfValue(LL, Upper));
                            }
                            else if (targetSubmode == Mixed)
                            {
                                destStream[codewordCount++] = (getIndexOfValue(ML, Upper));
                            }
                            else
                            {
                                destStream[codewordCount++] = (getIndexOfValue(ML, Upper));

                                destStream[codewordCount++] = (getIndexOfValue(PL, Mixed));
                            }
                        }
                        else if (sub_mode == Lower)
                        {
                            // No direct latch from lower to upper exists in the tables, so this
                            // goes through mixed: ML from lower, then AL from mixed.
                            if (targetSubmode == Upper)
                            {
                                destStream[codewordCount++] = (getIndexOfValue(ML, Lower));

                                destStream[codewordCount++] = (getIndexOfValue(AL, Mixed));
                            }
                            else if (targetSubmode == Mixed)
                            {
                                destStream[codewordCount++] = (getIndexOfValue(ML, Lower));
                            }
                            else
                            {
                                destStream[codewordCount++] = (getIndexOfValue(ML, Lower));

                                destStream[codewordCount++] = (getIndexOfValue(PL, Mixed));

                            }
                        }
                        else if (sub_mode == Mixed)
                        {
                            if (targetSubmode == Upper)
                            {
                                destStream[codewordCount++] = (getIndexOfValue(AL, Mixed));

                            }
                            else if (targetSubmode == Lower)
                            {
                                destStream[codewordCount++] = (getIndexOfValue(LL, Mixed));
                            }
                            else
                            {
                                destStream[codewordCount++] = (getIndexOfValue(PL, Mixed));

                            }
                        }

                        else
                        {
                            // From punctuation only AL exists, so lower and mixed are reached by
                            // first latching to upper and then using upper's LL or ML.
                            if (targetSubmode == Upper)
                            {
                                destStream[codewordCount++] = (getIndexOfValue(AL, Punctuation));

                            }
                            else if (targetSubmode == Lower)
                            {
                                destStream[codewordCount++] = (getIndexOfValue(AL, Punctuation));

                                destStream[codewordCount++] = (getIndexOfValue(LL, Upper));

                            }
                            else
                            {
                                destStream[codewordCount++] = (getIndexOfValue(AL, Punctuation));

                                destStream[codewordCount++] = (getIndexOfValue(ML, Upper));
                            }

                        }
                        
                        // The character is written in the new mode and that mode stays current for
                        // the characters that follow.
                        destStream[codewordCount++] = (getIndexOfChar((char)t, targetSubmode));
                        sub_mode = targetSubmode;
                    }
                }
            }

            // Values are packed two per codeword, so an odd count gets one PAD value.
            if (codewordCount % 2 != 0)
                destStream[codewordCount++] = (PAD);

            // From here codewordCount counts packed codewords, not values.
            codewordCount /= 2;

            int[] codewords = new int[codewordCount + 1];
            codewords[0] = (int)codewordCount;

            for (int i = 0; i < codewordCount; i++)
            {
                // High value times 30 plus low value; "aB" from upper gives values 27,0,27,1 and
                // codewords 810 and 811, returned as [2, 810, 811] with the count in element 0.
                codewords[i + 1] = destStream[i * 2] * 30 + destStream[i * 2 + 1];
            }

            return codewords;
        }

        /// <summary> * Method to get all submodes that hold the character
        /// * 
        /// * @param c
        /// * @return  The submodes as flags
        /// </summary>
        private static int getSubmodesForChar(char c)
        {
            // Returns 0 when no table holds the character.
            int sub_mode = 0;
            if (isInUpper(c))
                sub_mode |= Upper;

            if (isInLower(c))
                sub_mode |= Lower;

            if (isInMixed(c))
                sub_mode |= Mixed;

            if (isInPunctuation(c))
                sub_mode |= Punctuation;

            return sub_mode;
        }

        /// <summary> * Method to get the index of the character in the given submode
        /// * 
        /// * @param c
        /// * @param sub_mode
        /// * @return  index, or -1 if the submode does not hold the character
        /// </summary>
        private static int getIndexOfChar(char c, int sub_mode)
        {
            // Any value other than the four single flags, including a combination of flags, falls
            // through to -1.
            if (sub_mode == Upper)
                return getIndexOfCharUppercase(c);
            else if (sub_mode == Lower)
                return getIndexOfCharSmallcase(c);
            else if (sub_mode == Mixed)
                return getIndexOfCharMixed(c);
            else if (sub_mode == Punctuation)
                return getIndexOfCharPunctuation(c);

            return -1;
        }

        /// <summary> * This method returns the index of a value, such as a latch or
        /// * shift marker, in the table of the given submode.
        /// </summary>
        private static int getIndexOfValue(int value, int submode)
        {
            // Row 0 is also used when submode matches none of the four flags.
            int index = 0;

            if (submode == Upper)
                index = 0;
            else if (submode == Lower)
                index = 1;
            else if (submode == Mixed)
                index = 2;
            else if (submode == Punctuation)
                index = 3;

            // The position in the row is the value written to the stream, so row order fixes the
            // encoding.
            int arrLen = Data[index].Length;
            for (int i = 0; i < arrLen; i++)
            {
                if (Data[index][i] == value)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary> Method to return the submode to switch to for the given submode flags.
        /// A shift can only reach the upper or punctuation submode.</summary>
        private static int getTargetSubmode(int charSubmodes, bool shift)
        {
            // Latch preference runs upper, lower, mixed, punctuation; both branches return 0 when
            // no listed flag is set.
            if (!shift)
            {
                if ((charSubmodes & Upper) > 0)
                    return Upper;

                if ((charSubmodes & Lower) > 0)
                    return Lower;

                if ((charSubmodes & Mixed) > 0)
                    return Mixed;

                if ((charSubmodes & Punctuation) > 0)
                    return Punctuation;
            }
            else
            {
                if ((charSubmodes & Upper) > 0)
                    return Upper;

                if ((charSubmodes & Punctuation) > 0)
                    return Punctuation;
            }

            return 0;
        }

        /// <summary> Methods to check if a character can be reached by a shift</summary>
        private static bool needShift(int submode, int charSubmodes)
        {
            // A character held by punctuation always qualifies; the caller only gets here when the
            // current mode does not hold the character.
            if ((charSubmodes & Punctuation) != 0)
                return true;

            // Upper can be shifted to only from lower, matching the shift value 27 that
            // getShiftCodeWord returns.
            if (submode == Lower)
            { return (charSubmodes & Upper) != 0; }

            return false;
        }

        /// <summary> Methods to check textsubmodes</summary>
        private static bool isInUpper(char c)
        { return ((c >= 'A') && (c <= 'Z')) || c == ' '; }

        /// <summary>
        /// Letters map to 0 to 25 and space to 26, matching the first row of Data.
        /// </summary>
        private static int getIndexOfCharUppercase(char c)
        {
            if (c >= 'A' && c <= 'Z') return c - 'A';
            if (c == ' ') return 26;

            return -1;
        }

        private static bool isInLower(char c)
        { return ((c >= 'a') && (c <= 'z')) || c == ' '; }

        private static int getIndexOfCharSmallcase(char c)
        {
            if (c >= 'a' && c <= 'z') return c - 'a';
            if (c == ' ') return 26;

            return -1;
        }

        private static bool isInMixed(char c)
        {
            // Digits occupy indexes 0 to 9 of the mixed row, so the table scan below starts at 10.
            if (c >= '0' && c <= '9')
                return true;

            int arrLen = Data[2].Length;
            for (int i = 10; i < arrLen; i++)
            {
                if (c == Data[2][i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans the whole mixed row, so a character listed in both mixed and punctuation gets its
        /// mixed index here.
        /// </summary>
        private static int getIndexOfCharMixed(char c)
        {
            int arrLen = Data[2].Length;

            for (int i = 0; i < arrLen; i++)
            {
                if (c == Data[2][i])
                {
                    return i;
                }
            }

            return -1;
        }

        private static bool isInPunctuation(char c)
        {
            // Linear scan over the 30-entry punctuation row.
            int arrLen = Data[3].Length;

            for (int i = 0; i < arrLen; i++)
            {
                if (c == Data[3][i])
                    return true;
            }

            return false;
        }

        private static int getIndexOfCharPunctuation(char c)
        {
            int arrLen = Data[3].Length;

            for (int i = 0; i < arrLen; i++)
            {
                if (c == Data[3][i])
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// 29 is the PS position and 27 the AS position in the rows these shifts are read from: PS
        /// in upper, lower and mixed, and AS in lower.
        /// </summary>
        private static int getShiftCodeWord(int submode, int targetSubmode)
        {
            if (targetSubmode == Punctuation)
                return 29;
            else if (targetSubmode == Upper)
                return 27;

            return -1;
        }

        #endregion

        /// <summary>
        /// Runs before any static member is used, so the flags and markers hold their values when
        /// convert and the lookups read them.
        /// </summary>
        static TextCompaction()
        {
            Upper = 1;
            Lower = 2;
            Mixed = 4;
            Punctuation = 8;
            HT = 9;
            LF = 10;
            CR = 13;
            AL = 257;
            AS = 258;
            LL = 259;
            ML = 260;
            PL = 261;
            PS = 262;
            PAD = 29;
            // Four rows in the order upper, lower, mixed, punctuation, each with 30 entries so
            // that every index fits in one base-30 value; a character's index in its row is the
            // value that convert writes.
            Data = (new int[][] { new int[] { 65, 66, 67, 68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 
			80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 32, LL, ML, PS }, new int[] { 97, 98, 99, 100, 101, 102, 
			103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113, 114, 115, 116, 117, 118, 119, 120, 121, 122, 
			32, AS, ML, PS }, new int[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 38, CR, HT, 44, 58, 
			35, 45, 46, 36, 47, 43, 37, 42, 61, 94, PL, 32, LL, AL, PS }, new int[] { 59, 60, 62, 64, 
			91, 92, 93, 95, 96, 126, 33, CR, HT, 44, 58, LF, 45, 46, 36, 47, 34, 124, 42, 
			40, 41, 63, 123, 125, 39, AL } });
        }
    }
}
