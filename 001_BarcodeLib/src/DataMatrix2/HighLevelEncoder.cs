/*
 * Converts a BarcodeMessage into codewords in a fixed-size buffer, using either one mode chosen by
 * sysMode or switching modes as the data goes. Modes 1–6 dispatch to ASCII (through EciEncoder),
 * C40, Text, X12, EDIFACT and Base256 encoders. processMessage filters the values and writes the
 * leading control codewords. In automatic mode it then repeatedly asks a Count…Run method how many
 * characters stay in the current mode; that method also sets currentMode for the next segment from
 * LookAheadMode's cost estimate. Callers set sysMode, call processMessage, then read getValues,
 * getLength and the end-of-data getters.
 */
using System;
using Barcodes3;

namespace DataMatrix2
{
    internal class HighLevelEncoder
    {
        /// <summary>
        /// 0 selects automatic switching; 1–6 forces one mode for the whole message.
        /// </summary>
        public int sysMode;

        /// <summary>
        /// Capacity is CodewordBufferSize; AddCodeword does no bounds check, so writing past it
        /// throws IndexOutOfRangeException.
        /// </summary>
        private int[] codewords;

        private int codewordCount;

        /// <summary>
        /// Message values left after processMessage drops the AI marker values.
        /// </summary>
        private int[] messageValues;

        /// <summary>
        /// Mode the automatic loop uses for the next segment; a Count…Run method changes it when it
        /// ends a run.
        /// </summary>
        private int currentMode;

        private ControlItemList controlItems;

        /// <summary>
        /// Characters in the final EDIFACT group, 1–4, set only when the message ends in EDIFACT.
        /// </summary>
        private int edifactCharsInLastTriplet;

        /// <summary>
        /// Index of a codeword holding a standalone EDIFACT unlatch; -1 until a non-final EDIFACT
        /// segment with a multiple of four characters is encoded.
        /// </summary>
        private int edifactUnlatchPos = -1;

        /// <summary>
        /// Mode at the end of data: stays 1 unless the final segment is C40 (2), Text (3) or
        /// EDIFACT (5).
        /// </summary>
        private int endMode = 1;

        public HighLevelEncoder()
        {
            // sysMode is 0 when Reset runs here, so currentMode starts at 1.
            sysMode = 0;
            codewords = new int[CodewordTools.CodewordBufferSize];
            Reset();
        }

        /// <summary>
        /// codewordCount is cleared only here, and the constructor is the only caller.
        /// </summary>
        private void Reset()
        {
            codewordCount = 0;
            messageValues = null;
            controlItems = null;
            switch (sysMode)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    currentMode = sysMode;
                    break;

                default:
                    currentMode = 1;
                    break;
            }
        }

        /// <summary>
        /// Returns the buffer itself; only the first getLength() entries hold codewords.
        /// </summary>
        public int[] getValues()
        {
            return codewords;
        }

        public int getLength()
        {
            return codewordCount;
        }

        public int getEndMode()
        {
            return endMode;
        }

        public int getEDIFACT_charInLastTriplet()
        {
            return edifactCharsInLastTriplet;
        }

        public int getEdifactUnlatchPos()
        {
            return edifactUnlatchPos;
        }

        public void processMessage(BarcodeMessage userInput)
        {
            // AI marker values in both ranges are dropped; every other value, the GS1 separator
            // included, is copied in order.
            int[] values = userInput.getValidMsgValSeq(true);
            int[] filtered = new int[values.Length];
            int count = 0;
            for (int index = 0; index < values.Length; index++)
            {
                if (values[index] >= BarcodeMessage.AiMarker2 && values[index] <= BarcodeMessage.AiMarker7)
                {
                    continue;
                }
                if (values[index] >= BarcodeMessage.FirstAiMarker2 && values[index] <= BarcodeMessage.FirstAiMarker7)
                {
                    continue;
                }
                if (values[index] == BarcodeMessage.Gs1Separator)
                {
                    filtered[count++] = BarcodeMessage.Gs1Separator;
                }
                else
                {
                    filtered[count++] = values[index];
                }
            }
            messageValues = new int[count];
            Array.Copy(filtered, 0, messageValues, 0, count);
            controlItems = userInput.getCtrlFuncMgr();
            // Both paths get start 0, so the count passed on also serves as the absolute end index
            // in the run counters.
            if (sysMode == 0)
            {
                EncodeAuto(messageValues, 0, messageValues.Length, userInput);
            }
            else
            {
                EncodeWithMode(messageValues, 0, messageValues.Length, sysMode, userInput);
            }
        }

