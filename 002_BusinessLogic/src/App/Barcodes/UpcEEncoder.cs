/*
 * Builds UPC-E symbols from six digits. appendCheckSum expands the six digits to an 11-digit UPC-A
 * number with toUpcA, takes that number's mod-10 check digit and appends it to the six. translate
 * then picks odd or even patterns for each digit from a parity table chosen by the number system
 * and indexed by the check digit. convertToHRI shows the six digits, the number system and the
 * check digit. numberSystem is per instance, defaults to 0 and changes only through
 * setUpceNumberSystem, and the same value drives expansion, parity and text.
 */
using System;
using Barcodes3;
using Barcodes;
using Barcodes4;
using Text;

namespace App.Barcodes
{	
    //the UPCE Barcode drawing class
    internal class UpcEEncoder:SupplementBase
    {
        /// <summary>
        /// Set once in the static constructor and shared by all instances; digitCount is the number
        /// of UPC-E data digits.
        /// </summary>
        private static int digitCount;

        private static int oddParity;
        private static int evenParity;

        protected static int[][] NumberSystem0ParityTable;
        protected static int[][] NumberSystem1ParityTable;

        private int numberSystem;

        static UpcEEncoder()
        {
            digitCount =6 ;

            oddParity=0;
            evenParity = 1;

            // Each row is chosen by the check digit and each column by the digit position;
            // NumberSystem1ParityTable is the element-by-element opposite of
            // NumberSystem0ParityTable. Row 4 here, for example, gives even, odd, even, even, odd,
            // odd.
            NumberSystem0ParityTable= new int[][] {new int[]{evenParity,    evenParity, evenParity,   oddParity, oddParity, oddParity}, //0
                                 new int[]{evenParity, evenParity,    oddParity, evenParity, oddParity, oddParity}, //1
                                 new int[]{evenParity, evenParity,    oddParity, oddParity, evenParity, oddParity}, //2
                                 new int[]{evenParity, evenParity,    oddParity, oddParity, oddParity, evenParity}, //3
                                 new int[]{evenParity, oddParity,    evenParity, evenParity, oddParity, oddParity}, //4
                                 new int[]{evenParity, oddParity,    oddParity, evenParity, evenParity, oddParity}, //5
                                 new int[]{evenParity, oddParity,    oddParity, oddParity, evenParity, evenParity}, //6
                                 new int[]{evenParity, oddParity,    evenParity, oddParity, evenParity, oddParity}, //7
                                 new int[]{evenParity, oddParity,    evenParity, oddParity, oddParity, evenParity}, //8
                                 new int[]{evenParity, oddParity,    oddParity, evenParity, oddParity, evenParity},}; //9
		
            NumberSystem1ParityTable= new int[][] {new int[]{oddParity, oddParity,   oddParity,    evenParity, evenParity, evenParity}, //0
                                 new int[]{oddParity, oddParity,    evenParity, oddParity, evenParity, evenParity}, //1
                                 new int[]{oddParity, oddParity,    evenParity, evenParity, oddParity, evenParity}, //2
                                 new int[]{oddParity, oddParity,    evenParity, evenParity, evenParity, oddParity}, //3
                                 new int[]{oddParity, evenParity,    oddParity, oddParity, evenParity, evenParity}, //4
                                 new int[]{oddParity, evenParity,    evenParity, oddParity, oddParity, evenParity}, //5
                                 new int[]{oddParity, evenParity,    evenParity, evenParity, oddParity, oddParity}, //6
                                 new int[]{oddParity, evenParity,    oddParity, evenParity, oddParity, evenParity}, //7
                                 new int[]{oddParity, evenParity,    oddParity, evenParity, evenParity, oddParity}, //8
                                 new int[]{oddParity, evenParity,    evenParity, oddParity, evenParity, oddParity},}; //9	
        }

        public UpcEEncoder():base()
        {
            encodingType=43;
            ascenderFullRatio = ((float)0.932653);

            checksumMode = ModeForced;
            quietZoneMode = ModeForced;
            bearerBarMode = ModeEnabled;
            hriMode = ModeEnabled;
            defaultQuietZone=2;
            defaultBearerBar=0;
		
            // Number system 0 is the default; toUpcA treats every value other than 0 as '1'.
            numberSystem=0;
        }

