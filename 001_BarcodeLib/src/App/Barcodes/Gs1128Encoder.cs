/*
 * Builds GS1-128 symbols on the Code 128 tables. Message values in 0x1a0102–0x1a0107 and
 * 0x1a0112–0x1a0117 act as markers that carry an element length, while 0x1a0120 stays in the
 * codeword stream. convertCodeword drops the markers and hands the rest to
 * Code128Encoder.EncodeCodewords. appendCheckSum and translate repeat the same filtering and turn
 * 0x1a0120 into codeword 0x66 before weighing or drawing. convertToHRI works on message values and
 * rewrites each marker as parentheses around the digits that follow, and
 * encodeCodewordsToBarMatrix wraps the single row from translate.
 */
namespace App.Barcodes
{
    using Barcodes4;
    using Text;
    using System;

    internal class Gs1128Encoder : Code128Symbology
    {
        public Gs1128Encoder()
        {
            this.encodingType = 0x1a;
            this.checksumMode = BarcodeEncoder.ModeForced;
        }

        public override int[] validate(int[] srcValSeq)
        {
            return Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
        }

        public sealed override int[] appendCheckSum(int[] codewordSeq)
        {
            // Filtered copy with markers skipped; index ends as the count of codewords that take
            // part in the weighting.
            int[] codewords = new int[codewordSeq.Length];
            int index = 0;
            for (int j = 0; j < codewordSeq.Length; j++)
            {
                if (((codewordSeq[j] < 0x1a0102) || (codewordSeq[j] > 0x1a0107)) && ((codewordSeq[j] < 0x1a0112) || (codewordSeq[j] > 0x1a0117)))
                {
                    if (codewordSeq[j] == 0x1a0120)
                    {
                        codewords[index++] = 0x66;
                    }
                    else
                    {
                        codewords[index++] = codewordSeq[j];
                    }
                }
            }
            // The first codeword counts once, each later filtered codeword is multiplied by its
            // position, and the total is reduced mod 0x67 (103). Example: 104, 33, 34 gives 104 +
            // 33 + 68 = 205, and 205 mod 103 = 102.
            int checksum = codewordSeq[0];
            for (int i = 1; i < index; i++)
            {
                checksum += i * codewords[i];
            }
            checksum %= 0x67;
            // The checksum is appended to the unfiltered input, so markers remain in the returned
            // sequence and translate has to filter them again.
            return TextConverter.appendChecksum(codewordSeq, checksum);
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            int[] srcValSeq = userInput.getValidMsgValSeq(true);
            // Buffer sized for the worst case; only the first index entries are used, and they are
            // copied into an exact-size array below.
            int[] validMsgValSeq = new int[srcValSeq.Length];
            int index = 0;
            for (int i = 0; i < srcValSeq.Length; i++)
            {
                if (((srcValSeq[i] < 0x1a0102) || (srcValSeq[i] > 0x1a0107)) && ((srcValSeq[i] < 0x1a0112) || (srcValSeq[i] > 0x1a0117)))
                {
                    // 0x1a0120 passes through unchanged here, because both branches keep the value
                    // as it is.
                    if (srcValSeq[i] == 0x1a0120)
                    {
                        validMsgValSeq[index++] = 0x1a0120;
                    }
                    else
                    {
                        validMsgValSeq[index++] = srcValSeq[i];
                    }
                }
            }
            srcValSeq = new int[index];
            Array.Copy(validMsgValSeq, 0, srcValSeq, 0, index);
            return Code128Encoder.EncodeCodewords(srcValSeq, true);
        }