        /// <summary>
        /// Writes reader initialisation or macro, structured append, and FNC1 codewords in that
        /// order, then encodes the whole range in one mode. A mode outside 1–6 leaves only those
        /// leading codewords.
        /// </summary>
        private void EncodeWithMode(int[] values, int start, int count, int mode, BarcodeMessage message)
        {
            AddLeadingControl();
            AddStructuredAppend();
            AddFnc1(message);
            switch (mode)
            {
                case 1:
                    EncodeAsciiSegment(values, start, count);
                    break;
                case 2:
                    EncodeC40Segment(values, start, count);
                    break;
                case 3:
                    EncodeTextSegment(values, start, count);
                    break;
                case 4:
                    EncodeX12Segment(values, start, count);
                    break;
                case 5:
                    EncodeEdifactSegment(values, start, count);
                    break;
                case 6:
                    EncodeBase256Segment(values, start, count);
                    break;
            }
        }

        /// <summary>
        /// Always begins in ASCII. Each pass encodes one segment from the current position, and its
        /// Count…Run call may set currentMode so the next pass latches into another mode. Example:
        /// if CountAsciiRun stops at index 5 after picking mode 2, indices 0–4 are ASCII and the
        /// next pass starts C40 at index 5.
        /// </summary>
        private void EncodeAuto(int[] values, int start, int count, BarcodeMessage message)
        {
            int done = 0;
            AddLeadingControl();
            AddStructuredAppend();
            AddFnc1(message);
            currentMode = 1;
            while (done < count)
            {
                int segmentStart = start + done;
                int segmentLength = 0;
                switch (currentMode)
                {
                    case 1:
                        segmentLength = CountAsciiRun(values, segmentStart, count);
                        EncodeAsciiSegment(values, segmentStart, segmentLength);
                        break;
                    case 2:
                        segmentLength = CountC40Run(values, segmentStart, count);
                        EncodeC40Segment(values, segmentStart, segmentLength);
                        break;
                    case 3:
                        segmentLength = CountTextRun(values, segmentStart, count);
                        EncodeTextSegment(values, segmentStart, segmentLength);
                        break;
                    case 4:
                        segmentLength = CountX12Run(values, segmentStart, count);
                        EncodeX12Segment(values, segmentStart, segmentLength);
                        break;
                    case 5:
                        segmentLength = CountEdifactRun(values, segmentStart, count);
                        EncodeEdifactSegment(values, segmentStart, segmentLength);
                        break;
                    case 6:
                        segmentLength = CountBase256Run(values, segmentStart, count);
                        EncodeBase256Segment(values, segmentStart, segmentLength);
                        break;
                }
                done += segmentLength;
            }
        }

        /// <summary>
        /// At most one of reader initialisation, Macro 05 or Macro 06 is written, checked in that
        /// order, and only when the control item is at position 0.
        /// </summary>
        private void AddLeadingControl()
        {
            ControlItem item = controlItems.getCtrlItem(BarcodeMessage.ReaderInitCtrl);
            if (item != null && item.getPos() == 0)
            {
                AddCodeword(CodewordTools.ReaderInitCodeword);
                return;
            }
            item = controlItems.getCtrlItem(BarcodeMessage.Macro05Ctrl);
            if (item != null && item.getPos() == 0)
            {
                AddCodeword(CodewordTools.Macro05Codeword);
                return;
            }
            item = controlItems.getCtrlItem(BarcodeMessage.Macro06Ctrl);
            if (item != null && item.getPos() == 0)
            {
                AddCodeword(CodewordTools.Macro06Codeword);
            }
        }

