using System;
using Input;
using Barcodes;
using Core;
using Text;


namespace ElementLayout
{
    internal class Rss14CompositeLinear : BarWidth
    {
        private static int MessageLength = 13;
        private static int GuardBarWidth = 1;
        private static int GuardSpaceWidth = 1;
        private static int[] LeftGuard = { GuardSpaceWidth, GuardBarWidth };
        private static int[] RightGuard = { GuardSpaceWidth, GuardBarWidth };

        private bool compositeSymbol;
        #region  Overridden Method
        public Rss14CompositeLinear()
            : base()
        {
            pa = 51;
            pi = false;
            pr = BarWidth.ox;
            ps = BarWidth.oy;
            pt = BarWidth.ox;
            pu = BarWidth.oy;
            pv = 0;
            pw = 0;

            compositeSymbol = false;
        }
        protected override bool validate(int aCharVal)
        {
            return (aCharVal >= 48) && (aCharVal <= 57);
        }

        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = CharacterFilter.filterFunctionCharacter(srcValSeq);
            int[] re = null;
            if (srcValSeq.Length == MessageLength)
            {
                if ((srcValSeq[0] == 48) || (srcValSeq[0] == 49))
                {
                    re = new int[MessageLength];
                    Array.Copy(srcValSeq, 0, re, 0, MessageLength);
                }
            }
            return re;
        }

        public override int[] convertCodeword(CharacterFilter userInput)
        {
            return userInput.getValidMsgValSeq(true);
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            return codewordSeq;
        }
        public override BarElement[] translate(int[] codewordSeq)
        {
            Barcodes.BarElement[] bars = new BarElement[GetBarCount()];
            int idx;
            for (idx = 0; idx < bars.Length; idx++)
            {
                bars[idx] = new BarElement();
            }
            int barCount = 0;
            barCount = AddBars(bars, barCount, LeftGuard, false);
            int[] elementWidths = Rss14Layout.getSymbolElementWidths(codewordSeq, compositeSymbol);
            barCount = AddBars(bars, barCount, elementWidths, false);
            AddBars(bars, barCount, RightGuard, true);
            return bars;
        }
        public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            Barcodes.BarElement[] bars = translate(codewordSeq);
            if (bars == null)
            {
                return null;
            }
            BarElement[][] matrix = new BarElement[1][];
            matrix[0] = bars;
            return matrix;
        }
        #endregion
        #region  Helper method

        private int GetBarCount()
        {
            return 46;
        }
        private int AddBars(BarElement[] bars, int barCount, int[] elementWidths, bool isHeightChange)
        {
            int ofs = barCount;
            for (int idx = 0; idx < elementWidths.Length; idx++)
            {
                if (ofs % 2 == 1)
                {
                    bars[ofs].setType(BarElement.oo);
                }
                else
                {
                    bars[ofs].setType(BarElement.op);
                }
                bars[ofs].setModuleWidth(elementWidths[idx]);
                bars[ofs].setInterval(false);
                ofs++;
            }
            return ofs;
        }
        public override HumanReadableText[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            HumanReadableText[] hri = new HumanReadableText[1];
            hri[0] = new HumanReadableText();
            if (hasChecksum && pn)
            {
                msgSeqVal = appendCheckSum(msgSeqVal);
            }
            hri[0].textStr = TextConverter.convertToString(msgSeqVal);
            hri[0].distanceY = po;
            return hri;
        }

        public bool getCompositeSymbol()
        {
            return compositeSymbol;
        }

        public void setCompositeSymbol(bool compositeSymbol)
        {
            this.compositeSymbol = compositeSymbol;
        }
        #endregion
    }
}
