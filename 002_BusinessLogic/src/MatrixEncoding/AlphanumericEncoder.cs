/*
 * Packs text into a 45-character alphanumeric scheme. IsAllAlphanumeric and IsAlphanumeric test
 * input values, including the GS1 separator and control values. convert maps each value to its
 * table index and writes pairs of indices as 11-bit groups, with an odd last one as 6 bits. Under
 * GS1 a separator is written as '%' and a literal '%' is doubled, so the number of characters
 * written can exceed the input length.
 */
using System.Collections.Generic;
using Barcodes3;
namespace MatrixEncoding
{
    internal class AlphanumericEncoder
    {
        /// <summary>
        /// A character's position here is its encoded value: digits 0–9, letters 10–35, then space
        /// and the eight symbols at 36–44, so '%' is 38.
        /// </summary>
        private static char[] Characters = new char[]
		{
			'0',
			'1',
			'2',
			'3',
			'4',
			'5',
			'6',
			'7',
			'8',
			'9',
			'A',
			'B',
			'C',
			'D',
			'E',
			'F',
			'G',
			'H',
			'I',
			'J',
			'K',
			'L',
			'M',
			'N',
			'O',
			'P',
			'Q',
			'R',
			'S',
			'T',
			'U',
			'V',
			'W',
			'X',
			'Y',
			'Z',
			' ',
			'$',
			'%',
			'*',
			'+',
			'-',
			'.',
			'/',
			':'
		};

        //checks each value in buf has value of this mode
        internal static bool IsAllAlphanumeric(int[] buf)
        {
            int value;
            for (int i = 0; i < buf.Length; ++i)
            {
                value = buf[i];
                // Stops at the first value outside the set; an empty array passes.
                if (!AlphanumericEncoder.IsAlphanumeric(value))
                {
                    return false;
                }
            }
            return true;
        }

        //check value is valid character or GS1 control char
        internal static bool IsAlphanumeric(int value)
        {
            // Separator and control values pass although they are not in the table; convert turns
            // the separator into '%' itself.
            if (value == Barcodes3.BarcodeMessage.Gs1Separator)//FNC1
                return true;
            if (Barcodes3.BarcodeMessage.IsControlCodeValue(value))//(char)0x1D
                return true;

            if (value >= '0' && value <= '9')
            {
                return true;
            }
            if (value >= 'A' && value <= 'Z')
            {
                return true;
            }
            if (value == ' ' || value == '$' || value == '%' || value == '*' || value == '+' || value == '-' || value == '.' || value == '/' || value == ':')
            {
                return true;
            }
            return false;
        }

        public static void convert(int[] srcStream, int offset, int dataLen, BitBuffer bufStream, bool gs1Enable)
        {
            List<int> charValues = new List<int>();
            int charCount = 0;
            int end = offset + dataLen;
            for (int j = offset; j < end; ++j)
            {
                if (srcStream[j] == Barcodes3.BarcodeMessage.Gs1Separator)
                {   //FNC1
                    charValues.Add(getCharIndex('%'));
                    charCount++;
                }
                else if (srcStream[j] < 255)//make sure byte
                {
                    // Values of 255 or more, other than the separator, skip this branch and add
                    // nothing to charCount.
                    char c = (char)(srcStream[j]);
                    charValues.Add(getCharIndex(c));
                    ++charCount;
                    if (gs1Enable && (c == '%'))//extra % for GS1 FNC1
                    {
                        charValues.Add(getCharIndex('%'));
                        ++charCount;
                    }
                }
                
            }

            // Each pair becomes first*45+second in 11 bits, e.g. 'AB' gives 10*45+11 = 461; the
            // largest, 44*45+44 = 2024, still fits.
            for (int k = 0; k < (charCount / 2); ++k)
            {
                int value = charValues[k * 2] * 45 + charValues[k * 2 + 1];
                bufStream.assign(value, 11);
            }
            if ((charCount % 2) == 1)//one char left
            {
                bufStream.assign(charValues[charCount - 1], 6);
            }
        }

        /// <summary>
        /// Linear search; a character outside the table gives -1.
        /// </summary>
        private static int getCharIndex(char c)
        {//find index of mode character table
            for (int i = 0; i < AlphanumericEncoder.Characters.Length; i++)
            {
                if (c == AlphanumericEncoder.Characters[i])
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
