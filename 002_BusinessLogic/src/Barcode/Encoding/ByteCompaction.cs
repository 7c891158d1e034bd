namespace Barcode.Encoding
{
	using System;
	
	/// <summary> Encode bytes using groups of 6 bytes per 5 codewords</summary>
	internal class ByteCompaction
	{
		/// <summary> * This method is used to encode bytes. Byte compaction converts each
		/// * group of 6 bytes into 5 base 900 codewords; remaining bytes are
		/// * written one per codeword.
		/// * 
		/// * @param srcStream Int Array containing the valid message values.
		/// * @param offset The starting offset of the processed buffer
		/// * @param dataLen The number of values to process
		/// </summary>
		public static int[] convert(int[] srcStream, int offset, int dataLen)
		{
			// Element 0 receives the codeword count. dataLen + 1 is enough because 6 bytes give 5
			// codewords and each leftover byte gives one.
			int[] destStream = new int[dataLen + 1];
			// group of 6
			int pos = dataLen / 6;
			int mod = dataLen % 6;
			int codewordCount = 0;
			for (int p = 0; p < pos; p++)
			{
				Checksum.FixedBigInteger a = new Checksum.FixedBigInteger();
				int q;
				for (q = 0; q < 6; q++)
				{
					// Six bytes form a value below 256^6 (about 2.8e14), which fits in 5 base-900
					// digits because 900^5 is about 5.9e14.
					a = Checksum.FixedBigInteger.Multiply(a, new Checksum.FixedBigInteger(256L));
					a = Checksum.FixedBigInteger.Add(a, new Checksum.FixedBigInteger(srcStream[offset + p * 6 + q]));
				}
				int[] digitValue = new int[5];
				for (int i = 0; i < 5; i++)
				{
					digitValue[i] = Checksum.FixedBigInteger.mod(a, 900);
					a = Checksum.FixedBigInteger.div(a, 900);
				}
				for (int i = 0; i < 5; i++)
				{
					// Most significant codeword first.
					destStream[++codewordCount] = digitValue[4 - i];
				}
			}
			
			for (int q = 0; q < mod; q++)
			{
				// The leftover dataLen % 6 bytes are copied unchanged.
				destStream[++codewordCount] = srcStream[offset + dataLen - mod + q];
			}
			
			destStream[0] = (int) codewordCount;
			return (destStream);
		}
	}
}
