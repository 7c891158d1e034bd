namespace Barcode.Encoding
{
	using System;

	/// <summary> Encode strings of digits in groups of up to 44 digits</summary>
	internal class NumericCompaction
	{
		/// <summary> * This method is used to encode strings containing only digits.
		/// * Each group of up to 44 digits, preceded by a leading 1, is converted
		/// * into base 900 codewords. ECI codewords are inserted where the
		/// * control function manager holds an ECI item.
		/// * 
		/// * @param srcStream Int Array containing the valid message values.
		/// * @param offset The starting offset of the processed buffer
		/// * @param dataLen The number of values to process
		/// * @param ctrlFuncMgr The control and function character handler
		/// </summary>
		public static int[] convert(int[] srcStream, int offset, int dataLen, Barcodes3.ControlItemList ctrlFuncMgr)
		{
			// Element 0 receives the codeword count.
			int[] destStream = new int[dataLen + 1];
			// group of 44
			int pos = dataLen / 44;
			int mod = dataLen % 44;
			int codewordCount = 0;
			
			// ECI items are looked up only at offset and at each later 44-digit boundary.
			Barcodes3.ControlItem ctrlItem = ctrlFuncMgr.getECICtrlItem(offset);
			
			if (ctrlItem != null)
			{
				int[] tmp = EciCodewordEncoder.getECICodewordSeq(ctrlItem.getValue());
				System.Array.Copy((System.Array) tmp, 0, (System.Array) destStream, codewordCount + 1, tmp.Length);
				codewordCount += tmp.Length;
			}
			
			for (int p = 0; p < pos; p++)
			{
				// The leading 1 preserves leading zeros. 44 digits give a value in [10^44,
				// 2*10^44), which fits in 15 base-900 codewords because 900^15 is about 2.05e44.
				Checksum.LargeInteger a = new Checksum.LargeInteger("1");
				int q;
				for (q = 0; q < 44; q++)
				{
					a = Checksum.LargeInteger.Multiply(a, new Checksum.LargeInteger(10L));
					a = Checksum.LargeInteger.Add(a, new Checksum.LargeInteger(getNumberFromChar(srcStream[offset + p * 44 + q])));
				}
				int[] digitValue = new int[15];
				for (int i = 0; i < 15; i++)
				{
					digitValue[i] = Checksum.LargeInteger.RemainderByScalar(a, 900);
					a = Checksum.LargeInteger.DivideByScalar(a, 900);
				}
				
				for (int i = 0; i < 15; i++)
				{
					destStream[++codewordCount] = digitValue[14 - i];
				}
				
				ctrlItem = ctrlFuncMgr.getECICtrlItem(offset + (p + 1) * 44);
				
				if (ctrlItem != null)
				{
					int[] tmp = EciCodewordEncoder.getECICodewordSeq(ctrlItem.getValue());
					System.Array.Copy((System.Array) tmp, 0, (System.Array) destStream, codewordCount + 1, tmp.Length);
					codewordCount += tmp.Length;
				}
			}
			
			if (mod > 0)
			{
				Checksum.LargeInteger a = new Checksum.LargeInteger("1");
				int q;
				for (q = 0; q < mod; q++)
				{
					a = Checksum.LargeInteger.Multiply(a, new Checksum.LargeInteger(10L));
					a = Checksum.LargeInteger.Add(a, new Checksum.LargeInteger(getNumberFromChar(srcStream[offset + pos * 44 + q])));
				}
				
				// mod digits plus the leading 1 need mod / 3 + 1 codewords. Example: "00042"
				// becomes 100042, which gives the codewords 111 and 142.
				int len = (int) (mod / 3) + 1;
				
				int[] digitValue = new int[len];
				for (int i = 0; i < len; i++)
				{
					digitValue[i] = Checksum.LargeInteger.RemainderByScalar(a, 900);
					a = Checksum.LargeInteger.DivideByScalar(a, 900);
				}
				
				for (int i = 0; i < len; i++)
				{
					// Most significant codeword first.
					destStream[++codewordCount] = digitValue[len - 1 - i];
				}
			}
			destStream[0] = (int) codewordCount;
			return (destStream);
		}
		
		/// <summary> * This method is used to extract numeric value from original default 
		/// * encoded characters
		/// * 
		/// * @param value - The character value to be resolved
		/// </summary>
		private static long getNumberFromChar(int value)
		{
			// Maps '0'..'9' to 0..9. The value is not range-checked.
			return (value - 48);
		}
	}
}
