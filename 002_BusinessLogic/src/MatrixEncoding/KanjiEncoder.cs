/*
 * Tests values against two numeric ranges and writes each accepted value as a 13-bit number.
 */
namespace MatrixEncoding
{
    internal class KanjiEncoder
    {
        internal static bool IsAllKanji(int[] srcCodes)
        {
            for (int i = 0; i < srcCodes.Length; ++i)
            {
                if (!KanjiEncoder.IsKanji(srcCodes[i]))
                {
                    return false;
                }
            }
            return true;
        }

        internal static bool IsKanji(int value)
        {
            return (value >= 33088 && value <= 40956) || (value >= 57408 && value <= 60351);
        }

        private static int toKanjiValue(int value)
        {
            // Subtract the range base, then take high byte*192 + low byte: 33346 gives 258, so
            // 1*192+2 = 194; the highest value, 60351, gives 8191, the 13-bit maximum.
            int relative = (value <= 40956) ? (value - 33088) : (value - 49472);
            return (relative >> 8 & 255) * 192 + (relative & 255);
        }

        internal static void AppendKanji(int[] srcStream, int offset, int dataLen, BitBuffer bufStream)
        {
            // No range check here; values must pass IsKanji first.
            for (int i = 0; i < dataLen; ++i)
            {
                int value = KanjiEncoder.toKanjiValue(srcStream[offset + i]);
                bufStream.assign(value, 13);
            }
        }
    }
}
