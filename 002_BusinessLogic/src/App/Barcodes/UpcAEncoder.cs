/*
 * Builds UPC-A symbols: validate accepts 11 digit characters, appendCheckSum adds the mod-10 check
 * digit, translate writes start guard, six left digits, middle guard, six right digits and end
 * guard into one row, and convertToHRI places the 12 characters as four text blocks. translate and
 * convertToHRI need the sequence with its check digit; the text blocks locate themselves by bar
 * indexes that assume the layout translate writes.
 */
using System;
using Barcodes3;
using Barcodes;
using Barcodes4;
using Text;

namespace App.Barcodes
{
    internal class UpcAEncoder:SupplementBase
    {
        private static int dataLength = 11 ;

        public UpcAEncoder():base()
        {
            encodingType=40;
            ascenderFullRatio = ((float)0.932653);

            checksumMode = ModeForced;
            quietZoneMode = ModeForced;
            bearerBarMode = ModeEnabled;
            hriMode = ModeEnabled;
            defaultQuietZone=2;
            defaultBearerBar=0;
        }

        ///
        /// <summary>allow digit character which belong to 0-9 set. </summary>
        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
			
            int[] validatedVals = null;

            // Length 11 is tested first; each element must also pass the inherited single-value
            // validate.
            if (srcValSeq.Length == dataLength && Array.TrueForAll(srcValSeq, validate)) 
            {
                validatedVals =new int[dataLength];
                Array.Copy(srcValSeq, 0, validatedVals, 0, dataLength);
            }
		
            return validatedVals;
        }

        ///
        /// <summary>compute check sum following </summary>
        public sealed override int[] appendCheckSum(int[] codewordSeq)
        {	
            // Weights are 3, 1, 3, ... from the rightmost character. For "03600029145": 5*3 + 4 +
            // 1*3 + 9 + 2*3 + 0 + 0 + 0 + 6*3 + 3 + 0 = 58, so the check digit is (10 - 8) % 10 =
            // 2, giving "036000291452".
            int codewordSeqLen = codewordSeq.Length;
            int checkSum = 0;

            int i;
            int val;
            int weight;

            for (i = 0; i< codewordSeqLen; i++)
            {
                val = codewordSeq[codewordSeqLen - 1 - i];	
				
                weight = (i % 2==0 ? 3 : 1);
				
                // Non-digit values contribute nothing but still use a weight position.
                if (val >= 48 && val <= 57)
                {
                    checkSum += (val - 48) * weight;
                }
            }
				
            checkSum = (10 - checkSum %10) % 10;

            int[] withCheckDigit = new int[codewordSeq.Length +1];
        
            withCheckDigit[codewordSeq.Length] = checkSum + 48;
            Array.Copy(codewordSeq, 0, withCheckDigit, 0, codewordSeq.Length);

            return withCheckDigit;
        }

        ///
        /// <summary>translate code word to bar sequence</summary>	
        public sealed override BarElement[] translate(int[] codewordSeq)
        {
            // The array is sized for 12 digits and the loops read indexes 0 to 11, so the check
            // digit must already be present.
            BarElement[] res = new BarElement[countBars(codewordSeq) ];

            int i ;
            for(i=0; i<res.Length; i++)
            {
                res[i] = new BarElement();
            }

            int p = 0;
            int p1 = 0;

            //draw the start
            p = WriteBarSequence(res, p, EdgeGuardPattern, false, true);		
			
            // p1 records where the left digits start; SetBarMetrics then marks the bars from p1 to
            // p as ascenders at ascenderFullRatio.
            p1=p;
            
            //draw left part
            for(int t=0; t<6; t++)
            {
                int id= codewordSeq[t]-48;
			
                if ((id >= 0)&&(id<=9))
                {
                    p = WriteBarSequence(res, p, LeftOddPatterns[id], false, false);
                }
            }	
            
            //record the middle guard bar start / end position
            SetBarMetrics(res, p1, p, BarElement.TYPEEX_ASCENDER, ascenderFullRatio); 
			
            
            //draw mid
            p = WriteBarSequence(res, p, MiddleGuardPattern, false, false);	
            
            p1=p;
            
            
            //draw right part
            for(int t=6; t<12; t++)
            {
                // A value outside '0' to '9' writes no pattern and leaves p unchanged, so the end
                // guard moves earlier in the array.
                int id = codewordSeq[t] - 48;
			
			
                if ((id >= 0)&&(id<=9))
                {
                    p = WriteBarSequence(res, p, RightPatterns[id], false, true); 
                }
            }

            
            //record the middle guard bar start / end position
            SetBarMetrics(res, p1, p, BarElement.TYPEEX_ASCENDER, ascenderFullRatio);
            
            //draw stop
            WriteBarSequence(res, p, EdgeGuardPattern, true, true);
            return res;
        }
       
