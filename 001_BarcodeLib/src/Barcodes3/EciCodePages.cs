/*
 * Translates an ECI number into a code page number by comparing it against the static fields
 * below, one after another. The field values are the ECI numbers, and GetCodePage returns the
 * matching code page; for example, 26 gives 65001 and 20 gives 932. A number with no usable entry
 * yields -1 whether or not a field lists it, so callers must check for -1 before using the result.
 */
namespace Barcodes3
{
    class EciCodePages
    {
        /// <summary>
        /// These are static fields, not constants, and GetCodePage compares against their current
        /// values, so assigning to one changes which input it matches.
        /// </summary>
        internal static int EciCp437Default     = 0;
        internal static int EciIso8859_1Default = 1;
        /// <summary>
        /// ECI 0 and 2 both map to code page 437, and 1 and 3 both map to 28591, so each pair gives
        /// identical results.
        /// </summary>
        internal static int EciCp437Alt         = 2;
        internal static int EciIso8859_1Alt     = 3;
        /// <summary>
        /// Static field initialisers run in declaration order, so this field gets 2 only because
        /// EciCp437Alt is declared above it. Moving it higher would leave it at 0.
        /// </summary>
        internal static int DefaultEci          = EciCp437Alt;
        internal static int EciIso8859_2        = 4;
        internal static int EciIso8859_3        = 5;
        internal static int EciIso8859_4        = 6;
        internal static int EciIso8859_5        = 7;
        internal static int EciIso8859_6        = 8;
        internal static int EciIso8859_7        = 9;
        internal static int EciIso8859_8        = 10;
        internal static int EciIso8859_9        = 11;
        internal static int EciIso8859_10       = 12;
        internal static int EciIso8859_11       = 13;
        internal static int EciIso8859_13       = 15;
        internal static int EciIso8859_14       = 16;
        internal static int EciIso8859_15       = 17;
        internal static int EciIso8859_16       = 18;
        internal static int EciShiftJis         = 20;
        internal static int EciWindows1250      = 21;
        internal static int EciWindows1251      = 22;
        internal static int EciWindows1252      = 23;
        internal static int EciWindows1256      = 24;
        internal static int EciUtf16Be          = 25;
        internal static int EciUtf8             = 26;
        internal static int EciAscii            = 27;
        internal static int EciBig5             = 28;
        internal static int EciGb18030          = 29;
        internal static int EciGbk              = 30;

        /// <summary>
        /// Returns at the first field equal to eci. Order would only matter if two tested fields
        /// held the same value.
        /// </summary>
        internal static int GetCodePage(int eci)
        {
            if (eci == EciCp437Default)
            {
                return 437;
            }
            else if (eci == EciIso8859_1Default)
            {
                return 28591;
            }
            else if (eci == EciCp437Alt)
            {
                return 437;
            }
            else if (eci == EciIso8859_1Alt)
            {
                return 28591;
            }
            else if (eci == EciIso8859_2)
            {
                return 28592;
            }
            else if (eci == EciIso8859_3)
            {
                return 28593;
            }
            else if (eci == EciIso8859_4)
            {
                return 28594;
            }
            else if (eci == EciIso8859_5)
            {
                return 28595;
            }
            else if (eci == EciIso8859_6)
            {
                return 28596;
            }
            else if (eci == EciIso8859_7)
            {
                return 28597;
            }
            else if (eci == EciIso8859_8)
            {
                return 28598;
            }
            else if (eci == EciIso8859_9)
            {
                return 28599;
            }
            else if (eci == EciIso8859_10)
            {
                // This entry, like 8859-11, 8859-14, 8859-16, ASCII and GBK below, is listed but
                // returns -1, giving callers the same result as an unknown number.
                return -1;
            }
            else if (eci == EciIso8859_11)
            {
                return -1;
            }
            else if (eci == EciIso8859_13)
            {
                return 28603;
            }
            else if (eci == EciIso8859_14)
            {
                return -1;
            }
            else if (eci == EciIso8859_15)
            {
                return 28605;
            }
            else if (eci == EciIso8859_16)
            {
                return -1;
            }
            else if (eci == EciShiftJis)
            {
                return 932;
            }
            else if (eci == EciWindows1250)
            {
                return 1250;
            }
            else if (eci == EciWindows1251)
            {
                return 1251;
            }
            else if (eci == EciWindows1252)
            {
                return 1252;
            }
            else if (eci == EciWindows1256)
            {
                return 1256;
            }
            else if (eci == EciUtf16Be)
            {
                return 1201;
            }
            else if (eci == EciUtf8)
            {
                return 65001;
            }
            else if (eci == EciAscii)
            {
                return -1;
            }
            else if (eci == EciBig5)
            {
                return 950;
            }
            else if (eci == EciGb18030)
            {
                return 936;
            }
            else if (eci == EciGbk)
            {
                return -1;
            }

            // Reached for negative input, for 14 and 19, which no field holds, and for anything
            // above 30.
            return -1;
        }
    }
}
