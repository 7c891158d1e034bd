using System;
using System.Collections;

namespace Barcode
{
	/// <summary>
	/// A helper class to manage the bit stream.
	/// </summary>
	internal class BitBuffer
	{
		/// <summary>
		/// The bits are stored in an arraylist
		/// </summary>
		private ArrayList Bits;
	
		/// <summary>
		/// The capacity of the bit stream, if specified
		/// </summary>
		private int    Capacity;

		/// <summary>
		/// Initialize the internal variables
		/// </summary>
		public BitBuffer()
		{
			Bits     = new ArrayList();
			// Capacity 0 means no limit: isOverflow never reports and numUnusedBits returns 0.
			Capacity = 0;
		}

		/// <summary>
		/// Initialize the internal variables with a pre-defined stream
		/// capacity
		/// </summary>
		/// <param name="capacity">Bit Capacity</param>
		public BitBuffer(int capacity)
		{			
			Bits     = new ArrayList();
			Capacity = capacity;
		}

		/// <summary>
		/// Check if the actually number of bits added to the stream
		/// has exceeded the pre-defined capacity.
		/// </summary>
		/// <returns>true if more bits have been added</returns>
		public bool isOverflow()
		{
			// Adding bits past Capacity is allowed. Overflow only shows up here and in
			// getBitStream.
			return Capacity>0 && Bits.Count>Capacity;
		}

		/// <summary>
		/// Number of preserved unused bits
		/// </summary>
		/// <returns>Number of preserved unused bits</returns>
		public int numUnusedBits()
		{
			if(Capacity<=0) return 0;

			if(Capacity<Bits.Count) return 0;

			return Capacity-Bits.Count;
		}

		/// <summary>
		/// Number of bits actually used
		/// </summary>
		/// <returns>Number of bits actually used</returns>
		public int numUsedBits()
		{
			return Bits.Count;
		}

		/// <summary>
		/// Add a bit stream to the stream
		/// </summary>
		/// <param name="bits">A bit stream in the form of byte array</param>
		/// <returns>Number of added bits</returns>
		public int addBits(byte[] bits)
		{
			int rc=0;
			for(int count=0;count<bits.Length;count++)
			{
				// Bytes are stored as given and are not checked to be 0 or 1.
				Bits.Add(bits[count]);
				rc++;
			}

			return rc;
		}
		
		/// <summary>
		/// Add a bit stream to the stream directly from a binary string
		/// </summary>
		/// <param name="str">String of bits</param>
		/// <returns>Number of added bits</returns>
		public int addBits(string str)
		{
			int rc=0;
			for(int count=0;count<str.Length;count++)
			{
				// Characters other than '0' and '1' are skipped and not counted, so the result can
				// be less than str.Length.
				if(str[count]=='0')
				{
					Bits.Add((byte)0);
					rc++;
				}
				else
					if(str[count]=='1')
				{
					Bits.Add((byte)1);
					rc++;
				}
			}

			return rc;

		}

		/// <summary>
		/// Add a bit stream with certain length from a binary string
		/// </summary>
		/// <param name="str">String of bits</param>
		/// <param name="len">Length of bits</param>
		/// <returns>Number of added bits</returns>
		public int addBits(string str,int len)
		{
			// len counts characters read, not bits added. An out-of-range len returns -1 and adds
			// nothing.
			if(len<0||len>str.Length) return -1;

			int rc=0;
			for(int count=0;count<len;count++)
			{
				if(str[count]=='0')
				{
					Bits.Add((byte)0);
					rc++;
				}
				else
					if(str[count]=='1')
				{
					Bits.Add((byte)1);
					rc++;
				}
			}

			return rc;
		}

		/// <summary>
		/// Extract original bit stream byte-wise 
		/// </summary>
		/// <returns>Original bit stream</returns>
		public byte[] getBitStream()
		{
			// An overflowed buffer yields null rather than a cut-down stream.
			if(isOverflow()) return null;

			byte[] rc=new byte[Bits.Count];

			// The unboxing cast needs every element to be a byte, and each addBits overload only
			// adds bytes.
			for(int count=0;count<Bits.Count;count++)
				rc[count]=(byte)Bits[count];

			return rc;
		}
	}
}
