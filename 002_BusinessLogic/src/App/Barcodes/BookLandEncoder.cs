/*
 * Encodes Bookland numbers as a UPC-A-style symbol and lays out their human-readable text.
 * validate accepts exactly 12 digits that start with 978 or 979, and convertToHRI appends the
 * check digit through the inherited appendCheckSum and then splits the 13-character result into
 * text blocks placed by bar index. showTopText decides whether an extra "ISBN" caption is produced
 * above the bars.
 */
using Barcodes3;
using Barcodes;
using Text;

namespace App.Barcodes
{
    internal class BookLandEncoder:UpcAEncoder2
    {
        public bool showTopText=true;

        private static int dataLength =	12;
        
        public BookLandEncoder():base()
        {
            encodingType=13;
        }
		
        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq); 					

            // The length is checked before TrueForAll, so a short sequence is rejected without
            // testing any element; each element must also pass the inherited single-value
            // validate.
            if (srcValSeq.Length!= dataLength || !System.Array.TrueForAll(srcValSeq, validate))
            {
                return null;
            }								
				
            // Values are character codes: 57 is '9', 55 is '7', 56 is '8', so the number must
            // begin "978" or "979".
            if (srcValSeq[0]!=57 ||
                srcValSeq[1]!=55||
                (srcValSeq[2]!=56 && 
                 srcValSeq[2]!=57))
            {						
                return null;
            }				

            return srcValSeq;
        }

        /// 
        /// 
        /// <summary>convert code words to human readable character. the return value can be null if the human 
        /// readable character is unnecessary. </summary>	
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            //compute the check sum
            int[] withCheckDigit = appendCheckSum(msgSeqVal);

            // Every Substring below needs appendStr to hold at least 13 characters; fewer makes
            // Substring throw ArgumentOutOfRangeException.
            string	appendStr = TextConverter.convertToString(withCheckDigit);
            Barcode2.TextSymbol[] res;
          
            if (showTopText)
            {				
                //top text, end, HRITopTextYDistance
                res = new Barcode2.TextSymbol[4];
            }
            else
            {
                res = new Barcode2.TextSymbol[3];
            }

            // left text 			
            res[0] = new Barcode2.TextSymbol();
            // For appendStr "9780306406157": "780306" sits under the six left digit patterns,
            // "406157" under the six right ones after the middle guard, and "9" goes bottom-left
            // beside the start guard.
            res[0].textStr=appendStr.Substring(1, 6);
            res[0].startBarId=EdgeGuardPattern.Length;
            res[0].stopBarId=res[0].startBarId+6*BarsPerDigit;
            res[0].distanceX=0;
            res[0].distanceY=textMarginInPixel;

            // right text
            res[1] = new Barcode2.TextSymbol();
            res[1].textStr=appendStr.Substring(7, 6);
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
            res[2].position = Barcode2.TextSymbol.TEXT_POSITION_BOTTOMLEFT;
            res[2].distanceX=2;
            res[2].distanceY=textMarginInPixel;					
			
            if (showTopText)
            {
                //techincally,this text doesn't belong here; it should be in the title 
                res[3] = new Barcode2.TextSymbol();
                // Continuing the example, the caption becomes "ISBN 978-0-306406-15-7": three
                // digits, one, six, two, then the last character.
                string	hriStr = "ISBN ";

                hriStr+=appendStr.Substring(0, 3) + "-";
                hriStr+=appendStr.Substring(3, 1) + "-";
                hriStr+=appendStr.Substring(4, 6) + "-";
                hriStr+=appendStr.Substring(10, 2) + "-";
                hriStr+=appendStr.Substring(12, 1);
                res[3].textStr=hriStr;
                res[3].position=Barcode2.TextSymbol.TEXT_POSITION_TOPCENTER;
                res[3].distanceX=0;
                res[3].distanceY=0;
                res[3].textType = 1;
            }
            return res;
        }
    } 
}