        private void AddStructuredAppend()
        {
            ControlItem macroItem = controlItems.getMacroCtrlItem();
            if (macroItem != null)
            {
                // The control value holds the symbol position in its upper 16 bits and the total
                // count in the lower 16.
                int position = (macroItem.getValue() >> 16) & 0xffff;
                int total = macroItem.getValue() & 0xffff;
                // Example: position 1 of 3 gives (1 << 4) + 16 − 2 = 30.
                int sequence = (position % 16 << 4) + 16 - (total - 1) % 16;
                AddCodeword(CodewordTools.StructuredAppendCodeword);
                AddCodeword(sequence);
                ControlItem fileIdItem = controlItems.getFileIdCtrlItem();
                int fileId = 0;
                if (fileIdItem != null)
                {
                    fileId = fileIdItem.getValue();
                }
                // The file id is split into two base-254 digits, each plus one, so 1000 gives 4
                // and 239; a missing file id item gives 1 and 1.
                AddCodeword(fileId / 254 + 1);
                AddCodeword(fileId % 254 + 1);
            }
        }

        private void AddFnc1(BarcodeMessage message)
        {
            if (message.getFeatureSupport().isFNC1In1stPos())
            {
                AddCodeword(CodewordTools.Fnc1Codeword);
            }
        }

        private void EncodeAsciiSegment(int[] values, int start, int count)
        {
            // EciEncoder receives the control items too, and its result is length-prefixed like
            // the other encoders'.
            int[] encoded = EciEncoder.EncodeEciCodewords(values, start, count, controlItems);
            AddCodewords(encoded, false);
        }

        private void EncodeC40Segment(int[] values, int start, int count)
        {
            // True when this segment runs to the end of the message values, which is what sets
            // endMode.
            bool isLast = values.Length <= start + count;
            int[] encoded = C40Encoder.EncodeC40(values, start, count, controlItems);
            if (isLast)
            {
                endMode = 2;
            }
            // The latch goes before the segment's codewords, including the first segment of a
            // forced C40 message.
            AddCodeword(CodewordTools.C40LatchCodeword);
            AddCodewords(encoded, false);
        }

        private void EncodeTextSegment(int[] values, int start, int count)
        {
            bool isLast = values.Length <= start + count;
            int[] encoded = TextEncoder.EncodeText(values, start, count, controlItems);
            if (isLast)
            {
                endMode = 3;
            }
            AddCodeword(CodewordTools.TextLatchCodeword);
            AddCodewords(encoded, false);
        }

        private void EncodeX12Segment(int[] values, int start, int count)
        {
            int[] encoded = X12Encoder.EncodeX12(values, start, count);
            AddCodeword(CodewordTools.X12LatchCodeword);
            AddCodewords(encoded, false);
        }

        private void EncodeEdifactSegment(int[] values, int start, int count)
        {
            bool isLast = values.Length <= start + count;
            int[] encoded = EdifactEncoder.EncodeEdifact(values, start, count, isLast);
            if (isLast)
            {
                endMode = 5;
                // 9 characters give 1 and 8 give 4; an empty segment leaves 0.
                edifactCharsInLastTriplet = count % 4;
                if (count > 0 && edifactCharsInLastTriplet == 0)
                {
                    edifactCharsInLastTriplet = 4;
                }
            }
            else if (count % 4 == 0)
            {
                // With a multiple of four characters, the unlatch gets a codeword of its own after
                // the latch and count/4 × 3 data codewords; current length 3 and 8 characters give
                // index 10.
                edifactUnlatchPos = getLength() + 1 + count / 4 * 3;
            }
            AddCodeword(CodewordTools.EdifactLatchCodeword);
            AddCodewords(encoded, false);
        }

        private void EncodeBase256Segment(int[] values, int start, int count)
        {
            // Index the first Base256 codeword will occupy, one past the latch written next.
            int position = getLength() + 1;
            int[] encoded = ByteCompactionEncoder.EncodeByteCodewords(values, start, count, position);
            AddCodeword(CodewordTools.Base256LatchCodeword);
            AddCodewords(encoded, false);
        }

