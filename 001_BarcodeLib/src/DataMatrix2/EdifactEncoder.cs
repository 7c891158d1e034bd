/*
 * Packs characters as 6-bit EDIFACT values, four per three codewords, and finishes a sequence
 * whose symbol end falls inside a partial group. EncodeEdifact returns a length-prefixed array
 * like the other mode encoders. CompleteEdifactEncoding later works on a finished codeword array.
 * It uses the character count of the final group and the symbol capacity to choose one of three
 * endings: insert the unlatch value, rewrite trailing characters as ASCII codewords, or leave the
 * sequence as it is.
 */
namespace DataMatrix2
{
    internal class EdifactEncoder
    {
        internal static int[] EncodeEdifact(int[] data, int start, int count, bool isLast)
        {
            // Allows four slots per character, though only one value per character plus the
            // optional unlatch is written.
            int[] values = new int[count * 4];
            int pos = 0;
            for (int index = 0; index < count; index++)
            {
                int character = data[start + index];
                values[pos++] = ToEdifactValue(character);
            }
            // A segment followed by other data ends with value 31, the unlatch, packed like a
            // character. The last segment leaves this to CompleteEdifactEncoding.
            if (!isLast)
            {
                values[pos++] = 31;
            }
            int valueCount = pos;
            int[] result = new int[valueCount + 10];
            pos = 0;
            for (int group = 0; group < valueCount / 4; group++)
            {
                // Example: "ABCD" maps to 1, 2, 3, 4; packed is 270532, written as 4, 32, 196.
                int packed = (values[group * 4] << 18) + (values[group * 4 + 1] << 12) + (values[group * 4 + 2] << 6) + values[group * 4 + 3];
                result[++pos] = (packed >> 16) & 0xff;
                result[++pos] = (packed >> 8) & 0xff;
                result[++pos] = packed & 0xff;
            }
            int remainder = valueCount % 4;
            int restStart = 4 * (valueCount / 4);
            // Leftover values are left-aligned in whole bytes with zero low bits: one value fills
            // the top 6 of 8 bits, two fill 12 of 16, and three fill 18 of 24.
            if (remainder == 1)
            {
                int packedOne = values[restStart] << 2;
                result[++pos] = packedOne & 0xff;
            }
            else if (remainder == 2)
            {
                int packedTwo = (values[restStart] << 10) + (values[restStart + 1] << 4);
                result[++pos] = (packedTwo >> 8) & 0xff;
                result[++pos] = packedTwo & 0xff;
            }
            else if (remainder == 3)
            {
                int packedThree = (values[restStart] << 18) + (values[restStart + 1] << 12) + (values[restStart + 2] << 6);
                result[++pos] = (packedThree >> 16) & 0xff;
                result[++pos] = (packedThree >> 8) & 0xff;
                result[++pos] = packedThree & 0xff;
            }
            result[0] = pos;
            return result;
        }

        /// <summary>
        /// 64–94 map to 0–30, 32–63 keep their value, and anything else becomes 0.
        /// </summary>
        private static int ToEdifactValue(int character)
        {
            if (character >= 64 && character <= 94)
            {
                return character - 64;
            }
            if (character >= 32 && character <= 63)
            {
                return character;
            }
            return 0;
        }

        /// <summary>
        /// Inverse for 6-bit values: 0–31 become 64–95, and 32–63 are unchanged.
        /// </summary>
        private static int EdifactValueToAscii(int value)
        {
            if (value >= 64)
            {
                return 0;
            }
            if (value >= 32)
            {
                return value;
            }
            return value + 64;
        }

        internal static int[] CompleteEdifactEncoding(int[] codewords, int lastTripletChars, int symbolCapacity)
        {
            // Number of codewords that still fit in the symbol.
            int remaining = symbolCapacity - codewords.Length;
            if (lastTripletChars == 4)
            {
                // A full final group with two or fewer spare codewords gets no unlatch.
                if (remaining <= 2)
                {
                    return codewords;
                }
                return AppendUnlatch(codewords, 4);
            }
            if (lastTripletChars == 3)
            {
                return AppendUnlatch(codewords, 3);
            }
            // When the symbol is full or has one spare codeword, one or two trailing characters
            // are rewritten in place as ASCII codewords (value plus one) instead of gaining an
            // unlatch.
            if (remaining == 0 || remaining == 1)
            {
                int length = codewords.Length;
                if (lastTripletChars == 1)
                {
                    int first = (codewords[length - 1] >> 2) & 0x3f;
                    codewords[length - 1] = EdifactValueToAscii(first) + 1;
                }
                else if (lastTripletChars == 2)
                {
                    if (remaining == 0)
                    {
                        int first = (codewords[length - 2] >> 2) & 0x3f;
                        // The second value straddles both bytes: the two low bits of the first
                        // byte and the four high bits of the second.
                        int second = ((codewords[length - 2] & 3) << 4) + ((codewords[length - 1] >> 4) & 0x0f);
                        codewords[length - 2] = EdifactValueToAscii(first) + 1;
                        codewords[length - 1] = EdifactValueToAscii(second) + 1;
                    }
                    else
                    {
                        return AppendUnlatch(codewords, 2);
                    }
                }
                return codewords;
            }
            return AppendUnlatch(codewords, lastTripletChars);
        }

        /// <summary>
        /// Writes the 6-bit unlatch value 31 (011111) into the zero low bits the partial group
        /// left, spilling into one new codeword when needed. After one value the last byte gains 01
        /// and the new byte is 11110000 (240). After two values the last byte gains 0111 and the
        /// new byte is 11000000 (192). After three values the six free bits take 31 and no codeword
        /// is added.
        /// </summary>
        private static int[] AppendUnlatch(int[] codewords, int lastTripletChars)
        {
            int length = codewords.Length + 1;
            if (lastTripletChars == 3)
            {
                length = codewords.Length;
            }
            int[] result = new int[length];
            for (int index = 0; index < codewords.Length; index++)
            {
                result[index] = codewords[index];
            }
            switch (lastTripletChars)
            {
                case 1:
                    result[length - 2] = result[length - 2] | 1;
                    result[length - 1] = 240;
                    break;
                case 2:
                    result[length - 2] = result[length - 2] | 7;
                    result[length - 1] = 192;
                    break;
                case 3:
                    result[length - 1] = result[length - 1] | 31;
                    break;
                case 4:
                    // the unlatch alone in a new triplet
                    result[length - 1] = 31 << 2;
                    break;
            }
            return result;
        }
    }
}
