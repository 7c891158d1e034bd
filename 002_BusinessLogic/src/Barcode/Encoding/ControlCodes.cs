namespace Barcode.Encoding
{
    /// <summary>
    /// Function codewords of PDF417 and MicroPDF417 (ISO/IEC 15438)
    /// </summary>
    internal class ControlCodes
    {
        /// <summary>Latch to Text Compaction</summary>
        internal const int LatchToText = 900;
        /// <summary>Latch to Byte Compaction</summary>
        internal const int LatchToByte = 901;
        /// <summary>Latch to Numeric Compaction</summary>
        internal const int LatchToNumeric = 902;
        /// <summary>Shift to Byte Compaction</summary>
        internal const int ShiftToByte = 913;
        /// <summary>Latch to Byte Compaction, byte count a multiple of 6</summary>
        internal const int LatchToByteMultipleOf6 = 924;
        /// <summary>Reader Initialisation</summary>
        internal const int ReaderInit = 921;
        /// <summary>Macro PDF417 terminator</summary>
        internal const int MacroTerminator = 922;
        /// <summary>Begin of Macro PDF417 control block</summary>
        internal const int MacroControlBlock = 928;
    }
}
