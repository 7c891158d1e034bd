/*
 * Builds the data bit stream for versions 0–7. Their indicator, terminator, capacity and count
 * widths come from the tables below and from getCountBits. processMessage reads the message values
 * and control items, then encodes everything either in one fixed mode (sysMode 1–4) or, with
 * sysMode 0, in runs whose mode the count scanners choose through the shared currentMode field.
 * Each run writes a mode indicator, a character count and the payload into one BitBuffer, and
 * appendTerminator closes the stream and records overflow. The buffer is reset only in the
 * constructor, so version and sysMode are set before processMessage and one instance encodes one
 * message.
 */
using System;
using Barcodes3;

namespace MatrixEncoding
{
    internal class AutoEncoder
    {
        /// <summary>
        /// Values written as mode indicators; the internal mode numbers used by sysMode,
        /// currentMode and getCountBits differ (1 alphanumeric, 2 byte, 3 numeric, 4 kanji).
        /// </summary>
        private const int NumericIndicator = 0;
        private const int AlphanumericIndicator = 1;
        private const int ByteIndicator = 2;
        private const int KanjiIndicator = 3;

        private const int AutoMode = 0;

        /// <summary>
        /// 0 selects automatic mode switching and 1–4 a single fixed mode; any other value writes
        /// no data, only the terminator.
        /// </summary>
        public int sysMode;
        /// <summary>
        /// Index 0–7 into the three tables below and the getCountBits ranges; defaults to 1.
        /// </summary>
        public int version;

        private BitBuffer bitBuffer;
        private int[] messageValues;
        private int currentMode;
        private Barcodes3.ControlItemList ctrlFuncMgr;

        /// <summary>
        /// Indicator width per version; version 0 gets 0 bits, and getCountBits gives it a count
        /// width only for numeric.
        /// </summary>
        private int[] modeIndicatorLengths = new int[] { 0, 1, 1, 2, 2, 3, 3, 3 };
        /// <summary>
        /// Full terminator length per version; appendTerminator shortens it to the bits still free.
        /// </summary>
        private int[] terminatorLengths = new int[] { 3, 5, 5, 7, 7, 9, 9, 9 };
        /// <summary>
        /// Data capacity in bits per version, checked by appendTerminator.
        /// </summary>
        private int[] dataBitLengths = new int[] { 20, 40, 32, 84, 68, 128, 112, 80 };
        /// <summary>
        /// Set by appendTerminator when the data passed the capacity; getValues then returns null.
        /// </summary>
        private bool overflow;

        public AutoEncoder()
        {
            this.sysMode = 0;
            this.version = 1;

            this.bitBuffer = new BitBuffer();

            this.initialize();
        }

        private void initialize()
        {
            this.bitBuffer.reset();

            this.messageValues = null;
            this.ctrlFuncMgr = null;
            // Runs from the constructor before a caller can set sysMode, so here it gives
            // alphanumeric; encodeAutoMode sets the same start mode again.
            switch (this.sysMode)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    this.currentMode = this.sysMode;
                    break;
                default:
                    this.currentMode = 1;
                    break;
            }
        }

        public int[] getValues()
        {
            // Null means the message did not fit the version's data bit length.
            return this.overflow ? null : this.bitBuffer.buildCodewords();
        }

        public void processMessage(Barcodes3.BarcodeMessage userInput)
        {
            this.messageValues = userInput.getValidMsgValSeq(true);
            // Kept for ByteEncoder.AppendBytes, which receives it with each byte run.
            this.ctrlFuncMgr = userInput.getCtrlFuncMgr();
            if (this.sysMode == AutoMode)
            {
                this.encodeAutoMode(this.messageValues, 0, this.messageValues.Length, userInput);
            }
            else
            {
                this.encodeFixedMode(this.messageValues, 0, this.messageValues.Length, this.sysMode, userInput);
            }
        }

        private void encodeFixedMode(int[] srcStream, int offset, int dataLen, int modeType, Barcodes3.BarcodeMessage userInput)
        {
            int mode = modeType;
            switch (mode)
            {
                // Case labels are internal mode numbers, not the indicator values written.
                case 1: //Alphanumeric
                    this.appendAlphanumeric(srcStream, offset, dataLen, false);
                    break;
                case 2: //Byte
                    this.appendBytes(srcStream, offset, dataLen, false);
                    break;
                case 3: //Numeric
                    this.appendNumeric(srcStream, offset, dataLen);
                    break;
                case 4: //Kanji
                    this.appendKanji(srcStream, offset, dataLen);
                    break;
            }
            // The terminator is written even when no case matched.
            this.appendTerminator();
        }

