namespace Barcodes2
{
    /// <summary>
    /// Code 39 Extended (type 4): each ASCII character 0..127 is drawn as its
    /// full-ASCII pair of Code 39 characters.
    /// </summary>
    class Code39ExtendedWriter : Code39Writer
    {
        public Code39ExtendedWriter()
        {
            encodingType = 4;
        }

        /// <summary>
        /// Checks whether the character is an ASCII character.
        /// </summary>
        /// <param name="aCharVal"></param>
        /// <returns></returns>
        protected override bool validate(int aCharVal)
        {
            // The range 0..127 is also what keeps the FullAsciiTable lookup in convertToFullAscii
            // within bounds.
            return aCharVal >= 0 && aCharVal <= 127;
        }

        /// <summary>
        /// Converts the message into the Code 39 characters of its full-ASCII pairs.
        /// </summary>
        /// <param name="userInput"></param>
        /// <returns></returns>
        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
        {
            // Everything after this point, checksum and bars alike, works on the pair characters,
            // not on the raw message.
            return convertToFullAscii(userInput.getValidMsgValSeq(true));
        }

        /// <summary>
        /// Converts to human-readable interpretation: the original characters, and
        /// the check character taken over the pairs.
        /// </summary>
        /// <param name="msgSeqVal"></param>
        /// <param name="hasChecksum"></param>
        /// <returns></returns>
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            int[] myMsg = msgSeqVal;
            // The check character is computed over the encoded pairs, because those are what the
            // bars carry. It is then appended to the original characters.
            if (hasChecksum && showChecksumChar)
            {
                int[] pairs = appendCheckSum(convertToFullAscii(msgSeqVal));
                myMsg = Text.TextConverter.appendChecksum(msgSeqVal, pairs[pairs.Length - 1]);
            }
            // Base gets false so it does not compute a second check character over the raw
            // message.
            return base.convertToHRI(myMsg, false);
        }

        /// <summary>
        /// Replaces each character by its entry of the full-ASCII table.
        /// </summary>
        /// <param name="srcValSeq"></param>
        /// <returns></returns>
        private int[] convertToFullAscii(int[] srcValSeq)
        {
            string pairs = "";
            for (int i = 0; i < srcValSeq.Length; i++)
            {
                // Leading '~' characters of a table entry are dropped before the entry joins the
                // encoded text.
                pairs += Code93Symbology.FullAsciiTable[srcValSeq[i]].TrimStart('~');
            }
            return Text.TextConverter.convertToValueSeq(pairs);
        }
    }
}
