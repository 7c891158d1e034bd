using Input;

namespace MatrixEncoding
{
    internal class ByteEncoder
    {
        private const int GroupSeparator = 29;

        internal static bool IsAllByte(int[] srcCodes)
        {
            for (int i = 0; i < srcCodes.Length; ++i)
            {
                if (!ByteEncoder.IsByte(srcCodes[i]))
                {
                    return false;
                }
            }
            return true;
        }

        internal static bool IsByte(int value)
        {
            if (CharacterFilter.oe(value, false))
                return true;
            if (CharacterFilter.oe(value, true))
                return true;

            return value >= 0 && value <= 255;
        }

        internal static void AppendBytes(int[] srcStream, int offset, int dataLen, BitBuffer bufStream, ControlFunctionManager ctrlMgr, bool gs1Enable)
        {
            for (int i = 0; i < dataLen; i++)
            {
                int value = srcStream[offset + i];

                if (CharacterFilter.oe(value, false))
                {
                    if (gs1Enable)
                        bufStream.assign(GroupSeparator, 8);
                }
                else if (value <= 255)
                    bufStream.assign(value, 8);
            }
        }
    }
}
