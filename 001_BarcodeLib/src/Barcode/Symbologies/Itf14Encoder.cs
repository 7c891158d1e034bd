/*
 * ITF-14 variant of interleaved 2 of 5. It accepts exactly 13 digits and forces the 3/1-weighted
 * check digit, giving 14 digits, an even count that needs no padding. The quiet zone is forced and
 * a bearer bar is on by default.
 */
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
            int length = srcValSeq.Length;
            int sum = 0;
            for (int i = 0; i < length; i++)
            {
                int charVal = srcValSeq[(length - 1) - i];
                // Example: 1234567890123 weighs to 109, so the check digit is (10 - 9) % 10 = 1.
                int weight = (i % 2) == 0 ? 3 : 1;
                if ((charVal >= 0x30) && (charVal <= 0x39))
                {
                    sum += (charVal - 0x30) * weight;
                }
            }
            sum = (10 - (sum % 10)) % 10;
            return Text.TextConverter.appendChecksum(srcValSeq, sum + 0x30);
        }

        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
            int[] destinationArray = null;
            // Null for any other length after filtering, which also rules out a 14-digit input
            // that already carries its check digit.
            if (srcValSeq.Length == MessageLength)
            {
                destinationArray = new int[MessageLength];
                Array.Copy(srcValSeq, 0, destinationArray, 0, MessageLength);
            }
            return destinationArray;
        }
    }
}
