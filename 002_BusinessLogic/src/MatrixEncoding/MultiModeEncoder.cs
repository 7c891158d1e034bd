/*
 * Builds the data bit stream with 4-bit mode indicators and count widths defined for versions
 * 1–40. processMessage writes an optional structured-append header, an optional FNC1 indicator and
 * an ECI header, then the message. The message goes either in one fixed mode or in runs chosen by
 * the count scanners, cut into groups at each position where an ECI control item starts. The
 * caller then adds appendTerminator with the symbol's codeword capacity and reads getValues.
 * Internal mode numbers (1 alphanumeric, 2 byte, 3 numeric, 4 kanji) drive currentMode and
 * getCountBits, while the indicators written are 2, 4, 1 and 8.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Barcodes3;

namespace MatrixEncoding
{
    internal class MultiModeEncoder
    {
        /// <summary>
        /// Control item type used to fetch the ECI items from the control list.
        /// </summary>
        private const int EciControlType = 2753024;

        public int sysMode;
        /// <summary>
        /// Selects the count widths in getCountBits; outside 1–40 every width is 0. Defaults to 1.
        /// </summary>
        public int version;
        public bool ECIEnable;
        /// <summary>
        /// Designator written up front unless a position-0 ECI item overrides it; no header is
        /// written when the result equals QrBarcode.DefaultEciDesignator.
        /// </summary>
        public int ECIDesignator;

        private BitBuffer bitBuffer;
        private int[] messageValues;
        /// <summary>
        /// Shared with the count scanners: each one sets the mode for the next auto pass as a side
        /// effect.
        /// </summary>
        private int currentMode;
        private Barcodes3.ControlItemList ctrlFuncMgr;

        public MultiModeEncoder()
        {
            this.sysMode = 0;
            this.version = 1;
            this.ECIEnable = false;
            this.bitBuffer = new BitBuffer();

            this.initialize();
        }

        /// <summary>
        /// Runs only from the constructor, so the buffer is not cleared between messages; the
        /// starting mode here is alphanumeric because sysMode is still 0.
        /// </summary>
        private void initialize()
        {
            this.bitBuffer.reset();
            this.messageValues = null;
            this.ctrlFuncMgr = null;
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
            // No overflow flag is kept here, unlike AutoEncoder; capacity is only looked at by
            // appendTerminator.
            return this.bitBuffer.buildCodewords();
        }

        public void processMessage(Barcodes3.BarcodeMessage userInput)
        {
            this.messageValues = userInput.getValidMsgValSeq(true);
            this.ctrlFuncMgr = userInput.getCtrlFuncMgr();
            if (this.sysMode == 0)
            {
                this.encodeAutoMode(this.messageValues, 0, this.messageValues.Length, userInput);
            }
            else
            {
                this.encodeFixedMode(this.messageValues, 0, this.messageValues.Length, this.sysMode, userInput);
            }
        }

        /// <summary>
        /// Writes up to 4 zero bits, fewer when less room is left, and none when the buffer is full
        /// or past capacity; e.g. 10 codewords give 80 bits, and with 78 used 2 zero bits are
        /// written.
        /// </summary>
        public void appendTerminator(int maxCodeword)
        {
            int bitCount = this.bitBuffer.getBitCount();
            int freeBits = (maxCodeword * 8) - bitCount;
            if (freeBits >= 0)
            {
                if (freeBits >= 4)
                {
                    this.bitBuffer.assign(0, 4);
                }
                else if (freeBits > 0)
                {
                    this.bitBuffer.assign(0, freeBits);
                }
            }
        }


        private void encodeFixedMode(int[] srcStream, int offset, int dataLen, int modeType, Barcodes3.BarcodeMessage userInput)
        {
            // FNC1 in first position turns on GS1 handling in the count and payload of
            // alphanumeric and byte runs.
            bool gs1Enable = userInput.getFeatureSupport().isFNC1In1stPos();
            int dataGrpStart = 0;
            // Header order is fixed: structured append, FNC1, then the ECI designator, all before
            // any data.
            this.appendStructuredAppend();
            this.appendFnc1(userInput);
            int appliedECIDesignator = ECIDesignator;
            List<int> eciPos = new List<int>();
            List<ControlItem> ctrlECIs = ctrlFuncMgr.getCtrlItems(EciControlType);
            // A position-0 item with a non-default designator replaces ECIDesignator; items at
            // later positions mark where the data is cut.
            if (ctrlECIs.Count > 0)
            {
                foreach (ControlItem ctrlECI in ctrlECIs)
                {
                    int pos = ctrlECI.getPos();
                    int desig = ctrlECI.getValue();
                    if (pos == 0 && desig != QrBarcode.DefaultEciDesignator)
                    {
                        appliedECIDesignator = desig;
                    }
                    if (pos > 0)
                    {
                        eciPos.Add(pos); //Find ECI Positions which relate to serialised data
                    }
                }
            }
            if (appliedECIDesignator != QrBarcode.DefaultEciDesignator)
            {
                EciHeaderWriter.assignECIHeader(bitBuffer, appliedECIDesignator);
            }
            // Each group runs from grpOffset to the nearest ECI position beyond it, or to dataLen;
            // an ECI starting exactly at grpOffset writes its header first. E.g. 10 values with an
            // ECI at 4 give values 0–3, the ECI header, then values 4–9. grpEnd is always past
            // grpOffset, so every pass advances.
            while (dataGrpStart < dataLen)
            {
                int grpOffset = offset + dataGrpStart;
                int grpEnd = dataLen;
                if (eciPos.Count > 0)
                {
                    for (int j = 0; j < eciPos.Count; j++)
                    {
                        int eciPosition = eciPos[j];//get Control input ECI Position 
                        if (eciPosition > grpOffset && eciPosition < grpEnd)
                        {
                            grpEnd = eciPosition; //grpEnd set until first ECI value position
                        }
                        if (eciPosition == grpOffset)
                        {
                            int designator = ctrlFuncMgr.getECICtrlItem(grpOffset).getValue();
                            EciHeaderWriter.assignECIHeader(bitBuffer, designator); //insert current ECI value 
                        }
                    }
                }
                int groupLen = grpEnd - grpOffset;
                // The whole group goes to the one fixed mode; an unknown modeType writes no data
                // for it, yet the loop still moves on.
                switch (modeType)
                {
                    case 1: //Alphanumeric
                        this.appendAlphanumeric(srcStream, grpOffset, groupLen, gs1Enable);
                        break;
                    case 2: //Byte
                        this.appendBytes(srcStream, grpOffset, groupLen, gs1Enable);
                        break;
                    case 3: //Numeric
                        this.appendNumeric(srcStream, grpOffset, groupLen);
                        break;
                    case 4: //Kanji
                        this.appendKanji(srcStream, grpOffset, groupLen);
                        break;
                }
                dataGrpStart = grpEnd;
            }
        }

        private void encodeAutoMode(int[] srcStream, int offset, int dataLen, Barcodes3.BarcodeMessage userInput)
        {
            bool gs1Enable = userInput.getFeatureSupport().isFNC1In1stPos();
            int dataGrpStart = 0;
            this.appendStructuredAppend();
            this.appendFnc1(userInput);
            int appliedECIDesignator = ECIDesignator;
            List<int> eciPos = new List<int>();
            List<ControlItem> ctrlECIs = ctrlFuncMgr.getCtrlItems(EciControlType);
            if (ctrlECIs.Count > 0)
            {
                foreach (ControlItem ctrlECI in ctrlECIs)
                {
                    int pos = ctrlECI.getPos();
                    int desig = ctrlECI.getValue();
                    if (pos == 0 && desig != QrBarcode.DefaultEciDesignator)
                    {
                        appliedECIDesignator = desig;
                    }
                    if (pos > 0)
                    {
                        eciPos.Add(pos); //Find ECI Positions from seralised data
                    }
                }
            }
            if (appliedECIDesignator != QrBarcode.DefaultEciDesignator)
            {
                EciHeaderWriter.assignECIHeader(this.bitBuffer, appliedECIDesignator);
            }
            // Auto passes always begin in alphanumeric; a pass that only switches modes leaves
            // groupLen 0 and revisits the same grpOffset.
            this.currentMode = 1;
            while (dataGrpStart < dataLen)
            {
                int grpOffset = offset + dataGrpStart;
                int grpEnd = dataLen;
                if (eciPos.Count > 0)
                {
                    for (int j = 0; j < eciPos.Count; j++)
                    {
                        int eciPosition = eciPos[j];
                        if (eciPosition > grpOffset && eciPosition < grpEnd)
                        {
                            grpEnd = eciPosition; //grpEnd set until first ECI value position
                        }
                        if (eciPosition == grpOffset)
                        {
                            int designator = ctrlFuncMgr.getECICtrlItem(grpOffset).getValue();
                            EciHeaderWriter.assignECIHeader(this.bitBuffer, designator); //insert current ECI value 
                            eciPos[j] = -1; //written once, even when the next pass only changes the mode
                        }
                    }
                }
                // The scanners get grpEnd as their end, so no run crosses an ECI boundary.
                int groupLen = 0;
                switch (this.currentMode)
                {
                    case 1:
                        groupLen = this.countAlphanumeric(srcStream, grpOffset, grpEnd);
                        if (groupLen > 0)
                        {
                            this.appendAlphanumeric(srcStream, grpOffset, groupLen, gs1Enable);
                            break;
                        }
                        break;
                    case 2:
                        groupLen = this.countBytes(srcStream, grpOffset, grpEnd);
                        if (groupLen > 0)
                        {
                            this.appendBytes(srcStream, grpOffset, groupLen, gs1Enable);
                            break;
                        }
                        break;
                    case 3:
                        groupLen = this.countDigits(srcStream, grpOffset, grpEnd);
                        if (groupLen > 0)
                        {
                            this.appendNumeric(srcStream, grpOffset, groupLen);
                            break;
                        }
                        break;
                    case 4:
                        groupLen = this.countKanji(srcStream, grpOffset, grpEnd);
                        if (groupLen > 0)
                        {
                            this.appendKanji(srcStream, grpOffset, groupLen);
                        }
                        break;
                    default:
                        break;
                }
                // Progress counts values consumed; with offset 0, as processMessage passes,
                // relative and absolute positions coincide, which the grpEnd bounds rely on.
                dataGrpStart += groupLen;
            }
        }

        /// <summary>
        /// Writes nothing unless the control list holds a macro item. Its value packs the symbol
        /// index in the high 16 bits and the symbol count in the low 16. E.g. 65539 gives index 1
        /// and count 3, written as 3, 1, 2 in 4 bits each, followed by an 8-bit parity field
        /// written as 0.
        /// </summary>
        private void appendStructuredAppend()
        {
            ControlItem macroCtrlItem = this.ctrlFuncMgr.getMacroCtrlItem();
            if (macroCtrlItem != null)
            {
                int value = macroCtrlItem.getValue();
                int symbolIndex = value >> 16 & 65535;
                int symbolCount = value & 65535;
                int parity = 0;
                this.bitBuffer.assign(3, 4);
                this.bitBuffer.assign(symbolIndex, 4);
                this.bitBuffer.assign(symbolCount - 1, 4);
                this.bitBuffer.assign(parity, 8);
            }
        }

        /// <summary>
        /// The 4-bit value 5 is written only when FNC1 in first position is enabled.
        /// </summary>
        private void appendFnc1(Barcodes3.BarcodeMessage userInput)
        {
            if (userInput.getFeatureSupport().isFNC1In1stPos())
            {
                this.bitBuffer.assign(5, 4);
            }
        }

        /// <summary>
        /// Indicator 2, then the count, then the characters. Under GS1 the count drops one per
        /// control-code value and gains one per '%', because convert writes a literal '%' twice;
        /// e.g. 'A%B' counts 4, matching A, %, %, B.
        /// </summary>
        private void appendAlphanumeric(int[] srcStream, int offset, int dataLen, bool gs1Enable)
        {
            this.bitBuffer.assign(2, 4);
            int gs1Cnt = 0;
            if (gs1Enable)
            {
                for (int k = 0; k < dataLen; k++)
                {
                    if (Barcodes3.BarcodeMessage.IsControlCodeValue(srcStream[offset + k]))
                    {
                        ++gs1Cnt;
                    }
                    else if (srcStream[offset + k] == '%')
                    {
                        --gs1Cnt; //written twice
                    }
                }
            }
            this.bitBuffer.assign(dataLen - gs1Cnt, this.getCountBits(1));
            AlphanumericEncoder.convert(srcStream, offset, dataLen, this.bitBuffer, gs1Enable);
        }

        /// <summary>
        /// Indicator 4; under GS1 each control-code value is left out of the count.
        /// </summary>
        private void appendBytes(int[] srcStream, int offset, int dataLen, bool gs1Enable)
        {
            this.bitBuffer.assign(4, 4);
            int gs1Cnt = 0;
            if (gs1Enable)
            {
                for (int i = 0; i < dataLen; ++i)
                {
                    if (Barcodes3.BarcodeMessage.IsControlCodeValue(srcStream[offset + i]))
                    {
                        ++gs1Cnt;
                    }
                }
            }
            this.bitBuffer.assign(dataLen - gs1Cnt, this.getCountBits(2));
            ByteEncoder.AppendBytes(srcStream, offset, dataLen, this.bitBuffer, this.ctrlFuncMgr, gs1Enable);
        }

        private void appendNumeric(int[] srcStream, int offset, int dataLen)
        {
            // Indicator 1 and a count of all values; NumericEncoder writes the digits.
            this.bitBuffer.assign(1, 4);
            this.bitBuffer.assign(dataLen, this.getCountBits(3));
            NumericEncoder.EncodeDigits(srcStream, offset, dataLen, this.bitBuffer);
        }

        private void appendKanji(int[] src, int offset, int dataLen)
        {
            // Indicator 8 and one count per value; each value becomes 13 bits.
            this.bitBuffer.assign(8, 4);
            this.bitBuffer.assign(dataLen, this.getCountBits(4));
            KanjiEncoder.AppendKanji(src, offset, dataLen, this.bitBuffer);
        }

        /// <summary>
        /// dataLen is the exclusive end index. The run stops at a value outside the set (byte next
        /// if it is a byte, else kanji) or before more than 13 digits (numeric); nested countDigits
        /// calls also write currentMode.
        /// </summary>
        private int countAlphanumeric(int[] srcStream, int offset, int dataLen)
        {
            int i;
            for (i = offset; i < dataLen; ++i)
            {
                if (!AlphanumericEncoder.IsAlphanumeric(srcStream[i]))
                {
                    if (ByteEncoder.IsByte(srcStream[i]))
                    {
                        this.currentMode = 2;
                        break;
                    }
                    this.currentMode = 4;
                    break;
                }
                else if (NumericEncoder.IsDigit(srcStream[i]))
                {
                    int j = this.countDigits(srcStream, i, dataLen);
                    if (j > 13)
                    {
                        this.currentMode = 3;
                        break;
                    }
                }
            }
            return (i - offset);
        }

        /// <summary>
        /// Stops at a non-byte (kanji next), before more than 6 digits (numeric) or before more
        /// than 6 alphanumeric values (alphanumeric). The nested scans can leave currentMode
        /// changed even when the run continues.
        /// </summary>
        private int countBytes(int[] srcStream, int offset, int dataLen)
        {
            int i;
            for (i = offset; i < dataLen; ++i)
            {
                if (!ByteEncoder.IsByte(srcStream[i]))
                {
                    this.currentMode = 4;
                    break;
                }
                else if (NumericEncoder.IsDigit(srcStream[i]))
                {
                    int j = this.countDigits(srcStream, i, dataLen);
                    if (j > 6)
                    {
                        this.currentMode = 3;
                        break;
                    }
                }
                else if (AlphanumericEncoder.IsAlphanumeric(srcStream[i]))
                {
                    int k = this.countAlphanumeric(srcStream, i, dataLen);
                    if (k > 6)
                    {
                        this.currentMode = 1;
                        break;
                    }
                }
            }
            return (i - offset);
        }

        /// <summary>
        /// Stops at the first non-digit and chooses alphanumeric, byte or kanji next, checked in
        /// that order.
        /// </summary>
        private int countDigits(int[] srcStream, int offset, int dataLen)
        {
            int i;
            for (i = offset; i < dataLen; ++i)
            {
                if (!NumericEncoder.IsDigit(srcStream[i]))
                {
                    if (AlphanumericEncoder.IsAlphanumeric(srcStream[i]))
                    {
                        this.currentMode = 1;
                        break;
                    }
                    if (ByteEncoder.IsByte(srcStream[i]))
                    {
                        this.currentMode = 2;
                        break;
                    }
                    this.currentMode = 4;
                    break;
                }
            }
            return (i - offset);
        }

        /// <summary>
        /// Stops at the first non-kanji value; alphanumeric comes next if it fits, otherwise byte.
        /// </summary>
        private int countKanji(int[] srcStream, int offset, int dataLen)
        {
            int i;
            for (i = offset; i < dataLen; ++i)
            {
                if (!KanjiEncoder.IsKanji(srcStream[i]))
                {
                    if (AlphanumericEncoder.IsAlphanumeric(srcStream[i]))
                    {
                        this.currentMode = 1;
                        break;
                    }
                    this.currentMode = 2;
                    break;
                }
            }
            return (i - offset);
        }

        /// <summary>
        /// Count widths by version band 1–9, 10–26 and 27–40; e.g. a byte run at version 12 uses 16
        /// bits, and any version outside 1–40 gives 0.
        /// </summary>
        private int getCountBits(int modeType)
        {
            if (this.version >= 1 && this.version <= 9)
            {
                if (modeType == 3)
                {
                    return 10;
                }
                if (modeType == 1)
                {
                    return 9;
                }
                if (modeType == 2)
                {
                    return 8;
                }
                if (modeType == 4)
                {
                    return 8;
                }
            }
            else if (this.version >= 10 && this.version <= 26)
            {
                if (modeType == 3)
                {
                    return 12;
                }
                if (modeType == 1)
                {
                    return 11;
                }
                if (modeType == 2)
                {
                    return 16;
                }
                if (modeType == 4)
                {
                    return 10;
                }
            }
            else if (this.version >= 27 && this.version <= 40)
            {
                if (modeType == 3)
                {
                    return 14;
                }
                if (modeType == 1)
                {
                    return 13;
                }
                if (modeType == 2)
                {
                    return 16;
                }
                if (modeType == 4)
                {
                    return 12;
                }
            }
            return 0;
        }
    }
}