        ///
        /// <summary>allow digit character which belong to 0-9 set. </summary>
        public override int[] validate(int[] srcValSeq)
        {
            srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
			
            int[] validatedVals = null;

            // Exactly 6 entries are accepted, each passing the inherited single-value validate.
            if (srcValSeq.Length == digitCount && Array.TrueForAll(srcValSeq, validate)) 
            {
                validatedVals =new int[digitCount];
                Array.Copy(srcValSeq, 0, validatedVals, 0, digitCount);
            }
            return validatedVals;
        }
        
    
        ///
        /// <summary>compute check sum following </summary>
        public sealed override int[] appendCheckSum(int[] codewordSeq)
        {		
            //convert UPCE to UPCA
            int[] UPCA = toUpcA(codewordSeq);

            // The sum runs over the expanded 11-digit UPC-A form, but only one check digit is
            // added to the original 6, giving 7 entries. For "425261", number system 0, the
            // expansion is "04210000526", the sum is 46 and the check digit is 4, so the result is
            // "4252614".
            int codewordSeqLen = UPCA.Length;
            int checkSum = 0;

            int i;
            int val;
            int weight;
            for (i = 0; i< codewordSeqLen; i++)
            {
                val = UPCA[codewordSeqLen - 1 - i];	
				
                weight = (i % 2==0 ? 3 : 1);
				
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

        private int[] toUpcA(int[] upceDigits)
        {
            // upceDigits must hold at least 6 entries; the last digit decides where the zeros go
            // and which digits move.
            int[] UPCA = new int[11];

            UPCA[0] = (this.numberSystem == 0 ? 48 : 49);

            // Last digit '0', '1' or '2': the first two digits, then that last digit, four zeros
            // and digits 3 to 5. "425261" gives "0" + "42" + "1" + "0000" + "526".
            if (upceDigits[5] == 48|| upceDigits[5] == 49||upceDigits[5] == 50)
            {
                UPCA[1] = upceDigits[0];
                UPCA[2] = upceDigits[1];
                UPCA[3] = upceDigits[5];
                UPCA[4] = UPCA[5] = UPCA[6] = UPCA[7] = 48;
                UPCA[8] = upceDigits[2];
                UPCA[9] = upceDigits[3];
                UPCA[10] =upceDigits[4];
            }
            else if (upceDigits[5] == 51)
            {
                // Last digit '3': the first three digits, five zeros, then digits 4 and 5.
                UPCA[1] =			upceDigits[0];
                UPCA[2] =			upceDigits[1];
                UPCA[3] =			upceDigits[2];
                UPCA[4] =		48;
                UPCA[5] = UPCA[6] = UPCA[7] = UPCA[8] = 48;
                UPCA[9] =			upceDigits[3];
                UPCA[10] =			upceDigits[4];
            }
            else if (upceDigits[5] == 52)
            {
                // Last digit '4': the first four digits, five zeros, then digit 5.
                UPCA[1] =			upceDigits[0];
                UPCA[2] =			upceDigits[1];
                UPCA[3] =			upceDigits[2];
                UPCA[4] =			upceDigits[3];
                UPCA[5] =		48;
                UPCA[6] = UPCA[7] = UPCA[8] = UPCA[9] = 48;
                UPCA[10] =			upceDigits[4];
            }
            else
            {
                // Last digit '5' to '9' or anything else: the first five digits, four zeros, then
                // the last digit itself.
                UPCA[1] =			upceDigits[0];
                UPCA[2] =			upceDigits[1];
                UPCA[3] =			upceDigits[2];
                UPCA[4] =			upceDigits[3];
                UPCA[5] =			upceDigits[4];
                UPCA[6] = UPCA[7] = UPCA[8] = UPCA[9] = 48;
                UPCA[10] =			upceDigits[5];
            }

            return UPCA;
        }

        ///
        /// <summary>translate code word to bar sequence</summary>	
        public sealed override BarElement[] translate(int[] codewordSeq)
        {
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
			
            p1=p;

            // Index 6 must hold the check digit as a digit character; anything else indexes the
            // parity table out of range. The check digit is not drawn as bars of its own: it only
            // picks the parity of the six digits.
            int checkDigit = codewordSeq[digitCount] - 48;

            for(int t=0; t<digitCount; t++)
            {
                int id= codewordSeq[t]-48;
			
                if ((id >= 0)&&(id<=9))
                {
                    // For check digit 4 and number system 0 the row is even, odd, even, even, odd,
                    // odd, so digits 1, 3 and 4 use LeftEvenPatterns and digits 2, 5 and 6 use
                    // LeftOddPatterns.
                    int c = (numberSystem == 0? NumberSystem0ParityTable[checkDigit][t] : NumberSystem1ParityTable[checkDigit][t]);

                    if(c == oddParity)
                    {
                        p = WriteBarSequence(res, p, LeftOddPatterns[id], false, false); 
                    }
                    else
                    {
                        p = WriteBarSequence(res, p, LeftEvenPatterns[id], false, false); 
                    }
                }
            }	

            
            SetBarMetrics(res, p1, p, BarElement.TYPEEX_ASCENDER, ascenderFullRatio);
			
            // UPC-E has no middle guard and no right half: the six digits are followed directly by
            // ExtendedGuardPattern as the end guard.
            WriteBarSequence(res, p, ExtendedGuardPattern, true, false);

            return res;
        }
        
        private int countBars(int[] codewordSeq)
        {
            // One edge guard, the extended end guard and six digits of BarsPerDigit bars each.
            int c = EdgeGuardPattern.Length + ExtendedGuardPattern.Length;
            c += (digitCount * BarsPerDigit);
            return c;
        }

        ///
        /// <summary>convert code words to human readable character. the return value can be null if the human 
        /// readable character is unnecessary. </summary>	
        public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
        {
            //compute the check sum
            int[] withCheckDigit = appendCheckSum(msgSeqVal);

            string	appendStr = TextConverter.convertToString(withCheckDigit);
            Barcode2.TextSymbol[] res = new Barcode2.TextSymbol[3];
		
            res[0] = new Barcode2.TextSymbol();
            // For "4252614" the six digits "425261" go under the bars, the number system goes
            // bottom-left and "4" goes bottom-right.
            res[0].textStr=appendStr.Substring(0, 6);
            res[0].startBarId=EdgeGuardPattern.Length;
            res[0].stopBarId=res[0].startBarId+6*BarsPerDigit;
            res[0].distanceX=0;
            res[0].distanceY=textMarginInPixel;

            res[1] = new Barcode2.TextSymbol();
            // The number system is shown from the field, not from the codewords; % 10 keeps it to
            // one digit for non-negative values.
            res[1].textStr=(this.numberSystem % 10).ToString();
            res[1].startBarId=0;
            res[1].stopBarId=EdgeGuardPattern.Length;
            res[1].position=Barcode2.TextSymbol.TEXT_POSITION_BOTTOMLEFT;
            res[1].distanceX=2;
            res[1].distanceY=textMarginInPixel;

            res[2] = new Barcode2.TextSymbol();
            res[2].textStr=appendStr.Substring(6, 1);
            res[2].startBarId = EdgeGuardPattern.Length + 6 * BarsPerDigit - 1;
            res[2].stopBarId=res[2].startBarId+ExtendedGuardPattern.Length;
            res[2].position=Barcode2.TextSymbol.TEXT_POSITION_BOTTOMRIGHT;
            res[2].distanceX=2;
            res[2].distanceY=textMarginInPixel;
            return res;
        }
        
        public int getUpceNumberSystem()
        {
            return numberSystem;
        }

        public void setUpceNumberSystem(int upceNumberSystem)
        {
            // The value is stored without checks; it affects toUpcA, the parity table used by
            // translate and the bottom-left text in convertToHRI.
            numberSystem = upceNumberSystem;
        }
    }
}
