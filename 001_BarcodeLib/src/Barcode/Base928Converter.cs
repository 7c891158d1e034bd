using System;

namespace Barcode
{
	/// <summary>
	/// Codeword conversion of a bit stream in base 928
	/// </summary>
	internal class Base928Converter
	{
		/// <summary>
		/// Modulus of basic operations in this GF
		/// </summary>
		private static int MODULUS=929;

		/// <summary>
		/// Powers of two in base 928 representation, one row per bit position.
		/// </summary>
		private static int[][] Powers=new int[69][];

		/// <summary>
		/// Number of error correction codewords for each error level
		/// </summary>
		private static int[] EccCodewordCounts=new int[]{4, 4, 5, 5, 6, 6, 7, 4, 5, 6, 7, 7, 4, 5, 6, 7, 8};

		/// <summary>
		/// Base928 radix conversion implementation
		/// </summary>
		/// <param name="bStr">The original bit representation of data</param>		
		/// <returns>Array of Codeword Sequence</returns>
		public static int[] base928RadixConversion(byte[] bStr)
		{
			// The table is rebuilt on every call, but its contents are the same each time.
			preparePowersOfTwo();

			// Each 69-bit block gets a stride of 7 slots. A full block always yields exactly 7
			// codewords, so only the last block can be shorter, and the first nCount slots hold
			// the result with no gaps.
			int[] cSeq=new int[(bStr.Length/69+2)*7];

			int nCount=convertBitBlocks(bStr,cSeq,bStr.Length);

			int[] rc=new int[nCount];

			Array.Copy(cSeq,0,rc,0,nCount);

			return rc;

		}

		/// <summary>
		/// Prepare the table of powers of two in base 928
		/// </summary>
		private static void preparePowersOfTwo()
		{
			int count;
			for(count=0;count<Powers.Length;count++)
				Powers[count]=new int[7];

			int[] X=new int[7];

			X[6]=1;
			for(int count1=5;count1>=0;count1--)
				X[count1]=0;

			for(int count2=0;count2<7;count2++)
				Powers[0][count2]=X[count2];


			// Row k holds 2^k as seven base-928 digits, most significant at index 0. The top digit
			// is never reduced, and for 2^68 it is 462.
			for(int count3=1;count3<69;count3++)
			{
				int temp=0,count4;
				for(count4=6;count4>=1;count4--)
				{
					temp=2*X[count4]+temp/928;
					X[count4]=temp%928;
					Powers[count3][count4]=X[count4];
				}

				X[0]=2*X[0]+temp/928;
				Powers[count3][0]=X[0];
			}
		}

		/// <summary>
		/// Basic radix conversion routine
		/// </summary>
		/// <param name="b">Bit stream representation</param>
		/// <param name="c">Codeword sequence representation</param>
		/// <param name="bLen">Bit stream length</param>
		/// <returns>Number of generated codeword words</returns>
		private static int convertBitBlocks(byte[] b,int[] c,int bLen)
		{
			int cLen=0,bCount=0,count;

			int cCount,cCount0=0;

			while(bCount<bLen)
			{
				 // Blocks are capped at 69 bits because bs/10+1 base-928 digits hold any bs-bit
				 // value only up to bs = 69: 928^7 ≈ 5.93e20 just exceeds 2^69 ≈ 5.90e20. For
				 // example, 10 bits give 2 codewords and 59 bits give 6.
				 int bs=Math.Min(bLen-bCount,69);
			
				 cLen+=(cCount=(bs/10+1));			
				
				for(count=0;count<cCount;count++)
					c[cCount0+count]=0;

				for(count=0;count<bs;count++)
				{
					// The last bit of a block has weight 2^0. Only a byte equal to 1 counts as
					// set.
					if(b[bCount+bs-count-1]==1)
					{
						for(int count1=0;count1<cCount;count1++)
							c[cCount0+count1]+=Powers[count][count1+7-cCount];
					}
				}

				// Carries run from the lowest digit toward index 0. Index 0 is left unreduced, but
				// the block-size cap keeps it below 928.
				for(count=cCount-1;count>0;count--)
				{
					c[cCount0+count-1]+=c[cCount0+count]/928;
					c[cCount0+count]%=928;
				}

				bCount+=69;
				cCount0+=7;
			}

			return cLen;
		}