        /// <summary>
        /// end is an absolute index, and a pair of digits is passed over as a unit. At any other
        /// character the cost estimate is consulted, and the run ends when it names another mode.
        /// X12 or EDIFACT is taken only if the current character fits that mode. The returned
        /// length excludes that character, which starts the next segment.
        /// </summary>
        private int CountAsciiRun(int[] values, int start, int end)
        {
            int index = start;
            for (; index < end; index++)
            {
                if (index < end - 1 && IsDigit(values[index]) && IsDigit(values[index + 1]))
                {
                    index++;
                    continue;
                }
                int nextMode = LookAheadMode(values, index, end);
                if (nextMode != currentMode && (nextMode != 4 || IsX12(values[index])) && (nextMode != 5 || IsEdifact(values[index])))
                {
                    currentMode = nextMode;
                    break;
                }
            }
            return index - start;
        }

        private int CountC40Run(int[] values, int start, int end)
        {
            int index = start;
            for (; index < end; index++)
            {
                // Every value 0–255 and the GS1 separator can be written in C40, so only other
                // values can end the run.
                if (values[index] == BarcodeMessage.Gs1Separator || (values[index] >= 0 && values[index] <= 255))
                {
                    continue;
                }
                int nextMode = LookAheadMode(values, index, end);
                if (nextMode != currentMode)
                {
                    currentMode = nextMode;
                    break;
                }
            }
            return index - start;
        }

        private int CountTextRun(int[] values, int start, int end)
        {
            int index = start;
            for (; index < end; index++)
            {
                // Same rule as the C40 run: only values outside 0–255, other than the GS1
                // separator, can end it.
                if (values[index] == BarcodeMessage.Gs1Separator || (values[index] >= 0 && values[index] <= 255))
                {
                    continue;
                }
                int nextMode = LookAheadMode(values, index, end);
                if (nextMode != currentMode)
                {
                    currentMode = nextMode;
                    break;
                }
            }
            return index - start;
        }

        /// <summary>
        /// The run lasts while characters fit X12. At the first one that doesn't, the estimated
        /// mode is used if it differs and, for EDIFACT, fits the character; otherwise the next
        /// segment is ASCII.
        /// </summary>
        private int CountX12Run(int[] values, int start, int end)
        {
            int index = start;
            for (; index < end; index++)
            {
                if (!IsX12(values[index]))
                {
                    int nextMode = LookAheadMode(values, index, end);
                    if (nextMode != currentMode && (nextMode != 5 || IsEdifact(values[index])))
                    {
                        currentMode = nextMode;
                        break;
                    }
                    currentMode = 1;
                    break;
                }
            }
            return index - start;
        }

        /// <summary>
        /// Mirrors CountX12Run with EDIFACT's range, requiring the character to fit X12 before
        /// switching to X12.
        /// </summary>
        private int CountEdifactRun(int[] values, int start, int end)
        {
            int index = start;
            for (; index < end; index++)
            {
                if (!IsEdifact(values[index]))
                {
                    int nextMode = LookAheadMode(values, index, end);
                    if (nextMode != currentMode && (nextMode != 4 || IsX12(values[index])))
                    {
                        currentMode = nextMode;
                        break;
                    }
                    currentMode = 1;
                    break;
                }
            }
            return index - start;
        }

        /// <summary>
        /// Byte values 0–255 continue the run. The first value outside that range switches to the
        /// estimated mode, or to ASCII if the estimate stays Base256.
        /// </summary>
        private int CountBase256Run(int[] values, int start, int end)
        {
            int index = start;
            for (; index < end; index++)
            {
                if (values[index] < 0 || values[index] > 255)
                {
                    int nextMode = LookAheadMode(values, index, end);
                    if (nextMode != currentMode)
                    {
                        currentMode = nextMode;
                        break;
                    }
                    currentMode = 1;
                    break;
                }
            }
            return index - start;
        }