        ///
        /// <summary>translate code words to bar matrix. </summary>	
        public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
        {
            BarElement[] trans = translate (codewordSeq);		
			
            if (trans == null)
            {
                return null;
            }
			
            BarElement[][] res = new BarElement[1][]; 
            res[0]= trans;

            return res;
        }

        /// <summary>
        /// Two edge guards, one middle guard and 12 digits of BarsPerDigit bars each; the argument
        /// does not change the count.
        /// </summary>
        private int countBars(int[] codewordSeq)
        {
            int	c = EdgeGuardPattern.Length+MiddleGuardPattern.Length+EdgeGuardPattern.Length;
            c += ((dataLength + 1) * BarsPerDigit) ;
            return (c);
        }

        ///
        /// <summary>convert code words to human readable character. the return value can be null if the human 
        /// readable character is unnecessary. </summary>	
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            //compute the check sum
            int[] withCheckDigit = appendCheckSum(msgSeqVal);

            // For "036000291452": "0" goes bottom-left beside the start guard, "36000" under the
            // left six digit patterns, "29145" under the right six and "2" bottom-right. The first
            // and last digits are still drawn as bars but shown outside.
            string	appendStr = TextConverter.convertToString(withCheckDigit);
            Barcode2.TextSymbol[] res = new Barcode2.TextSymbol[4];
					
            res[0] = new Barcode2.TextSymbol();
            res[0].textStr=appendStr.Substring(1, 5);
            res[0].startBarId=EdgeGuardPattern.Length;
            res[0].stopBarId=res[0].startBarId+6*BarsPerDigit;
            res[0].distanceX=0;
            res[0].distanceY=textMarginInPixel;

            res[1] = new Barcode2.TextSymbol();
            res[1].textStr=appendStr.Substring(6, 5);
            res[1].startBarId=EdgeGuardPattern.Length
                +6*BarsPerDigit
                +MiddleGuardPattern.Length;
            res[1].stopBarId=res[1].startBarId+6*BarsPerDigit;
            res[1].distanceX=0;
            res[1].distanceY=textMarginInPixel;

            //technically, this text doesn't belong here; it should be in the top text 
            res[2] = new Barcode2.TextSymbol();
            res[2].textStr=appendStr.Substring(0, 1);
            res[2].startBarId=0;
            res[2].stopBarId=EdgeGuardPattern.Length;
            res[2].position=Barcode2.TextSymbol.TEXT_POSITION_BOTTOMLEFT;
            res[2].distanceX=2;
            res[2].distanceY=textMarginInPixel;

            //technically, this text doesn't belong here; it should be in the top text 
            res[3] = new Barcode2.TextSymbol();
            res[3].textStr=appendStr.Substring(11, 1);
            // The block starts one bar before the end guard and spans its length, placing the
            // check digit just past the last right digit.
            res[3].startBarId=EdgeGuardPattern.Length+MiddleGuardPattern.Length+12*BarsPerDigit-1;
            res[3].stopBarId=res[3].startBarId+EdgeGuardPattern.Length;
            res[3].position=Barcode2.TextSymbol.TEXT_POSITION_BOTTOMRIGHT;
            res[3].distanceX=2;
            res[3].distanceY=textMarginInPixel;

            return res;
        }
    }
}