        private void encodeAutoMode(int[] srcStream, int offset, int dataLen, Barcodes3.BarcodeMessage userInput)
        {
            int i = 0;
            this.currentMode = 1;
            // The scanners take dataLen as an absolute end index, which matches because
            // processMessage passes offset 0. A pass that consumes nothing has still changed
            // currentMode, so the next pass rescans the same position in the new mode. E.g. "AB"
            // followed by 14 digits: the alphanumeric scan stops at the first digit because the
            // digit run exceeds 13, switches to numeric and returns 2, then countDigits takes the
            // remaining 14.
            while (i < dataLen)
            {
                int startIdx = offset + i;
                int consumed = 0;
                switch (this.currentMode)
                {
                    case 1:
                        consumed = this.countAlphanumeric(srcStream, startIdx, dataLen);
                        if (consumed > 0)
                        {
                            this.appendAlphanumeric(srcStream, startIdx, consumed, false);
                        }
                        break;
                    case 2:
                        consumed = this.countBytes(srcStream, startIdx, dataLen);
                        if (consumed > 0)
                        {
                            this.appendBytes(srcStream, startIdx, consumed, false);
                        }
                        break;
                    case 3:
                        consumed = this.countDigits(srcStream, startIdx, dataLen);
                        if (consumed > 0)
                        {
                            this.appendNumeric(srcStream, startIdx, consumed);
                        }
                        break;
                    case 4:
                        consumed = this.countKanji(srcStream, startIdx, dataLen);
                        if (consumed > 0)
                        {
                            this.appendKanji(srcStream, startIdx, consumed);
                        }
                        break;
                    default:
                        break;
                }
                i += consumed;
            }
            this.appendTerminator();
        }

        /// <summary>
        /// Terminator, cut to the room left in the symbol; data past the room is too long
        /// </summary>
        private void appendTerminator()
        {
            // Example: version 1 holds 40 bits; with 36 used, 4 are free and the 5-bit terminator
            // is cut to 4. With exactly 40 used nothing is written and overflow stays false.
            int freeBits = this.dataBitLengths[this.version] - this.bitBuffer.getBitCount();
            this.overflow = freeBits < 0;
            if (freeBits > 0)
            {
                this.bitBuffer.assign(0, Math.Min(freeBits, this.terminatorLengths[this.version]));
            }
        }

        private void appendAlphanumeric(int[] srcStream, int offset, int dataLen, bool gs1Enable)
        {
            // Segment layout: indicator, a count of input values (dataLen), then the packed
            // characters.
            this.bitBuffer.assign(AlphanumericIndicator, this.modeIndicatorLengths[this.version]);
            this.bitBuffer.assign(dataLen, this.getCountBits(1));
            AlphanumericEncoder.convert(srcStream, offset, dataLen, this.bitBuffer, false);
        }

        private void appendBytes(int[] srcStream, int offset, int dataLen, bool gs1Enable)
        {
            this.bitBuffer.assign(ByteIndicator, this.modeIndicatorLengths[this.version]);
            this.bitBuffer.assign(dataLen, this.getCountBits(2));
            ByteEncoder.AppendBytes(srcStream, offset, dataLen, this.bitBuffer, this.ctrlFuncMgr, false);
        }

        private void appendNumeric(int[] srcStream, int offset, int dataLen)
        {
            this.bitBuffer.assign(NumericIndicator, this.modeIndicatorLengths[this.version]);
            this.bitBuffer.assign(dataLen, this.getCountBits(3));
            NumericEncoder.EncodeDigits(srcStream, offset, dataLen, this.bitBuffer);
        }

        private void appendKanji(int[] srcStream, int offset, int dataLen)
        {
            this.bitBuffer.assign(KanjiIndicator, this.modeIndicatorLengths[this.version]);
            this.bitBuffer.assign(dataLen, this.getCountBits(4));
            KanjiEncoder.AppendKanji(srcStream, offset, dataLen, this.bitBuffer);
        }

