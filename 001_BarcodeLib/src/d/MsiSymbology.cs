namespace d
{
    /// <summary>
    /// MSI Plessey without check digit (type 31)
    /// </summary>
    class Symbology31 : Barcodes4.BarcodeEncoder
    {
        public Symbology31()
        {
            encodingType = 31;
        }

        protected override bool validate(int aCharVal)
        {
            return aCharVal >= '0' && aCharVal <= '9';
        }

        public override int[] validate(int[] srcValSeq)
        {
            return null;
        }

        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            return userInput.getValidMsgValSeq(true);
        }

        public override int[] appendCheckSum(int[] codewordSeq)
        {
            return codewordSeq;
        }

        public override Barcodes.BarElement[] translate(int[] codewordSeq)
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

    class Symbology32 : Symbology31 { }
    class Symbology33 : Symbology31 { }
    class Symbology34 : Symbology31 { }
    class Symbology35 : Symbology31 { }
}