		/// <summary>
		/// Generate code word matrix in TC defined PDF417 symbol
		/// </summary>
		/// <param name="codewordSeq">Codeword sequence</param>
		/// <param name="nRow">Number of rows</param>
		/// <param name="nCol">Number of columns</param>
		/// <param name="ver">Error code I-IX</param>
		/// <returns>Codeword matrix</returns>
		public static int[][] generateCodewordMatrix(int[] codewordSeq,int nRow,int nCol,int ver)
		{
			// The input is reversed because generateErrorCodes reads its input from the end.
			int[] reverseSeq=new int[codewordSeq.Length];
			for(int count=0;count<codewordSeq.Length;count++)
				reverseSeq[count]=codewordSeq[codewordSeq.Length-1-count];

			int[] errorSeq=generateErrorCodes(reverseSeq,ver);

			int dataCount=0,errCount=0;

			int[][] mat=new int[nRow][];

			for(int count=0;count<nRow;count++)
				mat[count]=new int[nCol];

			// Cells fill backward from the bottom-right: error codewords first, then data. Read
			// forward, the data therefore comes in its original order, followed by the error
			// codewords in reverse. Any unfilled leading cells stay 0.
			for(int count1=0;count1<nRow;count1++)
			{
				for(int count2=0;count2<nCol;count2++)
				{
					if(errCount<EccCodewordCounts[ver])
						mat[nRow-1-count1][nCol-1-count2]=errorSeq[errCount++];
					else
						if(dataCount<reverseSeq.Length)
							mat[nRow-1-count1][nCol-1-count2]=reverseSeq[dataCount++];
				}
			}

			return mat;
		}

		/// <summary>
		/// Generate error codes
		/// </summary>
		/// <param name="dataWords">Data words</param>
		/// <param name="ver">Error code level I-IX</param>
		/// <returns>Error codes</returns>
		private static int[] generateErrorCodes(int[] dataWords,int ver)
		{
			// ver must be 0..16. The count equals total minus data codewords of that size, e.g.
			// 10-6 = 4 for 2x5.
			int errNum=EccCodewordCounts[ver];

			int[] errCoef=null;
			for(int count=0;count<C.ErrorCorrectionTables.ERROR_COEFFICIENT.Length;count++)
				if(errNum==C.ErrorCorrectionTables.ERROR_COEFFICIENT[count].Length)
				{
					errCoef=C.ErrorCorrectionTables.ERROR_COEFFICIENT[count];
					break;
				}

			// Returns null when no coefficient table has exactly errNum entries.
			if(errCoef==null) return null;

			int[] error=new int[errNum];

			for(int count=0;count<error.Length;count++)
				error[count]=0;

			for(int count=0;count<dataWords.Length;count++)
			{
				// Polynomial division mod 929, one data word per step. Products stay below
				// 929*929, so int does not overflow.
				int temp=(dataWords[dataWords.Length-1-count]+error[errNum-1])%MODULUS;

				for(int count1=0;count1<error.Length-1;count1++)
				{
					int value=MODULUS-temp*errCoef[error.Length-1-count1]%MODULUS;
					error[error.Length-1-count1]=(error[error.Length-2-count1]+value)%MODULUS;
				}

				error[0]=(MODULUS-temp*errCoef[0]%MODULUS)%MODULUS;
			}
			
			
			// Remainders are negated mod 929; a zero stays zero.
			for(int count=0;count<error.Length;count++)
				if(error[count]!=0) error[count]=MODULUS-error[count];

			return error;
		}
	}

}
