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
            int[] numArray = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            return numArray;
        }

        public sealed override int[] appendCheckSum(int[] codewordSeq)
        {
            int[] numArray = new int[codewordSeq.Length];
            int index = 0;
            for (int j = 0; j < codewordSeq.Length; j++)
            {
                if (((codewordSeq[j] < 0x1a0102) || (codewordSeq[j] > 0x1a0107)) && ((codewordSeq[j] < 0x1a0112) || (codewordSeq[j] > 0x1a0117)))
                {
                    if (codewordSeq[j] == 0x1a0120)
                    {
                        numArray[index++] = 0x66;
                    }
                    else
                    {
                        numArray[index++] = codewordSeq[j];
                    }
                }
            }
            int num2 = codewordSeq[0];
            for (int i = 1; i < index; i++)
            {
                num2 += i * numArray[i];
            }
            num2 %= 0x67;
            return TextConverter.appendChecksum(codewordSeq, num2);
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            int[] srcValSeq = userInput.getValidMsgValSeq(true);
            int[] validMsgValSeq = new int[srcValSeq.Length];
            int index = 0;
            for (int i = 0; i < srcValSeq.Length; i++)
            {
                if (((srcValSeq[i] < 0x1a0102) || (srcValSeq[i] > 0x1a0107)) && ((srcValSeq[i] < 0x1a0112) || (srcValSeq[i] > 0x1a0117)))
                {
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
            int num = 0;
            for (int j = 0; j < srcMsgSeqVal.Length; j++)
            {
                if (srcMsgSeqVal[j] == 0x1a0120)
                {
                    num++;
                }
            }
            int[] sourceArray = new int[srcMsgSeqVal.Length - num];
            num = 0;
            for (int i = 0; i < srcMsgSeqVal.Length; i++)
            {
                if (srcMsgSeqVal[i] != 0x1a0120)
                {
                    sourceArray[num++] = srcMsgSeqVal[i];
                }
            }
            Barcode2.TextSymbol[] bArray = new Barcode2.TextSymbol[1];
            int num3 = 0;
            for (int k = 0; k < sourceArray.Length; k++)
            {
                if (((sourceArray[k] >= 0x1a0102) && (sourceArray[k] <= 0x1a0107)) || ((sourceArray[k] >= 0x1a0112) && (sourceArray[k] <= 0x1a0117)))
                {
                    num3++;
                }
            }
            int index = 0;
            int[] resultVal = new int[sourceArray.Length + num3];
            for (int m = 0; m < sourceArray.Length; m++)
            {
                if (((sourceArray[m] >= 0x1a0102) && (sourceArray[m] <= 0x1a0107)) || ((sourceArray[m] >= 0x1a0112) && (sourceArray[m] <= 0x1a0117)))
                {
                    resultVal[index++] = 40;
                    int num6 = 2;
                    switch (sourceArray[m])
                    {
                        case 0x1a0102:
                            num6 = 2;
                            break;

                        case 0x1a0103:
                            num6 = 3;
                            break;

                        case 0x1a0104:
                            num6 = 4;
                            break;

                        case 0x1a0105:
                            num6 = 5;
                            break;

                        case 0x1a0106:
                            num6 = 6;
                            break;

                        case 0x1a0107:
                            num6 = 7;
                            break;

                        case 0x1a0112:
                            num6 = 2;
                            break;

                        case 0x1a0113:
                            num6 = 3;
                            break;

                        case 0x1a0114:
                            num6 = 4;
                            break;

                        case 0x1a0115:
                            num6 = 5;
                            break;

                        case 0x1a0116:
                            num6 = 6;
                            break;

                        case 0x1a0117:
                            num6 = 7;
                            break;
                    }
                    for (int n = 0; n < num6; n++)
                    {
                        resultVal[index++] = sourceArray[(m + n) + 1];
                    }
                    resultVal[index++] = 0x29;
                    m += num6;
                }
                else
                {
                    resultVal[index++] = sourceArray[m];
                }
            }
            bArray[0] = new Barcode2.TextSymbol();
            bArray[0].textStr = TextConverter.convertToString(resultVal);
            bArray[0].distanceY = this.textMarginInPixel;
            return bArray;
        }

        public override global::Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            int[] numArray = new int[codewordSeq.Length];
            int num2 = 0;
            for (int j = 0; j < codewordSeq.Length; j++)
            {
                if (((codewordSeq[j] < 0x1a0102) || (codewordSeq[j] > 0x1a0107)) && ((codewordSeq[j] < 0x1a0112) || (codewordSeq[j] > 0x1a0117)))
                {
                    numArray[num2++] = (codewordSeq[j] == 0x1a0120) ? 0x66 : codewordSeq[j];
                }
            }
            Array.Resize(ref numArray, num2);
            global::Barcodes.BarElement[] moduleArray = new global::Barcodes.BarElement[this.GetModuleCount(numArray)];
            for (int i = 0; i < moduleArray.Length; i++)
            {
                moduleArray[i] = new global::Barcodes.BarElement();
            }
            int num3 = 0;
            if (numArray[0] == 0x67)
            {
                num3 = this.WritePattern(moduleArray, num3, Code128Symbology.StartAPattern, false);
            }
            else if (numArray[0] == 0x68)
            {
                num3 = this.WritePattern(moduleArray, num3, Code128Symbology.StartBPattern, false);
            }
            else if (numArray[0] == 0x69)
            {
                num3 = this.WritePattern(moduleArray, num3, Code128Symbology.StartCPattern, false);
            }
            for (int k = 1; k < num2; k++)
            {
                num3 = this.WritePattern(moduleArray, num3, Code128Symbology.SymbolPatterns[numArray[k]], false);
            }
            this.WritePattern(moduleArray, num3, Code128Symbology.StopPattern, true);
            return moduleArray;
        }

        public override global::Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            global::Barcodes.BarElement[] src = this.translate(codewordSeq);
            if (src == null)
            {
                return null;
            }
            global::Barcodes.BarElement[][] aoArray = new global::Barcodes.BarElement[1][];
            aoArray[0] = src;
            return aoArray;
        }

        private int GetModuleCount(int[] h) => 
            ((h.Length * Code128Symbology.PatternLength) + Code128Symbology.StopPattern.Length);
    }
}
