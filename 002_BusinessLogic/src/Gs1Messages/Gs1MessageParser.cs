/*
 * Parses bracketed GS1 text such as "(01)...(10)..." into a Gs1Message. parseStringToGS1Message
 * turns each character into its code and hands the sequence to BuildMessage. BuildMessage walks
 * the sequence once, collecting characters inside parentheses as the AI and characters after ')'
 * as that AI's data. Each completed AI/data pair is checked by isValidData, which looks the AI up
 * in AiDataLengths through FindAiIndex and compares the data length. Any syntax or length failure
 * makes the whole parse return null. isValidGS1Message is a separate quick check that looks only
 * at the first value.
 */
using System;

namespace Gs1Messages
{
    /// <summary>
    /// A helper class which supports common GS1 usage
    /// </summary>
    class Gs1MessageParser
    {
        /// <summary>
        /// Only two things are checked: the sequence is not empty, and its first value is 40, the
        /// code of '('. Nothing after the first value is inspected, so a sequence that passes here
        /// can still be rejected by BuildMessage.
        /// </summary>
        public static bool isValidGS1Message(int[] srcValSeq)
        {
            if (srcValSeq == null || srcValSeq.Length == 0)
            {
                return false;
            }

            if (srcValSeq[0] != 40)     // The first char, "("
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// It will accept GS1 message with parenthersis, but you have to ensure the syntax is correct.
        /// </summary>
        /// <param name="inputMessage"></param>
        /// <returns></returns>
        public static Gs1Message parseStringToGS1Message(string inputMessage)
        {
            if (inputMessage == null || inputMessage.Length == 0)
            {
                return null;
            }

            // Each UTF-16 char becomes its numeric code, for example '(' becomes 40, so
            // BuildMessage can compare against 0x28 and 0x29.
            int[] valSeq = new int[inputMessage.Length];
            for (int i = 0; i < valSeq.Length; i++)
            {
                valSeq[i] = (int)inputMessage[i];
            }

            return BuildMessage(valSeq);
        }

        /// <summary>
        /// A '(' starts collecting AI characters, a ')' switches to collecting data, and the next
        /// '(' closes the pending pair. Example: "(01)12345678901231(10)AB" adds AI "01" with its
        /// 14 data characters at the second '(' once the length check passes. The element "10" with
        /// "AB" is then added after the loop, because "10" has no fixed length in AiDataLengths.
        /// </summary>
        internal static Gs1Message BuildMessage(int[] aValSeq)
        {
            if (aValSeq == null || aValSeq.Length == 0)
            {
                return null;
            }

            // A sequence not starting with '(' would begin with data that has no AI, so it is
            // rejected before any parsing.
            if (aValSeq[0] != 40)
            {
                return null;
            }

            Gs1Message message = new Gs1Message();
            string anAIStr = "";
            string aContentStr = "";
            // True between '(' and ')'; it decides whether the next ordinary character goes to the
            // AI buffer or the data buffer.
            bool inAi = false;
            for (int i = 0; i < aValSeq.Length; i++)
            {
                int ch = aValSeq[i];
                if (ch == 0x28)     // '('
                {
                    // A pair is flushed only when something was collected, so a '(' at the start
                    // or right after another '(' just re-enters AI mode.
                    if (!anAIStr.Equals("") || !aContentStr.Equals(""))
                    {
                        // AI and data must both be present: "(01)(10)AB" fails here because "01"
                        // has no data, and "()AB(10)X" fails because "AB" has no AI.
                        if (!anAIStr.Equals("") && !aContentStr.Equals(""))
                        {
                            if (isValidData(anAIStr, aContentStr))
                            {
                                message.addElement(new Gs1Element(anAIStr, aContentStr));
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }

                        // The buffers are cleared only after a successful flush, so each new
                        // element starts from empty strings.
                        anAIStr = "";
                        aContentStr = "";
                    }

                    inAi = true;
                }
                else if (ch == 0x29)    // ')'
                {
                    // A ')' only leaves AI mode and is never stored; a second ')' in a row has no
                    // further effect.
                    inAi = false;
                }
                else
                {
                    if (inAi)
                    {
                        anAIStr += (char)ch;
                    }
                    else
                    {
                        aContentStr += (char)ch;
                    }
                }
            }

            // The last pair has no following '(' to flush it, so it is handled here after the
            // loop.
            if (!inAi)
            {
                // If the final AI has no data, nothing is added and the message built so far is
                // returned; "(01)" alone gives a message with no elements.
                if (!anAIStr.Equals("") && !aContentStr.Equals(""))
                {
                    if (isValidData(anAIStr, aContentStr))
                    {
                        message.addElement(new Gs1Element(anAIStr, aContentStr));
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                // Input that ends inside an AI, such as "(01)12(10", returns null.
                return null;
            }

            return message;
        }

        /// <summary>
        /// Returns true when the AI is not found in AiDataLengths or its listed length is 0, which
        /// allows any length. Otherwise the data must have exactly the listed length: AI "11" lists
        /// 6, so "123456" passes and "1234567" fails.
        /// </summary>
        private static bool isValidData(String aiStr, String dataStr)
        {
            if (aiStr == null || aiStr.Length == 0)
            {
                return false;
            }
            if (dataStr == null)
            {
                return false;
            }

            try
            {
                int aiIdx = FindAiIndex(aiStr);
                if (aiIdx != -1)
                {
                    // The length column is stored as text and parsed here; a parse failure is
                    // caught below and rejects the data.
                    int dataLen = int.Parse(AiDataLengths[aiIdx][1]);
                    return ((dataLen == 0) || (dataLen == dataStr.Length));
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first table index whose pattern matches, or -1. A pattern matches when it
        /// equals the AI exactly. It also matches when it ends in 'x', has the AI's length, agrees
        /// on every earlier character, and the AI's last character is a digit. Example: "3103"
        /// matches "310x", while "310A" and "31034" do not.
        /// </summary>
        private static int FindAiIndex(String aiStr)
        {
            if (aiStr == null || aiStr.Length == 0)
            {
                return -1;
            }

            for (int i = 0; i < AiDataLengths.Length; i++)
            {
                // Lengths must agree first, so a four-character AI is tested only against
                // four-character patterns.
                if (aiStr.Length == AiDataLengths[i][0].Length)
                {
                    if (AiDataLengths[i][0].Equals(aiStr))
                    {
                        return i;
                    }
                    else  // check if the digits
                    {
                        // An 'x' in the last place of a pattern stands for any digit in the AI's
                        // last place.
                        if (AiDataLengths[i][0][AiDataLengths[i][0].Length - 1] == 'x')
                        {
                            bool isValid = true;
                            for (int j = 0; j < AiDataLengths[i][0].Length - 1; j++)
                            {
                                if (aiStr[j] != AiDataLengths[i][0][j])
                                {
                                    isValid = false;
                                    break;
                                }
                            }

                            if (isValid &&
                                    aiStr[aiStr.Length - 1] >= '0' &&
                                    aiStr[aiStr.Length - 1] <= '9')
                            {
                                return i;
                            }
                        }
                    }
                }
            }

            // An AI absent from the table yields -1, which isValidData treats as accepted.
            return -1;
        }

        ////////////////////////////////////////////////
        // Definitions
        ////////////////////////////////////////////////
        static String[][] AiDataLengths = {  new String[]{"00","18"}, new String[]{"01","14"}, new String[]{"02","14"},
                                        new String[]{"10","0"}, new String[]{"11","6"}, new String[]{"12","6"},
                                        new String[]{"13","6"}, new String[]{"15","6"}, new String[]{"17","6"},
                                        new String[]{"20","2"}, new String[]{"21","0"}, new String[]{"22","0"},
                                        new String[]{"240","0"}, new String[]{"241","0"}, new String[]{"242","0"},
                                        new String[]{"243","0"}, new String[]{"250","0"}, new String[]{"251","0"},
                                        new String[]{"253","0"}, new String[]{"254","0"}, new String[]{"255","0"},
                                        new String[]{"30","0"},
                                        new String[]{"310x","6"}, new String[]{"311x","6"}, new String[]{"312x","6"},
                                        new String[]{"313x","6"}, new String[]{"314x","6"}, new String[]{"315x","6"},
                                        new String[]{"316x","6"}, new String[]{"320x","6"}, new String[]{"321x","6"},
                                        new String[]{"322x","6"}, new String[]{"323x","6"}, new String[]{"324x","6"},
                                        new String[]{"325x","6"}, new String[]{"326x","6"}, new String[]{"327x","6"},
                                        new String[]{"328x","6"}, new String[]{"329x","6"}, new String[]{"330x","6"},
                                        new String[]{"331x","6"}, new String[]{"332x","6"}, new String[]{"333x","6"},
                                        new String[]{"334x","6"}, new String[]{"335x","6"}, new String[]{"336x","6"},
                                        new String[]{"337x","6"}, new String[]{"340x","6"}, new String[]{"341x","6"},
                                        new String[]{"343x","6"}, new String[]{"344x","6"}, new String[]{"345x","6"},
                                        new String[]{"346x","6"}, new String[]{"347x","6"}, new String[]{"348x","6"},
                                        new String[]{"349x","6"}, new String[]{"350x","6"}, new String[]{"351x","6"},
                                        new String[]{"352x","6"}, new String[]{"353x","6"}, new String[]{"354x","6"},
                                        new String[]{"355x","6"}, new String[]{"356x","6"}, new String[]{"357x","6"},
                                        new String[]{"360x","6"}, new String[]{"361x","6"}, new String[]{"362x","6"},
                                        new String[]{"363x","6"}, new String[]{"364x","6"}, new String[]{"365x","6"},
                                        new String[]{"366x","6"}, new String[]{"367x","6"}, new String[]{"368x","6"},
                                        new String[]{"369x","6"},
                                        new String[]{"37","0"},
                                        new String[]{"390x","0"}, new String[]{"391x","0"}, new String[]{"392x","0"},
                                        new String[]{"393x","0"}, new String[]{"400","0"}, new String[]{"401","0"},
                                        new String[]{"402","0"}, new String[]{"403","0"}, new String[]{"410","13"},
                                        new String[]{"411","13"}, new String[]{"412","13"}, new String[]{"413","13"},
                                        new String[]{"414","13"}, new String[]{"415","13"}, new String[]{"420","0"} };
    }
}