        /// <summary>
        /// Ends the run at the first value outside the set, choosing byte or kanji next, or before
        /// a digit run longer than 13, choosing numeric. The nested countDigits also writes
        /// currentMode, and the value left when this loop stops is what the next pass uses.
        /// </summary>
        private int countAlphanumeric(int[] srcStream, int offset, int dataLen)
        {
            int j;
            for (j = offset; j < dataLen; ++j)
            {
                if (!AlphanumericEncoder.IsAlphanumeric(srcStream[j]))
                {
                    if (ByteEncoder.IsByte(srcStream[j]))
                    {
                        this.currentMode = 2;
                    }
                    else
                    {
                        this.currentMode = 4;
                    }
                    break;
                }
                if (NumericEncoder.IsDigit(srcStream[j]))
                {
                    int k = this.countDigits(srcStream, j, dataLen);
                    if (k > 13)
                    {
                        this.currentMode = 3;
                        break;
                    }
                }
            }
            return j - offset;
        }

        /// <summary>
        /// Ends the byte run before a value that is not a byte (switching to kanji), before more
        /// than 6 digits (numeric) or before more than 6 alphanumeric values (alphanumeric).
        /// </summary>
        private int countBytes(int[] srcStream, int offset, int dataLen)
        {
            int j;
            for (j = offset; j < dataLen; ++j)
            {
                if (!ByteEncoder.IsByte(srcStream[j]))
                {
                    this.currentMode = 4;
                    break;
                }
                if (NumericEncoder.IsDigit(srcStream[j]))
                {
                    int k = this.countDigits(srcStream, j, dataLen);
                    if (k > 6)
                    {
                        this.currentMode = 3;
                        break;
                    }
                }
                else if (AlphanumericEncoder.IsAlphanumeric(srcStream[j]) && this.countAlphanumeric(srcStream, j, dataLen) > 6)
                {
                    this.currentMode = 1;
                    break;
                }
            }
            return j - offset;
        }

        /// <summary>
        /// Ends at the first non-digit and picks the next mode from it: alphanumeric if it fits,
        /// then byte, else kanji.
        /// </summary>
        private int countDigits(int[] srcStream, int offset, int dataLen)
        {
            int j;
            for (j = offset; j < dataLen; ++j)
            {
                if (!NumericEncoder.IsDigit(srcStream[j]))
                {
                    if (AlphanumericEncoder.IsAlphanumeric(srcStream[j]))
                    {
                        this.currentMode = 1;
                    }
                    else if (ByteEncoder.IsByte(srcStream[j]))
                    {
                        this.currentMode = 2;
                    }
                    else
                    {
                        this.currentMode = 4;
                    }
                    break;
                }
            }
            return j - offset;
        }

        /// <summary>
        /// Ends at the first non-kanji value, choosing alphanumeric if it fits that set, otherwise
        /// byte.
        /// </summary>
        private int countKanji(int[] srcStream, int offset, int dataLen)
        {
            int j;
            for (j = offset; j < dataLen; ++j)
            {
                if (!KanjiEncoder.IsKanji(srcStream[j]))
                {
                    if (AlphanumericEncoder.IsAlphanumeric(srcStream[j]))
                    {
                        this.currentMode = 1;
                    }
                    else
                    {
                        this.currentMode = 2;
                    }
                    break;
                }
            }
            return j - offset;
        }

        /// <summary>
        /// Count field width for a mode at the current version, e.g. numeric at version 3 uses 5
        /// bits; combinations not listed, such as alphanumeric at version 0 or byte at versions
        /// 1–2, return 0.
        /// </summary>
        private int getCountBits(int modeType)
        {
            if (this.version == 0)
            {
                if (modeType == 3)
                {
                    return 3;
                }
            }
            else if (this.version >= 1 && this.version <= 2)
            {
                if (modeType == 3)
                {
                    return 4;
                }
                if (modeType == 1)
                {
                    return 3;
                }
            }
            else if (this.version >= 3 && this.version <= 4)
            {
                if (modeType == 3)
                {
                    return 5;
                }
                if (modeType == 1)
                {
                    return 4;
                }
                if (modeType == 2)
                {
                    return 4;
                }
                if (modeType == 4)
                {
                    return 3;
                }
            }
            else if (this.version >= 5 && this.version <= 7)
            {
                if (modeType == 3)
                {
                    return 6;
                }
                if (modeType == 1)
                {
                    return 5;
                }
                if (modeType == 2)
                {
                    return 5;
                }
                if (modeType == 4)
                {
                    return 4;
                }
            }
            return 0;
        }

    }

}
