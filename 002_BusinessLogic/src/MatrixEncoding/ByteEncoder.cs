/*
 * Tests and writes values in byte mode: IsByte accepts 0–255 plus the GS1 separator and control
 * values, and AppendBytes writes each value as 8 bits.
 */
using Barcodes3;

namespace MatrixEncoding
{
    internal class ByteEncoder
    {
        /// <summary>
        /// Written in place of the GS1 separator when gs1Enable is set; without it the separator
        /// writes nothing.
        /// </summary>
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
            if (value == Barcodes3.BarcodeMessage.Gs1Separator)
                return true;
            if (Barcodes3.BarcodeMessage.IsControlCodeValue(value))
                return true;

            return value >= 0 && value <= 255;
        }

        internal static void AppendBytes(int[] srcStream, int offset, int dataLen, BitBuffer bufStream, Barcodes3.ControlItemList ctrlMgr, bool gs1Enable)
        {
            for (int i = 0; i < dataLen; i++)
            {
                int value = srcStream[offset + i];

                // Values above 255 other than the separator are skipped, so the caller's count
                // must match what is actually written.
                if (value == Barcodes3.BarcodeMessage.Gs1Separator)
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
