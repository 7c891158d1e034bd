/*
 * Encodes a run of X12 characters as 0–39 values, packing three values into two codewords, and
 * returns them with the count in slot 0, ending with the unlatch; ECI positions are not handled.
 */
namespace DataMatrix2
{
    internal class X12Encoder
    {
        internal const int UnlatchValue = 254;

        internal static int[] EncodeX12(int[] data, int start, int count)
        {
            int[] values = new int[count * 3];
            int pos = 0;
            for (int index = 0; index < count; index++)
            {
                int character = data[start + index];
                values[pos++] = GetX12Value(character);
            }
            int valueCount = pos;
            int[] result = new int[valueCount + 10];
            pos = 0;
            // Example: "AB1" gives 14, 15, 5, so 14*1600 + 15*40 + 5 + 1 = 23006, written as 89
            // and 222.
            for (int triplet = 0; triplet < valueCount / 3; triplet++)
            {
                int packed = values[triplet * 3] * 1600 + values[triplet * 3 + 1] * 40 + values[triplet * 3 + 2] + 1;
                result[++pos] = packed / 256;
                result[++pos] = packed % 256;
            }
            int remainder = valueCount % 3;
            // One or two leftover characters follow the unlatch as ASCII codewords, each value
            // modulo 128 plus one; '7' (55) gives 56.
            if (remainder == 1)
            {
                result[++pos] = UnlatchValue;
                result[++pos] = data[start + count - 1] % 128 + 1;
            }
            else if (remainder == 2)
            {
                result[++pos] = UnlatchValue;
                result[++pos] = data[start + count - 2] % 128 + 1;
                result[++pos] = data[start + count - 1] % 128 + 1;
            }
            else
            {
                result[++pos] = UnlatchValue;
            }
            result[0] = pos;
            return result;
        }

        /// <summary>
        /// Maps 13, 42, 62 and space to 0–3, digits to 4–13 and A–Z to 14–39; any other value gives
        /// 0, the same as 13.
        /// </summary>
        private static int GetX12Value(int character)
        {
            if (character == 13)
            {
                return 0;
            }
            if (character == 42)
            {
                return 1;
            }
            if (character == 62)
            {
                return 2;
            }
            if (character == 32)
            {
                return 3;
            }
            if (character >= 48 && character <= 57)
            {
                return character - 44;
            }
            if (character >= 65 && character <= 90)
            {
                return character - 51;
            }
            return 0;
        }
    }
}
