namespace Barcode.Encoding
{
    /// <summary>
    /// PDF417 encoder (type 101)
    /// </summary>
    internal class Pdf417Encoder : Barcodes4.BarcodeEncoder
    {
        public static long[] ENCODE_CHAR_CLUSTER0 = new long[929];
        public static long[] ENCODE_CHAR_CLUSTER3 = new long[929];
        public static long[] ENCODE_CHAR_CLUSTER6 = new long[929];

        public int dataMode;
        public int errorCorrectionLevel;
        public int rowCount;
        public int columnCount;
        public bool truncated;

        public Pdf417Encoder()
        {
            this.encodingType = 101;
        }

        public static long EncodeChar(int cluster, int codeword)
        {
            return 0;
        }

        protected override bool validate(int aCharVal)
        {
            return true;
        }

        public override int[] validate(int[] srcValSeq)
        {
            return srcValSeq;
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            return null;
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            return codewordSeq;
        }

        public override Barcodes.BarElement[] translate(int[] codewordSeq)
        {
            return null;
        }

        public Barcodes.BarElement[][] translate2D(int[] codewordSeq)
        {
            return null;
        }

        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            return null;
        }

        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            return null;
        }
    }
}
