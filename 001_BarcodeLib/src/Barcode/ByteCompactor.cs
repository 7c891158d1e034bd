using System.Collections;

namespace Barcode
{
	/// <summary>
	/// Codeword conversion for BYTE Compaction
	/// ISO/IEC 15438:2001 $10.4.4
	/// </summary>
	internal class ByteCompactor
	{
		/// <summary>
		/// Modulus of basic operations in this GF
		/// </summary>
		private static int MODULUS=929;
	
		/// <summary>
		/// Conversion routine for general BYTE compaction
		/// </summary>
		/// <param name="bStr">Original data</param>
		/// <returns>Codeword sequence</returns>
		public static int[] conversion(byte[] bStr)
		{
			// Each group of 8 input bytes folds into one pad value; past the end of the data only
			// the shift applies. For example, 9 bytes give npad = 2.
			int npad=bStr.Length%8==0?bStr.Length/8:bStr.Length/8+1;

			int[] pad=new int[npad];

			int count,count1;

			for(count=0;count<npad;count++)
			{	
				pad[count]=0;
				for(count1=0;count1<8;count1++)
				{
					pad[count]<<=1;
					if(count*8+count1<bStr.Length)
						pad[count]+=bStr[count*8+count1];
				}
			}

			int[] cSeq=baseConversion(pad,npad);

			ArrayList rc=new ArrayList();

			rc.Add(920);
			// 924 is used only when npad is a multiple of 6, so every value goes through the
			// 6-to-5 radix step; otherwise 901.
			rc.Add((npad%6!=0)?901:924);//Latch or shift

			for(count=0;count<cSeq[0];count++)
				rc.Add(cSeq[count+1]);

			int[] res=new int[rc.Count];
			for(count=0;count<res.Length;count++)
				res[count]=(int)rc[count];

			return res;
		}

		/// <summary>
		/// Represent the data into base 900 form
		/// </summary>
		/// <param name="cSeq">The original data bytes</param>
		/// <param name="len">Number of bytes for conversion</param>
		/// <returns>Codeword sequence where the first codeword represents
		/// the length of the codeword sequence, the rest are the data
		/// codewords in base 900 representation</returns>
		private static int[] baseConversion(int[] cSeq,int len)
		{
			int[] cwSeq=new int[len+1];//Store the resulting codeword sequence with an additional length byte
			int count0=len/6;
			int countR=len%6;

			int cwCount=0;

			for(int count=0;count<count0;count++)//Radix 900 conversion for every 6 bytes
			{
				long res=0;
				int count1;
				for(count1=0;count1<6;count1++)
				{
					// Folds 6 values as base-256 digits into a long, so the sum is kept in 64
					// bits.
					res*=256;
					res+=cSeq[count*6+count1];
				}

				int[] temp=new int[5];
				// Five base-900 digits come out least significant first and are written most
				// significant first.
				for(int count2=0;count2<5;count2++)
				{
					temp[count2]=(int)(res%900);
					res/=900;
				}

				for(int count3=0;count3<5;count3++)
					cwSeq[++cwCount]=temp[4-count3];
			}

			// Leftover values (fewer than 6) are copied unchanged. The total written never exceeds
			// len, so cwSeq fits.
			for(int count=0;count<countR;count++)
				cwSeq[++cwCount]=cSeq[len-countR+count];

			cwSeq[0]=cwCount;

			return cwSeq;
		}

