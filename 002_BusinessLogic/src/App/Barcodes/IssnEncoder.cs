/*
 * Encodes ISSN numbers as a UPC-A-style symbol. validate takes 9 digits and prefixes '9', '7', '7'
 * to make 12, the inherited appendCheckSum adds the check digit, and convertToHRI lays out the 13
 * characters as text and can add an "ISSN" caption. The caption's final character comes from
 * computeIssnCheckDigit, a separate mod-11 digit worked out from the original digits.
 */
using System;
using Barcodes3;
using Barcodes;
using Text;

namespace App.Barcodes
{
    internal class IssnEncoder:UpcAEncoder2 
    {
        public bool showTopText=true;
		
        private static int dataLength =	9;

        public IssnEncoder():base()
        {
            encodingType=15;
        }

        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq); 

            int[] validatedVals = null;

            // The 9 digits land at indexes 3 to 11 after the prefix, which is where
            // computeIssnCheckDigit and the caption read them.
            if (srcValSeq.Length == dataLength && Array.TrueForAll(srcValSeq, validate))
            {
                validatedVals=new int[dataLength + 3];
                validatedVals[0] = 57;
                validatedVals[1] = 55;
                validatedVals[2] = 55;
                Array.Copy(srcValSeq, 0, validatedVals, 3, dataLength);
            }

            return validatedVals;
        }

        /// <summary>convert code words to human readable character. the return value can be null if the human 
        /// readable character is unnecessary. </summary>	
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            //compute the check sum
            int[] withCheckDigit = appendCheckSum(msgSeqVal);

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
            // appendStr must have at least 13 characters; the first goes bottom-left and the next
            // twelve are split six and six around the middle guard.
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
            res[2].textStr= appendStr.Substring(0, 1);
            res[2].startBarId=0;
            res[2].stopBarId=EdgeGuardPattern.Length;
            res[2].position = Barcode2.TextSymbol.TEXT_POSITION_BOTTOMLEFT;
            res[2].distanceX=2;
            res[2].distanceY=textMarginInPixel;					
			
            if (showTopText)
            {
                //techincally,this text doesn't belong here; it should be in the title, differnt font size than HRI 
                res[3] = new Barcode2.TextSymbol();
                string	hriStr = "ISSN ";

                // For input "031784700", appendStr starts "977031784700", so this builds "ISSN
                // 0317-847" and then adds the mod-11 digit '1', giving "ISSN 0317-8471".
                hriStr+=appendStr.Substring(3, 4) + "-";
                hriStr+=appendStr.Substring(7, 3);
                hriStr+=computeIssnCheckDigit(msgSeqVal);

                res[3].textStr=hriStr;
                res[3].position=Barcode2.TextSymbol.TEXT_POSITION_TOPCENTER;
                res[3].distanceX=0;
                res[3].distanceY=0;
                res[3].textType = 1;
            }

            return res;
        }

        //determine the check digit automatically
        private char computeIssnCheckDigit(int[] codewordSeq)
        {
            //compute the check sum digit	
            int sum=0;

            // Reads indexes 3 to 9 with weights 8 down to 2. For digits 0,3,1,7,8,4,7:
            // 0+21+6+35+32+12+14 = 120, 120 % 11 = 10, (11 - 10) % 11 = 1, so '1' is returned.
            int weight = 8;
            for (int t = 3; t < 10; t++) 
            {
                sum+=weight*(codewordSeq[t]-48);
                weight--;
            }
				
            sum = (11-sum%11)%11;
				
            // A result of 10 cannot be one digit, so it is shown as 'X'; a remainder of 0 gives 0
            // because of the outer % 11.
            if (sum!=10) 
            {
                return (char)(sum+48);
            }
            else 
            {
                return 'X';
            }
        }
    } 
}
