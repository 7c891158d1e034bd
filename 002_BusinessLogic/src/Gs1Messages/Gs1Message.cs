/*
 * Holds an ordered list of Gs1Element entries, each an AI string plus its data, and flattens them
 * into integer sequences for encoding. Both flattening methods write the character codes of each
 * element's AI and then its data. They insert Fnc1Marker after an element whose AI number appears
 * in VarLenAIArr, unless that element is the last one written. parseElementsToCodewords gets the
 * AI number from getAIValue and returns an int array, while parseElementsToDataSeq converts the AI
 * string itself and returns an ArrayList for a chosen range. Elements come in through the
 * constructors or addElement, and their order is kept in every output.
 */
using System;
using System.Collections;

namespace Gs1Messages
{
    /// <summary>
    /// A helper class which supports common GS1 usage
    /// </summary>
    class Gs1Message
    {
        /// <summary>
        /// Negative, so it can never equal a character code written by the flattening methods,
        /// since those are all non-negative char values; a consumer can tell a separator from data
        /// by this value alone.
        /// </summary>
        internal static int Fnc1Marker = -1;
        /// <summary>
        /// Every entry is cast to Gs1Element when read, so only Gs1Element objects may be stored
        /// here.
        /// </summary>
        ArrayList gs1Elements;

        /// <summary>
        /// Constructor
        /// </summary>
        public Gs1Message()
        {
            gs1Elements = new ArrayList();
        }

        /// <summary>
        /// Copies the references into a new list, so later changes to the caller's list do not
        /// change this message. A null list gives an empty message, and an entry that is not a
        /// Gs1Element throws InvalidCastException at the cast.
        /// </summary>
        public Gs1Message(ArrayList gs1Elements)
        {
            this.gs1Elements = new ArrayList();
            if (gs1Elements == null) { return; }

            for (int i = 0; i < gs1Elements.Count; i++)
            {
                Gs1Element anElem = (Gs1Element)gs1Elements[i];
                this.gs1Elements.Add(anElem);
            }
        }

