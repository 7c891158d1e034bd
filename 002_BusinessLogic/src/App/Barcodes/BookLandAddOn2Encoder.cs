/*
 * Accepts a Bookland number followed by a two-digit add-on and turns the add-on into bars.
 * validate checks the length, the separator position and the prefix of the main number, and
 * translate passes the codewords as text to the inherited EncodeTwoDigitAddOn.
 */
using System;
using Barcodes3;
using Barcodes;
using Text;

namespace App.Barcodes
{
    internal class BookLandAddOn2Encoder:BookLandEncoder
    { 
        /// <summary>
        /// These static fields hide nothing in the base class, because BookLandEncoder's dataLength
        /// is private; both happen to be 12.
        /// </summary>
        private static int dataLength = 12;
        private static int addOnLength = 2;

        public BookLandAddOn2Encoder():base()
        {
            encodingType=46;
            typeWithAddOn = true;
        }

        public sealed override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq, 2752513); 

            int[] validatedVals = null;

            // The expected layout is 12 main digits, the separator value at index 12, then 2
            // add-on digits, 15 entries in all; the length test runs first, so reading index 12
            // cannot go out of range.
            if (srcValSeq.Length == dataLength + 1 + addOnLength 
                && srcValSeq[dataLength]==2752513)
            {
                //check if feed in ISBN string valide
                if (srcValSeq[0]!=57 ||
                    srcValSeq[1]!=55||
                    (srcValSeq[2]!=56 && 
                    srcValSeq[2]!=57))
                {						
                    // The first three characters must be '9', '7', then '8' or '9'; the digits
                    // themselves are not checked one by one here.
                    return null;
                }	
			
                validatedVals=new int[dataLength + 1 + addOnLength];
                Array.Copy(srcValSeq, 0, validatedVals, 0, validatedVals.Length);
            }
			
	            
            return validatedVals;
        }

        ///
        /// <summary>translate code word to bar sequence</summary>	
        public BarElement[] translate(int[] codewordSeq, int index)
        {
            // convertToString leaves out every value of 127 or more, so a separator value left in
            // codewordSeq does not reach the add-on encoder.
            return(EncodeTwoDigitAddOn(TextConverter.convertToString(codewordSeq)));
        }
    }
}
