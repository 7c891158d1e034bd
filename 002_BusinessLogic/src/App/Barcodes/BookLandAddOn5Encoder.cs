/*
 * Accepts a Bookland number followed by a five-digit add-on and turns the add-on into bars.
 * validate checks the total length, the separator at index 12 and the '978' or '979' prefix, then
 * returns a copy of the whole sequence; translate sends the codewords as text to
 * EncodeFiveDigitAddOn.
 */
using System;
using Barcodes3;
using Barcodes;
using Text;

namespace App.Barcodes
{
    internal class BookLandAddOn5Encoder:BookLandEncoder 
    {
        private static int dataLength	=	12;
        private static int addOnLength	=	5;
		
        public BookLandAddOn5Encoder():base()
        {			
            encodingType=14;
            typeWithAddOn = true;			
        }
		
        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, 2752514); 
			
				
            int[] validatedVals = null;

            // 12 main digits plus the separator plus 5 add-on digits gives 18 entries; any other
            // length, or a different value at index 12, returns null.
            if (srcValSeq.Length== dataLength + 1 + addOnLength 
                && srcValSeq[dataLength]==2752514)
            {						
                if (srcValSeq[0]!=57 ||
                    srcValSeq[1]!=55||
                    (srcValSeq[2]!=56 && 
                     srcValSeq[2]!=57))
                {						
                    return null;
                }	
			
                validatedVals=new int[dataLength+1 + addOnLength];
                Array.Copy(srcValSeq, 0, validatedVals, 0, validatedVals.Length);
            }

            return validatedVals;
        }

        ///
        /// <summary>translate code word to bar sequence</summary>	
        public BarElement[] translate(int[] codewordSeq, int index)
        {
            // Values of 127 or more, such as the separator, are dropped by convertToString before
            // encoding.
            return(EncodeFiveDigitAddOn(TextConverter.convertToString(codewordSeq)));
        }
    }
}
