namespace Barcode.Symbologies
{
    using Barcodes4;
    using System;

    internal class Itf14Encoder : Interleaved2Of5Encoder
    {
        private const int MessageLength = 13;

        public Itf14Encoder()
        {
            this.encodingType = 0x12;
            this.checksumMode = BarcodeEncoder.ModeForced;
            this.quietZoneMode = BarcodeEncoder.ModeForced;
            this.bearerBarMode = BarcodeEncoder.ModeEnabled;
            this.hriMode = BarcodeEncoder.ModeEnabled;
            this.defaultQuietZone = 2;
            this.defaultBearerBar = 1;
        }

        public sealed override int[] appendCheckSum(int[] srcValSeq)
        {
            int num = srcValSeq.Length;
            int num2 = 0;
            for (int i = 0; i < num; i++)
            {
                int num4 = srcValSeq[(num - 1) - i];
                int num5 = (i % 2) == 0 ? 3 : 1;
                if ((num4 >= 0x30) && (num4 <= 0x39))
                {
                    num2 += (num4 - 0x30) * num5;
                }
            }
            num2 = (10 - (num2 % 10)) % 10;
            return Text.TextConverter.appendChecksum(srcValSeq, num2 + 0x30);
        }

        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            int[] destinationArray = null;
            if (srcValSeq.Length == 13)
            {
                destinationArray = new int[13];
                Array.Copy(srcValSeq, 0, destinationArray, 0, 13);
            }
            return destinationArray;
        }
    }
}
