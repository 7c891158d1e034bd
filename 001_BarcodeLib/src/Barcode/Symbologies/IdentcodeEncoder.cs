/*
 * Identcode on top of interleaved 2 of 5 rendering. It accepts exactly 11 digits, always adds a
 * mod-10 check digit weighted 4 and 9, and prints the readable text in groups separated by dots
 * and spaces.
 */
namespace Barcode.Symbologies
{
    using Barcodes4;
    using System;

    internal class IdentcodeEncoder : Interleaved2Of5Encoder
    {
        private static int MessageLength = 11;

        public IdentcodeEncoder()
        {
            this.encodingType = 0x14;
            this.wideNarrowRatio = 3f;
            this.checksumMode = BarcodeEncoder.ModeForced;
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            int length = codewordSeq.Length;
            int sum = 0;
            for (int i = 0; i < length; i++)
            {
                int charVal = codewordSeq[(length - 1) - i];
                // Weights alternate 4, 9 starting from the rightmost value, and non-digits add
                // nothing. For 12345678901 the sum is 284, so the check digit is (10 - 4) % 10 =
                // 6.
                int weight = (i % 2) == 0 ? 4 : 9;
                if ((charVal >= 0x30) && (charVal <= 0x39))
                {
                    sum += (charVal - 0x30) * weight;
                }
            }
            sum = (10 - (sum % 10)) % 10;
            return Text.TextConverter.appendChecksum(codewordSeq, sum + 0x30);
        }

        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            // The check digit is appended whatever hasChecksum says, so an 11-digit message gives
            // the 12 characters the substrings below read.
            int[] src = this.appendCheckSum(msgSeqVal);
            string str = Text.TextConverter.convertToString(src);
            Barcode2.TextSymbol[] symbols = new Barcode2.TextSymbol[1];
            symbols[0] = new Barcode2.TextSymbol();
            // Groups of 2.3 3.3 and then the check digit: 12345678901 with check 6 reads 12.345
            // 678.901 6.
            symbols[0].textStr = str.Substring(0, 2) + ".";
            symbols[0].textStr = symbols[0].textStr + str.Substring(2, 3) + " ";
            symbols[0].textStr = symbols[0].textStr + str.Substring(5, 3) + ".";
            symbols[0].textStr = symbols[0].textStr + str.Substring(8, 3) + " ";
            symbols[0].textStr += str.Substring(11, 1);
            symbols[0].distanceY = this.textMarginInPixel;
            return symbols;
        }

        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            int[] destinationArray = null;
            // Any other length after filtering returns null.
            if (srcValSeq.Length == MessageLength)
            {
                destinationArray = new int[MessageLength];
                Array.Copy(srcValSeq, 0, destinationArray, 0, MessageLength);
            }
            return destinationArray;
        }
    }
}