		/// <summary>
		/// Generate codeword matrix for the TC DEFINED PDF417 symbol
		/// ISO/IEC 15438:2001 $12.1.3
		/// </summary>
		/// <param name="codewordSeq">Codeword sequence</param>
		/// <param name="nRow">Number of rows</param>
		/// <param name="nCol">Number of columns</param>
		/// <param name="ver">Security level from I-IX</param>
		/// <returns>Codeword matrix</returns>
		public static int[][] generateCodewordMatrix(int[] codewordSeq,int nRow,int nCol,int ver)
		{
			int[] newSeq=fillInCodeword(codewordSeq,nRow,nCol,ver);
			int[] errCodeword=generateErrorCodes(newSeq,ver);

			int dCount=0,eCount=0;
			int[][] mat=new int[nRow][];
			for(int count=0;count<nRow;count++)
				mat[count]=new int[nCol];

			// Fills from the bottom-right cell backwards: error codewords first, then newSeq. Read
			// row by row from the top-left, the matrix holds cSeq in order, then the 900 pads,
			// then the error codewords in reverse order.
			for(int count=0;count<nRow;count++)
			{
				for(int count1=0;count1<nCol;count1++)
				{
					if(eCount<C.ErrorCorrectionTables.NUM_ERR_CODE[ver])
						mat[nRow-1-count][nCol-1-count1]=errCodeword[eCount++];
					else
						if(dCount<newSeq.Length)
							mat[nRow-1-count][nCol-1-count1]=newSeq[dCount++];
				}
			}

			return mat;
		}

		/// <summary>
		/// Fill in codewords for the unused area
		/// ISO/IEC 15438:2001 $12.1.3
		/// </summary>
		/// <param name="cSeq">Original codeword sequence</param>
		/// <param name="nRow">Number of rows</param>
		/// <param name="nCol">Number of columns</param>
		/// <param name="ver">Security level from I-IX</param>
		/// <returns>New codeword sequence filled with proper pad codewords</returns>
		private static int[] fillInCodeword(int[] cSeq,int nRow,int nCol,int ver)
		{
			int rc=nRow*nCol-C.ErrorCorrectionTables.NUM_ERR_CODE[ver]-cSeq.Length;

			int[] newCSeq=new int[cSeq.Length+rc];

			// Pads with 900 at the front and stores cSeq reversed, to match the backward fill of
			// the matrix.
			for(int count=0;count<rc;count++)
				newCSeq[count]=900;

			for(int count=rc;count<newCSeq.Length;count++)
				newCSeq[count]=cSeq[cSeq.Length-1-(count-rc)];

			return newCSeq;
		}


		/// <summary>
		/// Generate error codes for data codewords
		/// ISO/IEC 15438:2001 $F.3
		/// </summary>
		/// <param name="cData">Data codewords</param>
		/// <param name="ver">Security level from I-IX</param>
		/// <returns>Error codewords</returns>
		private static int[] generateErrorCodes(int[] cData,int ver)
		{
			int errNum=C.ErrorCorrectionTables.NUM_ERR_CODE[ver];

			int[] errCoef=null;		
			// Uses the coefficient table whose length equals the error count. Null is returned if
			// none matches.
			for(int count=0;count<C.ErrorCorrectionTables.ERROR_COEFFICIENT.Length;count++)
				if(errNum==C.ErrorCorrectionTables.ERROR_COEFFICIENT[count].Length)
				{					
					errCoef=C.ErrorCorrectionTables.ERROR_COEFFICIENT[count];
					break;
				}

			if(errCoef==null) return null;

			int[] error=new int[errNum];

			for(int count=0;count<error.Length;count++)
				error[count]=0;

			for(int count=0;count<cData.Length;count++)
			{
				// Walks cData from its end, which visits the reversed data in original order, then
				// the pads.
				int temp=(cData[cData.Length-1-count]+error[errNum-1])%MODULUS;

				for(int count1=0;count1<error.Length-1;count1++)
				{
					// Both operands are below 929, so the product stays well within int.
					int cE=MODULUS-temp*errCoef[error.Length-1-count1]%MODULUS;
					error[error.Length-1-count1]=(error[error.Length-2-count1]+cE)%MODULUS;
				}

				error[0]=(MODULUS-temp*errCoef[0]%MODULUS)%MODULUS;
			}
			
			
			for(int count=0;count<error.Length;count++)
			{
				// The remainder is negated mod 929, with zero left as zero.
				if(error[count]!=0) error[count]=MODULUS-error[count];
			}

			return error;
		}
	}
}
