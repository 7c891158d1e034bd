/*
 * Turns the element strings of a composite component into a bit stream that must fit a given
 * number of bits. EncodeSymbolBits parses the input into GS1 elements and picks one of three
 * encodation methods from the first element. It writes the method bits, then hands the remaining
 * space to EncodeHeader10, to EncodeHeader11 or straight to CompactionForCC. The two header
 * encoders pack their special leading elements into fixed bit fields and pass the leftover
 * codewords to CompactionForCC. CompactionForCC switches among numeric, alphanumeric and ISO/IEC
 * 646 encodation and pads the leftover bits. Each step writes into its own BitBuffer sized to the
 * bits still free, and a failure or overflow at any step returns null up to the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Gs1Messages;

namespace Barcode
{
    /// <summary>
    /// Class that encodes the GS1 element strings of a composite component
    /// into its bit stream.
    /// </summary>    
    internal class Gs1BitEncoder
    {
        /// <summary>
        /// Returns null when the input yields no elements, when a sub-encoder cannot encode or fit
        /// its part, or when the buffer overflows. The method bits are written first, so each
        /// sub-encoder gets only the bits left after them.
        /// </summary>
        static internal Byte[] EncodeSymbolBits( Int32[] encodableData, Int32 maxBits )
        {
            Gs1Message parser = Gs1MessageParser.BuildMessage(encodableData);

            if (parser == null || parser.getElementNum() <= 0)
                return null;
            // data holds the codewords of every element; the default method encodes it directly,
            // while the header methods re-parse from the first element they did not consume.
            int[] data = parser.parseElementsToCodewords();

            BitBuffer buffer = new BitBuffer(maxBits);
            String mode = SelectEncodationMethod(parser);
            buffer.addBits(mode);
            int unusedBits = buffer.numUnusedBits();
            Byte[] dataBits;
            if (mode.Equals(MODE10))
            {
                dataBits = EncodeHeader10(parser, data, unusedBits);
            }
            else if (mode.Equals(MODE11))
            {
                dataBits = EncodeHeader11(parser, data, unusedBits);
            }
            else
            {
                dataBits = CompactionForCC(data, unusedBits);
            }
            // the data does not fit in the bits left
            if (dataBits == null)
            {
                return null;
            }
            buffer.addBits(dataBits);
            if (buffer.isOverflow())
            {
                return null;
            }

            return buffer.getBitStream();
        }
        /// <summary>
        /// The first element decides. AI 90 data made of up to three digits (no leading zero),
        /// followed by an uppercase letter, selects "11". A first AI of 10, 11 or 17 selects "10",
        /// and anything else selects "0". Example: AI 90 with "12B" or "B5" gives "11", while
        /// "1234B" and "0B" do not.
        /// </summary>
        private static String SelectEncodationMethod(Gs1Message parser)
        {
            int elementNum = parser.getElementNum();
            //no charater
            if (elementNum <= 0)
            {
                return MODE0;
            }
            Gs1Element firstElement = parser.getElementAtIndex(0);
            int aiValue = firstElement.getAIValue();
            if (aiValue == 90)
            {
                String firstDataContent = firstElement.getDataContent();
                if (firstDataContent.Length > 0 && firstDataContent[0] != '0')
                {
                    // Counting stops at the first non-digit or once four digits are counted, so a
                    // fourth digit rules out method "11".
                    int digitCount = 0;
                    for (int i = 0; i < firstDataContent.Length; i++)
                    {
                        if (digitCount > 3 || firstDataContent[i] < '0' || firstDataContent[i] > '9')
                        {
                            break;
                        }
                        digitCount++;
                    }
                    if (digitCount < 4 && digitCount < firstDataContent.Length && (firstDataContent[digitCount] >= 'A' && firstDataContent[digitCount] <= 'Z'))
                    {
                        return MODE11;
                    }
                }
            }
            if (elementNum >= 1)
            {
                if (aiValue == 10 || aiValue == 11 || aiValue == 17)
                {
                    return MODE10;
                }
            }

            return MODE0;
        }

        /// <summary>
        /// Handles a first element with AI 11 or 17, or with AI 10. A date becomes a 16-bit value
        /// plus a one-bit marker for which AI it was, and an AI 10 element right after it is queued
        /// raw. checkCount counts the elements consumed here; everything queued goes through
        /// CompactionForCC.
        /// </summary>
        private static Byte[] EncodeHeader10(Gs1Message parser, Int32[] data, Int32 maxBits)
        {

            int elementNum = parser.getElementNum();
            if (elementNum <= 0)
            {
                return null;
            }

            BitBuffer buffer = new BitBuffer(maxBits);
            ArrayList resultIntSb = new ArrayList();
            int checkCount = 0;
            Gs1Element element1 = parser.getElementAtIndex(0);
            if (element1.getAIStr().Equals("11") || element1.getAIStr().Equals("17"))
            {
                checkCount++;
                Byte[] encodedBits = EncodeDate(element1.getDataContentArray());
                if (encodedBits == null)
                {
                    return null;
                }
                buffer.addBits(encodedBits);
                buffer.addBits(element1.getAIStr().Equals("11") ? "0" : "1");
                // With no element after the date, a lone FNC1 is queued. If the next element is
                // not AI 10, FNC1 is queued ahead of that element's codewords.
                if (parser.getElementNum() == 1)
                {
                    resultIntSb.Add(FNC1_VALUE);
                }
                else
                {
                    Gs1Element element2 = parser.getElementAtIndex(1);
                    if (element2.getAIStr().Equals("10"))
                    {
                        checkCount++;
                        resultIntSb.AddRange(element2.getDataContentArray());
                    }
                    else
                    {
                        resultIntSb.Add(FNC1_VALUE);
                    }
                }

            }
            else if (element1.getAIStr().Equals("10"))
            {
                // A leading AI 10 writes "11" in place of the date and marker bits, then queues
                // its own data raw.
                buffer.addBits("11");
                checkCount++;
                resultIntSb.AddRange(element1.getDataContentArray());
            }
            if (buffer.isOverflow())
            {
                return null;
            }
            // The remaining elements are parsed from index checkCount on, so the consumed ones are
            // not encoded twice.
            if (checkCount < parser.getElementNum())
            {
                // the lot number ends with FNC1 when more data follows
                if (parser.getElementAtIndex(checkCount - 1).getAIStr().Equals("10"))
                {
                    resultIntSb.Add(FNC1_VALUE);
                }
                Int32[] remainingCodewords = parser.parseElementsToCodewords(checkCount);
                for (int i = 0; i < remainingCodewords.Length; i++)
                {
                    resultIntSb.Add(remainingCodewords[i]);
                }
            }
            int unusedBits = buffer.numUnusedBits();
            if (resultIntSb.Count > 0)
            {
                Int32[] resultInt = new int[resultIntSb.Count];
                for (int i = 0; i < resultIntSb.Count; i++)
                {
                    resultInt[i] = (int)resultIntSb[i];
                }
                // The queued data shares the bits left after the header fields; a compaction
                // failure makes the whole header null.
                Byte[] compactionResult = CompactionForCC(resultInt, unusedBits);
                if (compactionResult == null)
                {
                    return null;
                }
                buffer.addBits(compactionResult);
            }
            return buffer.getBitStream();
        }
        /// <summary>
        /// Expects six digit codes forming three two-digit numbers a, b and c, and packs them as a
        /// * 384 + (b - 1) * 32 + c in 16 bits. Example: 240315 gives 24 * 384 + 2 * 32 + 15 =
        /// 9295. The largest accepted value, 38399, comes from 99, 12, 31. Any count other than six
        /// returns null.
        /// </summary>
        private static Byte[] EncodeDate(ArrayList values)
        {
            if (values.Count != 6)
            {
                return null;
            }

            int value1 = ((int)values[0] - DigitDiff) * 10 + (int)values[1] - DigitDiff;
            int value2 = ((int)values[2] - DigitDiff) * 10 + (int)values[3] - DigitDiff;
            int value3 = ((int)values[4] - DigitDiff) * 10 + (int)values[5] - DigitDiff;
            int dateValue = value1 * 384 + (value2 - 1) * 32 + value3;
            if (dateValue < 0 || dateValue > 38399)
            {
                return null;
            }

            return BinaryToCodeword(dateValue, 16);
        }
        /// <summary>
        /// Handles a first AI 90 element. A second element with AI 21 or 8004 sets the flag bits
        /// written inside EncodeAi90. That element's data is then queued raw, followed by FNC1 only
        /// when more elements come after it.
        /// </summary>
        private static Byte[] EncodeHeader11(Gs1Message parser, int[] data, int maxBits)
        {
            if (parser.getElementNum() <= 0)
            {
                return null;
            }

            Gs1Element element1 = parser.getElementAtIndex(0);
            if (!element1.getAIStr().Equals("90"))
            {
                return null;
            }
            BitBuffer buffer = new BitBuffer(maxBits);
            ArrayList resultIntSb = new ArrayList();
            String linkageFlag = LINKAGE0;
            // Only the second element can change the flag; with a single element it stays
            // LINKAGE0.
            if (parser.getElementNum() >= 2)
            {
                if (parser.getElementAtIndex(1).getAIStr().Equals("21"))
                {
                    linkageFlag = LINKAGE10;
                }
                else if (parser.getElementAtIndex(1).getAIStr().Equals("8004"))
                {
                    linkageFlag = LINKAGE11;
                }
            }

            Byte[] encodedBits = EncodeAi90(element1.getDataContentArray(), linkageFlag, maxBits);
            if (encodedBits == null)
            {
                return null;
            }
            buffer.addBits(encodedBits);
            int checkCount = 1;
            if (linkageFlag.Equals(LINKAGE10) || linkageFlag.Equals(LINKAGE11))
            {
                resultIntSb.AddRange(parser.getElementAtIndex(1).getDataContentArray());
                if (parser.getElementNum() > 2)
                {
                    resultIntSb.Add(FNC1_VALUE);
                }
                checkCount++;
            }
            if (checkCount < parser.getElementNum())
            {
                Int32[] remainingCodewords = parser.parseElementsToCodewords(checkCount);
                for (int i = 0; i < remainingCodewords.Length; i++)
                {
                    resultIntSb.Add(remainingCodewords[i]);
                }
            }
            // numeric AI 90 data of even length leaves its FNC1 to the data that follows
            ArrayList ai90 = element1.getDataContentArray();
            // letter stops at the index of the first non-digit, which EncodeAi90 requires to be an
            // uppercase letter; the data after the letter starts at letter + 1.
            int letter = 0;
            while (IsEncodableNumeric((int)ai90[letter]))
            {
                letter++;
            }
            // EncodeAi90 ends numeric data of odd length with a digit-and-FNC1 pair, but data of
            // even length ends without FNC1, so the separator goes at the front of the following
            // data. Example: after "12B", the data "3456" has four digits and gets the inserted
            // FNC1, while "345" does not.
            if (resultIntSb.Count > 0 && (ai90.Count - letter - 1) % 2 == 0 && SelectAi90Encodation(letter + 1, ai90).Equals(LINKAGE10))
            {
                resultIntSb.Insert(0, FNC1_VALUE);
            }
            int unusedBits = buffer.numUnusedBits();
            // the rest of the data, or only the pad bits when AI 90 is all
            if (resultIntSb.Count > 0 || unusedBits > 0)
            {
                Int32[] resultInt = new int[resultIntSb.Count];
                for (int i = 0; i < resultIntSb.Count; i++)
                {
                    resultInt[i] = (int)resultIntSb[i];
                }
                // With nothing queued, CompactionForCC receives an empty array and writes only
                // padding.
                Byte[] compactionResult = CompactionForCC(resultInt, unusedBits);
                if (compactionResult == null)
                {
                    return null;
                }
                buffer.addBits(compactionResult);
            }
            return buffer.getBitStream();
        }

        /// <summary>
        /// Reads up to three leading digits as a number and the uppercase letter after them. It
        /// writes the encodation bits for the rest of the data, then the flag from EncodeHeader11,
        /// then the number and letter in one of two fixed forms, then the rest. Returns null for
        /// four or more digits, for a missing or non-uppercase letter, or on overflow.
        /// </summary>
        private static Byte[] EncodeAi90(ArrayList values, String linkFlag, Int32 maxBits)
        {
            int workValue = 0;
            int checkCount = 0;
            for (int i = 0; i < values.Count; i++)
            {
                // The loop reads values[checkCount] and stops at the first non-digit, so workValue
                // holds the leading digits, for example 12 for "12B".
                int value = (int)values[checkCount];
                if (value < DigitDiff || value > DigitDiff + 9)
                {
                    break;
                }
                workValue *= 10;
                workValue += value - DigitDiff;
                checkCount++;
            }

            //exceed max
            if (checkCount > 3)
            {
                return null;
            }
            if (checkCount >= values.Count)
            {
                return null;
            }
            int linkageIssuer = (int)values[checkCount++];
            if (linkageIssuer < 65 || linkageIssuer > 90)
            {
                return null;
            }

            String linkageMode = LINKAGE0;
            if (values.Count > checkCount)
            {
                linkageMode = SelectAi90Encodation(checkCount, values);
            }

            BitBuffer buffer = new BitBuffer(maxBits);
            buffer.addBits(linkageMode);
            buffer.addBits(linkFlag);
            char[] linkageIssuerList = { 'B', 'D', 'H', 'I', 'J', 'K', 'L', 'N', 'P', 'Q', 'R', 'S', 'T', 'V', 'W', 'Z' };
            int issueValue = -1;
            for (int i = 0; i < linkageIssuerList.Length; i++)
            {
                if (linkageIssuer == linkageIssuerList[i])
                {
                    issueValue = i;
                    break;
                }
            }

            // The short form puts a number below 31 in 5 bits and the letter's index in the
            // 16-letter list in 4 bits, so "12B" gives 01100 0000. Because the short number never
            // reaches 31, the 5-bit 11111 can mark the long form, which puts the number in 10 bits
            // and the letter's distance from 'A' in 5 bits: "123A" gives 11111 0001111011 00000.
            if (workValue < 0x1F && issueValue >= 0x0 && issueValue <= 0xF)
            {
                buffer.addBits(BinaryToCodeword(workValue, 5));
                buffer.addBits(BinaryToCodeword(issueValue, 4));
            }
            else
            {
                buffer.addBits("11111");
                buffer.addBits(BinaryToCodeword(workValue, 10));
                buffer.addBits(BinaryToCodeword(linkageIssuer - 65, 5));
            }

            if (buffer.isOverflow())
            {
                return null;
            }

            // binary
            if (linkageMode.Equals(LINKAGE0))
            {
                // isoFrom stays at values.Count until the first character outside the alphanumeric
                // set. From there on, every character is written in the binary form, even one the
                // alphanumeric set holds.
                int isoFrom = values.Count;
                for (int i = checkCount; i < values.Count; i++)
                {
                    // ISO/IEC 646 from the first character that alphanumeric encodation lacks
                    if (i < isoFrom && !IsEncodableAlphaNumeric((int)values[i]))
                    {
                        buffer.addBits(MODE_TEXT_TO_ALPHA);
                        isoFrom = i;
                    }
                    buffer.addBits(i < isoFrom ? EncodeAlphaNumeric((int)values[i]) : BinaryEncode((int)values[i]));
                }
                // The closing FNC1 uses the alphanumeric form even after a switch to binary; both
                // forms write FNC1 as 01111.
                buffer.addBits(EncodeAlphaNumeric(FNC1_VALUE));
            }
            // numeric
            else if (linkageMode.Equals(LINKAGE10))
            {
                // Digits go in pairs of seven bits. An odd count leaves one digit, which is paired
                // with FNC1; that FNC1 also ends the field.
                for (int i = checkCount; i + 1 < values.Count; i += 2)
                {
                    buffer.addBits(EncodeNumeric((int)values[i], (int)values[i + 1]));
                }
                if (((values.Count - checkCount) % 2) != 0)
                {
                    buffer.addBits(EncodeNumeric((int)values[values.Count - 1], FNC1_VALUE));
                }
            }

            else if (linkageMode.Equals(LINKAGE11))
            {
                // Each character takes the 5- or 6-bit upper-case form, and the field ends with
                // the 5-bit FNC1 value 31.
                for (int i = checkCount; i < values.Count; i++)
                {
                    buffer.addBits(EncodeUpperAlphaNumeric((int)values[i]));
                }
                buffer.addBits(EncodeUpperAlphaNumeric(FNC1_VALUE));
            }

            return buffer.getBitStream();
        }

        /// <summary>
        /// Examines sb from index current onward. Any character outside digits, uppercase letters
        /// and FNC1 gives "0"; digits only give "10". Otherwise, more letters than digits gives
        /// "11" (FNC1 counts as a letter here), and anything else gives "0". Examples: AB1 gives
        /// "11", A12 gives "0", and an empty tail gives "0".
        /// </summary>
        private static String SelectAi90Encodation(int current, ArrayList sb)
        {
            if (sb.Count <= current)
            {
                return LINKAGE0;
            }
            int numberCount = 0;
            int otherCount = 0;
            for (int i = current; i < sb.Count; i++)
            {
                int value = (int)sb[i];
                if (IsEncodableNumeric(value))
                {
                    numberCount++;
                }
                else if (IsEncodableUpperAlphaNumeric(value))
                {
                    otherCount++;
                }
                else
                {
                    return LINKAGE0;
                }
            }
            if (otherCount == 0)
            {
                return LINKAGE10;
            }
            else if (otherCount > numberCount)
            {
                return LINKAGE11;
            }
            return LINKAGE0;
        }
        /// <summary>
        /// Letters take 5 bits ('A' is 00000), digits take 6 bits ('0' becomes 52, 110100), and
        /// FNC1 is the 5-bit 11111; anything else returns null.
        /// </summary>
        private static Byte[] EncodeUpperAlphaNumeric(int ch)
        {
            if (ch >= 65 && ch <= 90)
            {
                return BinaryToCodeword(ch - 65, 5);
            }
            if (ch >= 48 && ch <= 57)
            {
                return BinaryToCodeword(ch + 4, 6);
            }
            if (ch == FNC1_VALUE)
            {
                return BinaryToCodeword(31, 5);
            }
            return null;
        }
        /// <summary>
        /// Accepts exactly the set EncodeUpperAlphaNumeric can write: digits, FNC1 and uppercase
        /// letters.
        /// </summary>
        private static bool IsEncodableUpperAlphaNumeric(int check)
        {
            if (check >= 48 && check <= 57)
            {
                return true;
            }
            if (check == FNC1_VALUE)
            {
                return true;
            }
            if (check >= 65 && check <= 90)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Encodes codewords in a three-state machine that starts numeric: state 0 is numeric,
        /// state 1 alphanumeric and state 2 ISO/IEC 646. A latch writes its bits and steps i back,
        /// so the same codeword is handled again in the new state. Returns null on overflow, or
        /// when a final digit cannot fit.
        /// </summary>
        private static Byte[] CompactionForCC(int[] codewords, int maxBits)
        {
            int latchState = 0;
            BitBuffer buffer = new BitBuffer(maxBits);
            for (int i = 0; i < codewords.Length; i++)
            {
                switch (latchState)
                {
                    //numeric
                    case 0:
                        {
                            if (i < codewords.Length - 1)
                            {
                                int firstCh = codewords[i];
                                int secondCh = codewords[i + 1];
                                bool isTwoDigits = false;
                                if (IsEncodableNumeric(firstCh) && IsEncodableNumeric(secondCh))
                                {
                                    isTwoDigits = true;
                                }
                                // Every accepted pair holds at least one digit, so the value
                                // EncodeNumeric computes stays at or below 127 and fits its seven
                                // bits.
                                if (IsEncodableNumeric(firstCh) && IsFNC1(secondCh))
                                {
                                    isTwoDigits = true;
                                }
                                if (IsFNC1(firstCh) && IsEncodableNumeric(secondCh))
                                {
                                    isTwoDigits = true;
                                }
                                //two num
                                if (isTwoDigits)
                                {
                                    buffer.addBits(EncodeNumeric(firstCh, secondCh));
                                    i++;
                                }
                                else
                                {
                                    // A codeword that cannot pair is read again in alphanumeric
                                    // state after the four-bit latch.
                                    buffer.addBits(MODE_TEXT);
                                    latchState = 1;
                                    i--;
                                }

                            }
                            //last ch
                            else if (IsEncodableNumeric(codewords[i]))
                            {
                                // A lone final digit is written as a digit-and-FNC1 pair when
                                // seven bits are free, takes a four-bit form when four to six bits
                                // are free, and fails below four.
                                int unusedBits = buffer.numUnusedBits();
                                if (unusedBits >= 7)
                                {
                                    buffer.addBits(EncodeNumeric(codewords[i], FNC1_VALUE));
                                }
                                else if (unusedBits >= 4)
                                {
                                    buffer.addBits(BinaryToCodeword(codewords[i] + 1, 4));
                                }
                                else
                                {
                                    return null;
                                }
                            }
                            else
                            {
                                buffer.addBits(MODE_TEXT);
                                latchState = 1;
                                i--;
                            }
                            break;
                        }

                    //text
                    case 1:
                        {
                            int check = codewords[i];
                            if (IsFNC1(check))
                            {
                                buffer.addBits(EncodeAlphaNumeric(check));
                                // FNC1 returns to numeric encodation
                                latchState = 0;
                            }
                            else if (!IsEncodableAlphaNumeric(check))
                            {
                                buffer.addBits(MODE_TEXT_TO_ALPHA);
                                latchState = 2;
                                i--;
                            }
                            else if (CheckNextTwoEncodableNumericOrFNC1(codewords, i))
                            {
                                //Numeric
                                buffer.addBits(MODE_TEXT_TO_NUMERIC);
                                // The three-bit latch back to numeric is written only when
                                // CheckNextTwoEncodableNumericOrFNC1 finds enough digit pairs
                                // ahead; otherwise the character stays in alphanumeric form.
                                latchState = 0;
                                i--;
                            }
                            else
                            {
                                buffer.addBits(EncodeAlphaNumeric(check));
                            }
                            break;
                        }
                    //in asc
                    case 2:
                        {
                            int check = codewords[i];
                            if (IsFNC1(check))
                            {
                                buffer.addBits(BinaryEncode(check));
                                // FNC1 returns to numeric encodation
                                latchState = 0;
                            }
                            else if (CheckNextFourTextCharPair(codewords, i))
                            {
                                //Numeric
                                buffer.addBits(MODE_ALPHA_TO_NUMERIC);
                                // From ISO/IEC 646, the numeric latch wins when the next four
                                // codewords form two numeric pairs and the next ten at most are
                                // all alphanumeric. The alphanumeric latch wins when at least five
                                // remain and the next ten at most are alphanumeric. Otherwise the
                                // character is written in binary form.
                                latchState = 0;
                                i--;
                            }
                            else if (CheckNextMoreThanFourBinaryChar(codewords, i))
                            {
                                //text
                                buffer.addBits(MODE_ALPHA_TO_TEXT);
                                latchState = 1;
                                i--;
                            }
                            else
                            {
                                buffer.addBits(BinaryEncode(check));
                            }
                            break;
                        }
                }
            }
            // Padding: in numeric state the four-bit latch is written first, passed the free-bit
            // count when fewer than four bits remain. The rest is filled with 00100 groups and a
            // final shorter write. Example: 12 free bits in numeric state take 0000, one 00100,
            // then a last 00100 written with a count of 3.
            if (buffer.isOverflow())
            {
                return null;
            }

            int unUsedBitNum = buffer.numUnusedBits();
            if (unUsedBitNum > 0 && latchState == 0)
            {
                if (unUsedBitNum >= 4)
                {
                    buffer.addBits(MODE_TEXT);
                }
                else
                {
                    buffer.addBits(MODE_TEXT, unUsedBitNum);
                }
            }
            unUsedBitNum = buffer.numUnusedBits();
            if (unUsedBitNum > 0)
            {
                for (int i = 0; i < unUsedBitNum / 5; i++)
                {
                    buffer.addBits(MODE_TEXT_TO_ALPHA);
                }
                unUsedBitNum = buffer.numUnusedBits();
                if (unUsedBitNum > 0)
                {
                    buffer.addBits(MODE_TEXT_TO_ALPHA, unUsedBitNum);
                }
            }
            return buffer.getBitStream();
        }
        /// <summary>
        /// Maps a digit to 0 to 9 and anything else, FNC1 included, to 10, then writes first * 11 +
        /// second + 8 in seven bits. Example: '1' and '2' give 21, 0010101; FNC1 then '5' gives
        /// 123, 1111011.
        /// </summary>
        private static Byte[] EncodeNumeric(int firstCh, int secondCh)
        {
            int firstNum = (firstCh < DigitDiff || firstCh > (DigitDiff + 9)) ? 10 : firstCh - DigitDiff;
            int secondNum = (secondCh < DigitDiff || secondCh > (DigitDiff + 9)) ? 10 : secondCh - DigitDiff;
            int result = firstNum * 11 + secondNum + 8;
            Byte[] retResult = new byte[7];
            for (int i = 6; i >= 0; i--)
            {
                retResult[i] = (Byte)(result % 2);
                result /= 2;
            }
            return retResult;
        }
        /// <summary>
        /// True for two codewords that are each a digit or FNC1, but not both FNC1.
        /// </summary>
        private static bool CheckComparableNumericPair(Int32 firstCh, Int32 secondCh)
        {
            if (IsFNC1(firstCh) && IsFNC1(secondCh))
            {
                return false;
            }
            if (IsEncodableNumeric(firstCh) || IsFNC1(firstCh))
            {
                if (IsEncodableNumeric(secondCh) || IsFNC1(secondCh))
                {
                    return true;
                }
            }
            return false;
        }
        private static bool IsEncodableNumeric(Int32 firstCh)
        {
            return !(firstCh < DigitDiff || firstCh > DigitDiff + 9);
        }
        private static bool IsFNC1(Int32 firstCh)
        {
            return firstCh == FNC1_VALUE;
        }
        /// <summary>
        /// The alphanumeric set: digits, FNC1, uppercase letters, '*' and ',' to '/'.
        /// </summary>
        private static bool IsEncodableAlphaNumeric(Int32 firstCh)
        {
            if (firstCh >= DigitDiff && firstCh <= DigitDiff + 9)
            {
                return true;
            }
            if (firstCh == FNC1_VALUE)
            {
                return true;
            }
            if (firstCh >= 65 && firstCh <= 90)
            {
                return true;
            }
            if (firstCh == 42 || (firstCh >= 44 && firstCh <= 47))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts digits, FNC1, letters of both cases, space, '!', '"', '%' to '/', ':' to '?' and
        /// '_'.
        /// </summary>
        private static bool IsEncodableBinary(Int32 ch)
        {
            if (ch >= 48 && ch <= 57)
            {
                return true;
            }
            if (ch == FNC1_VALUE)
            {
                return true;
            }
            if (ch >= 65 && ch <= 90)
            {
                return true;
            }
            if (ch >= 97 && ch <= 122)
            {
                return true;
            }
            if (ch >= 32 && ch <= 34)
            {
                return true;
            }
            if (ch >= 37 && ch <= 47)
            {
                return true;
            }
            if (ch >= 58 && ch <= 63)
            {
                return true;
            }
            if (ch == 95)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Digits take 5 bits, from 5 for '0' to 14, and FNC1 is 15. The other characters take 6
        /// bits: 'A' is 32 (100000) up to 'Z' at 57, then '*', ',', '-', '.' and '/' at 58 to 62.
        /// Anything else returns null.
        /// </summary>
        private static Byte[] EncodeAlphaNumeric(Int32 ch)
        {
            if (ch >= DigitDiff && ch <= DigitDiff + 9)
            {
                return BinaryToCodeword(ch - 43, 5);
            }
            if (ch == FNC1_VALUE)
            {
                return BinaryToCodeword(15, 5);
            }
            if (ch >= 65 && ch <= 90)
            {
                return BinaryToCodeword(ch - 33, 6);
            }
            if (ch == 42)
            {
                return BinaryToCodeword(58, 6);
            }
            if (ch == 44)
            {
                return BinaryToCodeword(59, 6);
            }
            if (ch == 45)
            {
                return BinaryToCodeword(60, 6);
            }
            if (ch == 46)
            {
                return BinaryToCodeword(61, 6);
            }
            if (ch == 47)
            {
                return BinaryToCodeword(62, 6);
            }
            return null;
        }
        /// <summary>
        /// Digits and FNC1 are written as in EncodeAlphaNumeric. Uppercase letters take 7 bits ('A'
        /// is 64), lowercase letters take 7 bits ('a' is 90), and the listed punctuation and space
        /// take 8 bits, from 232 to 252. Anything else returns null.
        /// </summary>
        private static Byte[] BinaryEncode(Int32 ch)
        {
            if (ch >= DigitDiff && ch <= DigitDiff + 9)
            {
                return BinaryToCodeword(ch - 43, 5);
            }
            if (ch == FNC1_VALUE)
            {
                return BinaryToCodeword(15, 5);
            }
            if (ch >= 65 && ch <= 90)
            {
                return BinaryToCodeword(ch - 1, 7);
            }
            if (ch >= 97 && ch <= 122)
            {
                return BinaryToCodeword(ch - 7, 7);
            }
            if (ch == 33)
            {
                return BinaryToCodeword(232, 8);
            }
            if (ch == 34)
            {
                return BinaryToCodeword(233, 8);
            }
            if (ch >= 37 && ch <= 47)
            {
                return BinaryToCodeword(ch + 197, 8);
            }
            if (ch >= 58 && ch <= 63)
            {
                return BinaryToCodeword(ch + 187, 8);
            }
            if (ch == 95)
            {
                return BinaryToCodeword(251, 8);
            }
            if (ch == 32)
            {
                return BinaryToCodeword(252, 8);
            }
            return null;
        }
        /// <summary>
        /// True when numeric encodation can take what follows. With six or more codewords left, the
        /// next three pairs must each be a digit or FNC1, and not two FNC1. With four or five left,
        /// every full pair must pass and an odd last codeword must be a digit. With fewer than four
        /// left, the result is false. Example: 1, 2, 3, 4 left gives true.
        /// </summary>
        private static bool CheckNextTwoEncodableNumericOrFNC1(Int32[] codewords, Int32 start)
        {
            int difference = codewords.Length - start;
            if (difference >= 6)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (!CheckComparableNumericPair(codewords[start + i * 2], codewords[start + i * 2 + 1]))
                    {
                        return false;
                    }
                }

                return true;
            }
            else
            {
                int length = codewords.Length - start;
                if (length >= 4)
                {
                    for (int i = 0; i < length / 2; i++)
                    {
                        if (!CheckComparableNumericPair(codewords[start + i * 2], codewords[start + i * 2 + 1]))
                        {
                            return false;
                        }
                    }
                    if (length % 2 != 0)
                    {
                        if (!IsEncodableNumeric(codewords[codewords.Length - 1]))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Needs at least four codewords left, the next ones (up to ten) all alphanumeric, and the
        /// first four forming two numeric pairs.
        /// </summary>
        private static bool CheckNextFourTextCharPair(Int32[] codewords, Int32 start)
        {
            int difference = codewords.Length - start;
            if (difference < 4)
            {
                return false;
            }

            int maxLoop = 0;
            for (int i = start; i < codewords.Length; i++)
            {
                if (maxLoop++ >= 10)
                {
                    break;
                }
                if (!IsEncodableAlphaNumeric(codewords[i]))
                {
                    return false;
                }
            }
            for (int i = 0; i < 2; i++)
            {
                if (!CheckComparableNumericPair(codewords[start + i * 2], codewords[start + i * 2 + 1]))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// True when at least five codewords remain and the next ones, up to ten, are all in the
        /// alphanumeric set.
        /// </summary>
        private static bool CheckNextMoreThanFourBinaryChar(Int32[] codewords, Int32 start)
        {
            int difference = codewords.Length - start;
            if (difference < 5)
            {
                return false;
            }

            int maxLoop = 0;
            for (int i = start; i < codewords.Length; i++)
            {
                if (maxLoop++ >= 10)
                {
                    break;
                }
                if (!IsEncodableAlphaNumeric(codewords[i]))
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Writes value in size bits, most significant bit first; bits above size are dropped.
        /// Example: 5 in 4 bits gives 0, 1, 0, 1.
        /// </summary>
        private static Byte[] BinaryToCodeword(Int32 value, Int32 size)
        {
            Byte[] returnValue = new Byte[size];
            int i = value;
            for (int j = size - 1; j >= 0; j--)
            {
                returnValue[j] = (Byte)(i % 2);
                i = i / 2;
            }
            return returnValue;
        }

        /// <summary>
        /// Codeword value that stands for FNC1; being negative, it lies outside every character
        /// range the checks test.
        /// </summary>
        private static Int32 FNC1_VALUE = -1;
        /// <summary>
        /// Character code of '0'; subtracting it turns a digit code into its value.
        /// </summary>
        private const Int32 DigitDiff = 48;

        //const for spec encoding
        private static String MODE0 = "0";
        /// <summary>
        /// Method bits that EncodeSymbolBits writes first.
        /// </summary>
        private static String MODE10 = "10";
        private static String MODE11 = "11";
        /// <summary>
        /// Bits for the AI 90 data after its letter: 0 for alphanumeric then binary, 10 for
        /// numeric, 11 for upper-case alphanumeric. EncodeHeader11 also uses the same strings as
        /// the flag for its second element.
        /// </summary>
        private const String LINKAGE0 = "0";
        private const String LINKAGE10 = "10";
        private const String LINKAGE11 = "11";
        /// <summary>
        /// Latch patterns that CompactionForCC writes between states and uses as pad bits.
        /// </summary>
        private const String MODE_TEXT = "0000";
        private const String MODE_TEXT_TO_ALPHA = "00100";
        private const String MODE_TEXT_TO_NUMERIC = "000";
        private const String MODE_ALPHA_TO_NUMERIC = "000";
        private const String MODE_ALPHA_TO_TEXT = "00100";
    }
}