        public override Barcode2.TextSymbol[] convertToHRI(int[] srcMsgSeqVal, bool hasChecksum)
        {
            // The first pass counts 0x1a0120 values so that the stripped copy can be sized
            // exactly; these values never reach the readable text.
            int count = 0;
            for (int j = 0; j < srcMsgSeqVal.Length; j++)
            {
                if (srcMsgSeqVal[j] == 0x1a0120)
                {
                    count++;
                }
            }
            int[] sourceArray = new int[srcMsgSeqVal.Length - count];
            count = 0;
            for (int i = 0; i < srcMsgSeqVal.Length; i++)
            {
                if (srcMsgSeqVal[i] != 0x1a0120)
                {
                    sourceArray[count++] = srcMsgSeqVal[i];
                }
            }
            Barcode2.TextSymbol[] hri = new Barcode2.TextSymbol[1];
            int aiCount = 0;
            for (int k = 0; k < sourceArray.Length; k++)
            {
                // Counting markers sizes resultVal: each marker is replaced by '(' and ')' around
                // its digits, a net gain of one element per marker.
                if (((sourceArray[k] >= 0x1a0102) && (sourceArray[k] <= 0x1a0107)) || ((sourceArray[k] >= 0x1a0112) && (sourceArray[k] <= 0x1a0117)))
                {
                    aiCount++;
                }
            }
            int index = 0;
            int[] resultVal = new int[sourceArray.Length + aiCount];
            for (int m = 0; m < sourceArray.Length; m++)
            {
                if (((sourceArray[m] >= 0x1a0102) && (sourceArray[m] <= 0x1a0107)) || ((sourceArray[m] >= 0x1a0112) && (sourceArray[m] <= 0x1a0117)))
                {
                    resultVal[index++] = 40;
                    int aiLength = 2;
                    // The marker's low hex digit gives the element length, 2 to 7, and it is the
                    // same in both ranges.
                    switch (sourceArray[m])
                    {
                        case 0x1a0102:
                            aiLength = 2;
                            break;

                        case 0x1a0103:
                            aiLength = 3;
                            break;

                        case 0x1a0104:
                            aiLength = 4;
                            break;

                        case 0x1a0105:
                            aiLength = 5;
                            break;

                        case 0x1a0106:
                            aiLength = 6;
                            break;

                        case 0x1a0107:
                            aiLength = 7;
                            break;

                        case 0x1a0112:
                            aiLength = 2;
                            break;

                        case 0x1a0113:
                            aiLength = 3;
                            break;

                        case 0x1a0114:
                            aiLength = 4;
                            break;

                        case 0x1a0115:
                            aiLength = 5;
                            break;

                        case 0x1a0116:
                            aiLength = 6;
                            break;

                        case 0x1a0117:
                            aiLength = 7;
                            break;
                    }
                    for (int n = 0; n < aiLength; n++)
                    {
                        // Example: marker 0x1a0102 followed by '0','1','1','2' yields '(', '0',
                        // '1', ')', '1', '2', which reads "(01)12".
                        resultVal[index++] = sourceArray[(m + n) + 1];
                    }
                    resultVal[index++] = 0x29;
                    // Skips the digits just copied; the loop's own increment then steps past the
                    // last of them.
                    m += aiLength;
                }
                else
                {
                    resultVal[index++] = sourceArray[m];
                }
            }
            hri[0] = new Barcode2.TextSymbol();
            hri[0].textStr = TextConverter.convertToString(resultVal);
            hri[0].distanceY = this.textMarginInPixel;
            return hri;
        }

        public override global::Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            int[] codewords = new int[codewordSeq.Length];
            int count = 0;
            for (int j = 0; j < codewordSeq.Length; j++)
            {
                if (((codewordSeq[j] < 0x1a0102) || (codewordSeq[j] > 0x1a0107)) && ((codewordSeq[j] < 0x1a0112) || (codewordSeq[j] > 0x1a0117)))
                {
                    // Same filter as appendCheckSum, so the drawn codewords are exactly the ones
                    // that were weighted.
                    codewords[count++] = (codewordSeq[j] == 0x1a0120) ? 0x66 : codewordSeq[j];
                }
            }
            // Trims to the kept codewords so that the module count below ignores markers.
            Array.Resize(ref codewords, count);
            global::Barcodes.BarElement[] moduleArray = new global::Barcodes.BarElement[this.GetModuleCount(codewords)];
            for (int i = 0; i < moduleArray.Length; i++)
            {
                moduleArray[i] = new global::Barcodes.BarElement();
            }
            int pos = 0;
            // The first codeword picks the start pattern, and the loop below starts at 1 so the
            // start codeword is not drawn twice.
            if (codewords[0] == 0x67)
            {
                pos = this.WritePattern(moduleArray, pos, Code128Symbology.StartAPattern, false);
            }
            else if (codewords[0] == 0x68)
            {
                pos = this.WritePattern(moduleArray, pos, Code128Symbology.StartBPattern, false);
            }
            else if (codewords[0] == 0x69)
            {
                pos = this.WritePattern(moduleArray, pos, Code128Symbology.StartCPattern, false);
            }
            for (int k = 1; k < count; k++)
            {
                pos = this.WritePattern(moduleArray, pos, Code128Symbology.SymbolPatterns[codewords[k]], false);
            }
            // isLast is passed only for the stop pattern, and the position it returns is not
            // needed.
            this.WritePattern(moduleArray, pos, Code128Symbology.StopPattern, true);
            return moduleArray;
        }

        public override global::Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            global::Barcodes.BarElement[] src = this.translate(codewordSeq);
            // A null row from translate comes back as a null matrix.
            if (src == null)
            {
                return null;
            }
            global::Barcodes.BarElement[][] barMatrix = new global::Barcodes.BarElement[1][];
            barMatrix[0] = src;
            return barMatrix;
        }

        /// <summary>
        /// One fixed-length pattern per codeword, start included, plus the stop pattern's own
        /// length.
        /// </summary>
        private int GetModuleCount(int[] codewords) => 
            ((codewords.Length * Code128Symbology.PatternLength) + Code128Symbology.StopPattern.Length);
    }
}