        /// <summary>
        /// Check if the input Application Identifier is the one which needs FNC1 as a separator
        /// </summary>
        /// <param name="anAI"></param>
        /// <returns></returns>
        internal static bool IsSeparatorAi(int anAI)
        {
            // Linear scan that returns on the first equal entry; parseElementsToDataSeq calls
            // this, while parseElementsToCodewords repeats the same scan inline.
            foreach (int anElem in VarLenAIArr)
            {
                if (anElem == anAI)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the new count, which is one more than the index of the element just added.
        /// </summary>
        public int addElement(Gs1Element anElem)
        {
            this.gs1Elements.Add(anElem);

            return this.gs1Elements.Count;
        }

        public int getElementNum()
        {
            if (this.gs1Elements == null) { return 0; }

            return this.gs1Elements.Count;
        }

        /// <summary>
        /// The index is only checked against Count, so at or past the end the result is null rather
        /// than an exception.
        /// </summary>
        public Gs1Element getElementAtIndex(int idx)
        {
            if (this.gs1Elements.Count > idx)
            {
                return (Gs1Element)this.gs1Elements[idx];
            }

            return null;
        }

        public int[] parseElementsToCodewords()
        {
            return parseElementsToCodewords(0);
        }

        /// <summary>
        /// Returns null for an empty message or when offset is at or past the element count.
        /// Example: AI "10" with data "AB", followed by AI "21" with data "7", gives 49, 48, 65,
        /// 66, -1, 50, 49, 55. The -1 follows "10" because 10 is in VarLenAIArr, and nothing
        /// follows "7" because that element is last.
        /// </summary>
        public int[] parseElementsToCodewords(int offset)
        {
            int totalNum = getElementNum();
            if (totalNum <= 0)
                return null;
            if (offset >= totalNum)
                return null;

            ArrayList aCodewordList = new ArrayList();
            for (int i = offset; i < totalNum; i++)
            {
                Gs1Element anElem = (Gs1Element)gs1Elements[i];
                string anAI = anElem.getAIStr();
                for (int j = 0; j < anAI.Length; j++)
                {
                    aCodewordList.Add((int)anAI[j]);
                }
                string content = anElem.getDataContent();
                for (int j = 0; j < content.Length; j++)
                {
                    aCodewordList.Add((int)content[j]);
                }

                // Not the last element, and its AI is the one element
                // which will need FNC1 to indicate concatenation
                if (i != totalNum - 1)
                {
                    // The AI number comes from getAIValue here, whereas parseElementsToDataSeq
                    // converts getAIStr with Convert.ToInt32.
                    int anAIVal = anElem.getAIValue();
                    for (int j = 0; j < VarLenAIArr.Length; j++)
                    {
                        if (anAIVal == VarLenAIArr[j])
                        {
                            aCodewordList.Add(Fnc1Marker);
                            break;
                        }
                    }
                }
            }

            // The ArrayList holds boxed ints; copying them out gives the caller a plain int array.
            int[] codewords = new int[aCodewordList.Count];
            for (int i = 0; i < aCodewordList.Count; i++)
            {
                codewords[i] = (int)aCodewordList[i];
            }

            return codewords;
        }

        public ArrayList parseElementsToDataSeq(int startIdx)
        {
            if (getElementNum() == 0)
                return null;

            // Counts every element from startIdx to the end of the list, so startIdx must lie
            // between 0 and Count for the indexing in the overload to stay in range.
            int elemNum = this.gs1Elements.Count - startIdx;
            return parseElementsToDataSeq(startIdx, elemNum, true);
        }

        /// <summary>
        /// Walks elemNum elements starting at startIdx, and an elemNum of zero gives an empty list.
        /// The last element of the range never gets a separator, even when more elements follow it
        /// in the list.
        /// </summary>
        public ArrayList parseElementsToDataSeq(int startIdx, int elemNum, bool fFNC1)
        {
            ArrayList valSeq = new ArrayList();
            for (int i = 0; i < elemNum; i++)
            {

                Gs1Element aElem = (Gs1Element)gs1Elements[startIdx + i];

                string aiValue = aElem.getAIStr();
                int j;
                for (j = 0; j < aiValue.Length; j++)
                {
                    valSeq.Add((int)aiValue[j]);
                }

                string content = aElem.getDataContent();
                for (j = 0; j < content.Length; j++)
                {
                    valSeq.Add((int)content[j]);
                }

                if (i < (elemNum - 1))
                {
                    try
                    {
                        // A non-numeric AI makes Convert.ToInt32 throw, and the empty catch
                        // swallows it. That element then simply gets no separator and the walk
                        // continues; an AI such as "021" converts to 21 and is matched as 21.
                        int ai = Convert.ToInt32(aiValue);
                        if (IsSeparatorAi(ai))
                        {
                            valSeq.Add(Fnc1Marker);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return valSeq;
        }

        /////////////////////////////////////////////////////
        // Definitions
        /////////////////////////////////////////////////////
        static int[] VarLenAIArr = { 10, 21, 22, 240, 241, 242, 243, 250, 251, 253, 254, 255,
                                    30, 37, 3900, 3901, 3902, 3903, 3904, 3905, 3906, 3907, 3908, 3909, 3910, 3911, 3912, 3913, 3914,
                                                    3915, 3916, 3917, 3918, 3919, 3920, 3921, 3922, 3923, 3924, 3925, 3926, 3927, 3928, 3929,
                                                    3930, 3931, 3932, 3933, 3934, 3935, 3936, 3937, 3938, 3939,
                                    400, 401, 402, 403, 420, 421, 422, 423, 424, 425, 426, 427,
                                    7001, 7002, 7003, 7004, 7030, 7031, 7032, 7033, 7034, 7035, 7036, 7037, 7038, 7039,
                                    710, 711, 712,
                                    8001, 8002, 8003, 8004, 8005, 8006, 8007, 8008, 8017, 8018, 8019, 8020,
                                    8100, 8101, 8102, 8110, 8200,
                                    90, 91, 92, 93, 94, 95, 96, 97, 98, 99};

    }
}
