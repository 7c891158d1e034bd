namespace Barcode.Encoding
{
    /// <summary>
    /// Function codewords of PDF417 and MicroPDF417 (ISO/IEC 15438)
    /// </summary>
    internal class ControlCodes
    {
        /// <summary>Latch to Text Compaction</summary>
        internal const int acl = 900;
        /// <summary>Latch to Byte Compaction</summary>
        internal const int acm = 901;
        /// <summary>Latch to Numeric Compaction</summary>
        internal const int aco = 902;
        /// <summary>Shift to Byte Compaction</summary>
        internal const int acp = 913;
        /// <summary>Latch to Byte Compaction, byte count a multiple of 6</summary>
        internal const int acn = 924;
        /// <summary>Reader Initialisation</summary>
        internal const int acq = 921;
        /// <summary>Macro PDF417 terminator</summary>
        internal const int a = 922;
        /// <summary>Begin of Macro PDF417 control block</summary>
        internal const int b = 928;
    }
}