        /// <summary>
        /// Estimates the codewords each mode needs from start onward and returns the cheapest: 1
        /// ASCII, 2 C40, 3 Text, 4 X12, 5 EDIFACT, 6 Base256. The current mode starts at 0 and the
        /// others at their latch cost, which is one higher when not in ASCII.
        /// </summary>
        private int LookAheadMode(int[] values, int start, int end)
        {
            float asciiCost = 0f;
            float c40Cost = 1f;
            float textCost = 1f;
            float x12Cost = 1f;
            float edifactCost = 1f;
            float base256Cost = 1.25f;
            if (currentMode != 1)
            {
                asciiCost = 1f;
                c40Cost = 2f;
                textCost = 2f;
                x12Cost = 2f;
                edifactCost = 2f;
                base256Cost = 2.25f;
            }
            switch (currentMode)
            {
                case 2:
                    c40Cost = 0f;
                    break;
                case 3:
                    textCost = 0f;
                    break;
                case 4:
                    x12Cost = 0f;
                    break;
                case 5:
                    edifactCost = 0f;
                    break;
                case 6:
                    base256Cost = 0f;
                    break;
            }
            for (int index = start; index < end;)
            {
                int value = values[index++];
                // A digit adds half a codeword, since two digits share one. Any other character
                // first rounds up to a whole codeword, then adds 1, or 2 for values 128–255.
                asciiCost = ((!IsDigit(value)) ? ((!IsExtendedAscii(value)) ? ((float)Math.Ceiling(asciiCost) + 1f) : ((float)Math.Ceiling(asciiCost) + 2f)) : (asciiCost + 0.5f));
                // The three-value modes add 2/3 per native character. C40 and Text add 4/3 for a
                // shifted character and 8/3 for 128–255; X12 and EDIFACT charge more for
                // characters they cannot hold.
                c40Cost = ((!IsC40Native(value)) ? ((!IsExtendedAscii(value)) ? (c40Cost + 1.3333334f) : (c40Cost + 2.6666667f)) : (c40Cost + 0.6666667f));
                textCost = ((!IsTextNative(value)) ? ((!IsExtendedAscii(value)) ? (textCost + 1.3333334f) : (textCost + 2.6666667f)) : (textCost + 0.6666667f));
                x12Cost = ((!IsX12(value)) ? ((!IsExtendedAscii(value)) ? (x12Cost + 3.3333333f) : (x12Cost + 4.3333335f)) : (x12Cost + 0.6666667f));
                edifactCost = ((!IsEdifact(value)) ? ((!IsExtendedAscii(value)) ? (edifactCost + 3.25f) : (edifactCost + 4.25f)) : (edifactCost + 0.75f));
                // Base256 adds one per byte, and four for the FNC1, structured append or reader
                // initialisation codeword values or the GS1 separator.
                base256Cost = ((!IsSpecialCodeword(value)) ? ((value != BarcodeMessage.Gs1Separator) ? (base256Cost + 1f) : (base256Cost + 4f)) : (base256Cost + 4f));
                // No decision is made until at least four characters have been costed.
                if (index - start < 4)
                {
                    continue;
                }
                // A mode wins only when it leads every other mode by at least one codeword. ASCII
                // wins its ties, C40 wins a tie with X12, and Base256 wins a tie with ASCII.
                float threshold = asciiCost + 1f;
                if (threshold <= c40Cost && threshold <= textCost && threshold <= x12Cost && threshold <= edifactCost && threshold <= base256Cost)
                {
                    return 1;
                }
                threshold = base256Cost + 1f;
                if (threshold <= asciiCost && threshold < c40Cost && threshold < textCost && threshold < x12Cost && threshold < edifactCost)
                {
                    return 6;
                }
                threshold = edifactCost + 1f;
                if (threshold < asciiCost && threshold < c40Cost && threshold < textCost && threshold < x12Cost && threshold < base256Cost)
                {
                    return 5;
                }
                threshold = textCost + 1f;
                if (threshold < asciiCost && threshold < c40Cost && threshold < x12Cost && threshold < edifactCost && threshold < base256Cost)
                {
                    return 3;
                }
                threshold = x12Cost + 1f;
                if (threshold < asciiCost && threshold < c40Cost && threshold < textCost && threshold < edifactCost && threshold < base256Cost)
                {
                    return 4;
                }
                threshold = c40Cost + 1f;
                if (threshold < asciiCost && threshold < textCost && threshold < edifactCost && threshold < base256Cost && threshold <= x12Cost)
                {
                    return 2;
                }
            }
            // At end of data the costs are truncated and compared, and C40 is the fallback.
            // Example in ASCII mode with "ABCD": costs 4, 3.67, 6.33, 3.67, 4 and 5.25 truncate to
            // 4, 3, 6, 3, 4 and 5. None of ASCII, Base256, EDIFACT, Text or X12 wins strictly, so
            // C40 is returned.
            int[] costs = new int[6]
            {
                (int)asciiCost,
                (int)c40Cost,
                (int)textCost,
                (int)x12Cost,
                (int)edifactCost,
                (int)base256Cost
            };
            if (costs[0] <= costs[1] && costs[0] <= costs[2] && costs[0] <= costs[3] && costs[0] <= costs[4] && costs[0] <= costs[5])
            {
                return 1;
            }
            if (costs[5] < costs[0] && costs[5] < costs[1] && costs[5] < costs[2] && costs[5] < costs[3] && costs[5] < costs[4])
            {
                return 6;
            }
            if (costs[4] < costs[0] && costs[4] < costs[1] && costs[4] < costs[2] && costs[4] < costs[3] && costs[4] < costs[5])
            {
                return 5;
            }
            if (costs[2] < costs[0] && costs[2] < costs[1] && costs[2] < costs[3] && costs[2] < costs[4] && costs[2] < costs[5])
            {
                return 3;
            }
            if (costs[3] < costs[0] && costs[3] < costs[1] && costs[3] < costs[2] && costs[3] < costs[4] && costs[3] < costs[5])
            {
                return 4;
            }
            return 2;
        }

