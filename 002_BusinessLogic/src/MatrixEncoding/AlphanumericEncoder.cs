using System.Collections.Generic;
using Barcodes3;
namespace MatrixEncoding
{
    internal class AlphanumericEncoder
    {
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
            List<int> tmpChar = new List<int>();
            int tmpCharLen = 0;
            int str_end = offset + dataLen;
            for (int j = offset; j < str_end; ++j)
            {
                if (srcStream[j] == Barcodes3.BarcodeMessage.Gs1Separator)
                {   //FNC1
                    tmpChar.Add(canConvert('%'));
                    tmpCharLen++;
                }
                else if (srcStream[j] < 255)//make sure byte
                {
                    char c = (char)(srcStream[j]);
                    tmpChar.Add(canConvert(c));
                    ++tmpCharLen;
                    if (gs1Enable && (c == '%'))//extra % for GS1 FNC1
                    {
                        tmpChar.Add(canConvert('%'));
                        ++tmpCharLen;
                    }
                }
                
            }

            for (int k = 0; k < (tmpCharLen / 2); ++k)
            {
                int value = tmpChar[k * 2] * 45 + tmpChar[k * 2 + 1];
                bufStream.assign(value, 11);
            }
            if ((tmpCharLen % 2) == 1)//one char left
            {
                bufStream.assign(tmpChar[tmpCharLen - 1], 6);
            }
        }

        private static int canConvert(char c)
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
