/*
 * Turns a run of message characters into C40 codewords. Each character becomes one or two small
 * values, with an extra 1, 30 pair first for values 128–255. The values are packed three at a time
 * into two codewords, and the run is closed with the unlatch codeword. EncodeC40 returns the
 * number of used entries in slot 0 and the codewords from slot 1 on, which is the layout
 * HighLevelEncoder.AddCodewords reads. FindTrailingC40Unlatch works separately on a finished
 * sequence.
 */
using System;
using Barcodes3;

namespace DataMatrix2
{
    internal class C40Encoder
    {
        /// <summary>
        /// Codeword that ends a C40 run; FindTrailingC40Unlatch searches for this value.
        /// </summary>
        internal const int UnlatchCode = 254;

        internal static int[] EncodeC40(int[] data, int start, int count, ControlItemList controlItems)
        {
            // A character yields at most four values (two from the 128–255 prefix, two from
            // GetC40Values), so six slots per character plus ten covers every input.
            int[] values = new int[count * 3 * 2 + 10];
            int pos = 0;
            for (int index = 0; index < count; index++)
            {
                int character = data[start + index];
                // Values 128–255 are written as the prefix pair 1, 30 followed by the encoding of
                // the character minus 128.
                if (character >= 128 && character <= 255)
                {
                    values[pos++] = 1;
                    values[pos++] = 30;
                    character -= 128;
                }
                int[] charValues = GetC40Values(character);
                // A null from GetC40Values adds nothing, so that character does not appear in the
                // output.
                if (charValues != null)
                {
                    if (charValues.Length == 1)
                    {
                        values[pos++] = charValues[0];
                    }
                    else
                    {
                        values[pos++] = charValues[0];
                        values[pos++] = charValues[1];
                    }
                }
            }
            int valueCount = pos;
            // Slot 0 is kept for the length, which is why every write below pre-increments pos.
            int[] result = new int[valueCount + 10];
            pos = 0;
            for (int triplet = 0; triplet < valueCount / 3; triplet++)
            {
                // An ECI item at this position closes C40 with an unlatch, copies in the ECI
                // codeword sequence, and latches C40 again before the triplet.
                ControlItem eciItem = controlItems.getECICtrlItem(start + triplet * 3);
                if (eciItem != null)
                {
                    int[] eciCodewords = EciCodewords.getECICodewordSeq(eciItem.getValue());
                    result[++pos] = UnlatchCode;
                    Array.Copy(eciCodewords, 0, result, pos + 1, eciCodewords.Length);
                    pos += eciCodewords.Length;
                    result[++pos] = CodewordTools.C40LatchCodeword;
                }
                // Example: "AB " gives values 14, 15, 3, so 14*1600 + 15*40 + 3 + 1 = 23004,
                // written as 89 and 220.
                int packed = values[triplet * 3] * 1600 + values[triplet * 3 + 1] * 40 + values[triplet * 3 + 2] + 1;
                result[++pos] = packed / 256;
                result[++pos] = packed % 256;
            }
            int remainder = valueCount % 3;
            // One leftover value cannot be packed. Instead the code unlatches and writes the final
            // input character as an ASCII codeword, its value modulo 128 plus one. The upper shift
            // codeword goes first when that character is 128 or more.
            if (remainder == 1)
            {
                result[++pos] = UnlatchCode;
                if (data[start + count - 1] >= 128)
                {
                    result[++pos] = CodewordTools.UpperShiftCodeword;
                }
                result[++pos] = data[start + count - 1] % 128 + 1;
            }
            else if (remainder == 2)
            {
                // Two leftover values are packed with a zero third value, and the unlatch follows.
                int packedPair = values[valueCount - 2] * 1600 + values[valueCount - 1] * 40 + 1;
                result[++pos] = packedPair / 256;
                result[++pos] = packedPair % 256;
                result[++pos] = UnlatchCode;
            }
            else
            {
                result[++pos] = UnlatchCode;
            }
            // pos now indexes the last written codeword, so it equals the codeword count.
            result[0] = pos;
            return result;
        }

        /// <summary>
        /// Checks the last, second-to-last and third-to-last codewords in that order and returns
        /// the first index holding the unlatch. For [.., 254, 7, 9] it returns Length - 3. With no
        /// match it returns the last index, or -1 for an empty array.
        /// </summary>
        internal static int FindTrailingC40Unlatch(int[] codewords)
        {
            int index = codewords.Length - 1;
            if (index >= 0 && codewords[index] == UnlatchCode)
            {
                return index;
            }

            index--;
            if (index >= 0 && codewords[index] == UnlatchCode)
            {
                return index;
            }

            index--;
            if (index >= 0 && codewords[index] == UnlatchCode)
            {
                return index;
            }

            return codewords.Length - 1;
        }

        /// <summary>
        /// Space maps to 3, digits to 4–13 and A–Z to 14–39. Other characters get a prefix 0, 1 or
        /// 2 plus an index; for example '!' (33) gives 1, 0. Anything unmatched returns null.
        /// </summary>
        private static int[] GetC40Values(int character)
        {
            int[] values = null;
            if (character == 32)
            {
                values = new int[1];
                values[0] = 3;
            }
            else if (character >= 48 && character <= 57)
            {
                values = new int[1];
                values[0] = character - 44;
            }
            else if (character >= 65 && character <= 90)
            {
                values = new int[1];
                values[0] = character - 51;
            }
            else if (character >= 0 && character <= 31)
            {
                values = new int[2];
                values[0] = 0;
                values[1] = character;
            }
            else if (character >= 33 && character <= 47)
            {
                values = new int[2];
                values[0] = 1;
                values[1] = character - 33;
            }
            else if (character >= 58 && character <= 64)
            {
                values = new int[2];
                values[0] = 1;
                values[1] = character - 43;
            }
            else if (character >= 91 && character <= 95)
            {
                values = new int[2];
                values[0] = 1;
                values[1] = character - 69;
            }
            else if (character == BarcodeMessage.Gs1Separator)
            {
                values = new int[2];
                values[0] = 1;
                values[1] = 27;
            }
            else if (character >= 96 && character <= 127)
            {
                values = new int[2];
                values[0] = 2;
                values[1] = character - 96;
            }
            return values;
        }
    }
}