        private bool IsDigit(int value)
        {
            if (value >= 48)
            {
                return value <= 57;
            }
            return false;
        }

        private bool IsExtendedAscii(int value)
        {
            if (value >= 128)
            {
                return value <= 255;
            }
            return false;
        }

        /// <summary>
        /// Space, digits and A–Z.
        /// </summary>
        private bool IsC40Native(int value)
        {
            if ((value < 48 || value > 57) && (value < 65 || value > 90))
            {
                return value == 32;
            }
            return true;
        }

        /// <summary>
        /// Space, digits and a–z.
        /// </summary>
        private bool IsTextNative(int value)
        {
            if ((value < 48 || value > 57) && (value < 97 || value > 122))
            {
                return value == 32;
            }
            return true;
        }

        /// <summary>
        /// Digits, A–Z, space, 13, 42 and 62.
        /// </summary>
        private bool IsX12(int value)
        {
            if ((value < 48 || value > 57) && (value < 65 || value > 90) && value != 32 && value != 13 && value != 42)
            {
                return value == 62;
            }
            return true;
        }

        /// <summary>
        /// Values 32–94.
        /// </summary>
        private bool IsEdifact(int value)
        {
            if (value >= 32)
            {
                return value <= 94;
            }
            return false;
        }

        private bool IsSpecialCodeword(int value)
        {
            if (value != CodewordTools.Fnc1Codeword && value != CodewordTools.StructuredAppendCodeword)
            {
                return value == CodewordTools.ReaderInitCodeword;
            }
            return true;
        }

        private void AddCodeword(int codeword)
        {
            codewords[codewordCount++] = codeword;
        }

        /// <summary>
        /// With isPlain false, values[0] is the count and the codewords follow from index 1, the
        /// layout the mode encoders return; every call here passes false.
        /// </summary>
        private void AddCodewords(int[] values, bool isPlain)
        {
            if (isPlain)
            {
                for (int index = 0; index < values.Length; index++)
                {
                    AddCodeword(values[index]);
                }
                return;
            }
            for (int index = 1; index <= values[0]; index++)
            {
                AddCodeword(values[index]);
            }
        }
    }
}
