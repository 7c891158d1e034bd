/*
 * Base class for the composite symbol encoders. It holds the linear symbol type and the X-to-Y
 * ratio that sets the 2D row height. It maps a linear type to its composite column count and its
 * linear encoder, and prepares the linear codewords. convertCodeword also stores the composite
 * data in CcMessage, which starts null and is read by the subclasses' translate2D, so it must run
 * before them.
 */
using System;

namespace Barcode {
    /// <summary>
    /// The base class for composite symbols
    /// </summary>
    internal class CompositeSymbol : Barcodes4.BarcodeEncoder {
        /// <summary>
        /// Internal linear type ids; the LinearType setter maps outside codes onto these, and
        /// GetCcColumnCount and CreateLinearSymbology switch on them.
        /// </summary>
        public const int TYPE_UNDEF    =  0;
        public const int TYPE_UPCA     =  1;
        public const int TYPE_UPCE     =  2;
        public const int TYPE_EAN13    =  3;
        public const int TYPE_EAN8     =  4;
        public const int TYPE_RSS14    =  5;
        public const int TYPE_RSS14STACKED     =  6;
        public const int TYPE_RSS14STACKEDOMNI =  7;
        public const int TYPE_RSSLIMITED       =  8;
        public const int TYPE_RSSEXPANDED      =  9;
        public const int TYPE_RSSEXPANDEDSTACKED = 10;
        public const int TYPE_EAN128   = 11;

        /// <summary>
        /// Always one of the TYPE_ values, since the only setter maps anything unknown to
        /// TYPE_UNDEF.
        /// </summary>
        private int _nLinearType;
        private float _fCCXtoYRatio;
        /// <summary>
        /// Composite component data taken from the user input by convertCodeword.
        /// </summary>
        protected int[] CcMessage;
        #region Creator & Destructor
        public CompositeSymbol() {
            _nLinearType = TYPE_UNDEF;
            CcMessage = null;
        }
        #endregion Creator & Destructor

        /// <summary>
        /// Accepts every single value; filtering happens in the array overload.
        /// </summary>
        protected override bool validate(int aCharVal) {
            return true;
        }

        /// <summary>
        /// Filtering of the whole sequence is left to BarcodeMessage.filterFunctionCharacter.
        /// </summary>
        public override int[] validate(int[] srcValSeq) {
            return Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
        }

        /// <summary>
        /// Saves the composite data, then returns linear codewords whose shape depends on the type.
        /// TYPE_EAN128 gets Code 128 codewords plus a trailing code set codeword. The two expanded
        /// types get DataBar Expanded data characters. Every other type gets the valid message
        /// values unchanged.
        /// </summary>
        public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput) {
            CcMessage = userInput.getValidCCMsg();

            // EAN-128 with GS1 FNC1 Character
            if( _nLinearType == TYPE_EAN128 ) {
                int[] validMsgValSeq = userInput.getValidMsgValSeq( true );

                int[] tmpMsgValSeq = new int[ validMsgValSeq.Length ];
                int tmpsIndex = 0;
                for( int i = 0 ; i < validMsgValSeq.Length ; i++ ) {
                    // Values in 1704194–1704199 and 1704210–1704215 are dropped and every other
                    // value is copied in order, so tmpsIndex ends at the kept count.
                    if( ( validMsgValSeq[i] >= 1704194 &&
                          validMsgValSeq[i] <= 1704199 ) ||
                        ( validMsgValSeq[i] >= 1704210 &&
                          validMsgValSeq[i] <= 1704215 ) ) {
                        continue;

                        // GS1 FNC1
                    } else if( validMsgValSeq[i] == 1704224 ) {
                        tmpMsgValSeq[tmpsIndex++] = 1704224;

                        // Normal msg value
                    } else {
                        tmpMsgValSeq[tmpsIndex++] = validMsgValSeq[i];
                    }
                }

                // Trims the scratch array to the kept values.
                validMsgValSeq = new int[ tmpsIndex ];
                Array.Copy( tmpMsgValSeq, 0, validMsgValSeq, 0, tmpsIndex );

                int[] buf = App.Barcodes.Code128Encoder.EncodeCodewords( validMsgValSeq, true );

                // Room for the code set codeword after the GS1 data
                int[] pureGS1Data = new int[ buf.Length + 1 ];
                System.Array.Copy( buf, 0, pureGS1Data, 0, buf.Length );

                // Code set active at the end of the data
                int tableType = getActiveCodeSet( buf );

                // The appended codeword depends on the code set active at the end of the data. For
                // CcaSymbol and CcbSymbol, set A appends CodeB, B appends CodeC and C appends
                // CodeA; data ending in set C therefore gets CodeA.
                if( this is CcaSymbol || this is CcbSymbol ) {
                    if (tableType == 0) {
                        pureGS1Data[ buf.Length ] = App.Barcodes.Code128Symbology.CodeB;
                    } else if (tableType == 1) {
                        pureGS1Data[ buf.Length ] = App.Barcodes.Code128Symbology.CodeC;
                    } else if (tableType == 2) {
                        pureGS1Data[ buf.Length ] = App.Barcodes.Code128Symbology.CodeA;
                    }
            
                } else if ((this is CccSymbol)) {
                    // CccSymbol uses a different rotation: A appends CodeC, B appends CodeA and C
                    // appends CodeB.
                    if (tableType == 0) {
                        pureGS1Data[ buf.Length ] = App.Barcodes.Code128Symbology.CodeC;
                    } else if (tableType == 1) {
                        pureGS1Data[ buf.Length ] = App.Barcodes.Code128Symbology.CodeA;
                    } else if (tableType == 2) {
                        pureGS1Data[ buf.Length ] = App.Barcodes.Code128Symbology.CodeB;
                    }
                }
                // For any other subclass, the extra slot keeps its initial 0.
                return pureGS1Data;
            }

            // DataBar Expanded data characters with the linkage flag set
            if( _nLinearType == TYPE_RSSEXPANDED || _nLinearType == TYPE_RSSEXPANDEDSTACKED ) {
                // Returns null when the message can't be parsed or the expanded encoder reports it
                // invalid; the true argument sets the linkage flag.
                Gs1Messages.Gs1Message gs1Msg = Gs1Messages.Gs1MessageParser.BuildMessage( userInput.getValidMsgValSeq( true ) );
                if( gs1Msg == null ) {
                    return null;
                }
                ElementLayout.ExpandedMessageEncoder encoder = new ElementLayout.ExpandedMessageEncoder( gs1Msg, true );
                if( !encoder.isValid() ) {
                    return null;
                }
                return encoder.getDataCharacters();
            }
            return userInput.getValidMsgValSeq(true);
        }

        /// <summary>
        /// Only TYPE_EAN128 gets a checksum here; CcaSymbol, CcbSymbol and CccSymbol override this
        /// and delegate to their linear encoder.
        /// </summary>
        public override int[] appendCheckSum( int[] codewordSeq ) {
            if( _nLinearType != TYPE_EAN128 ) {
                return codewordSeq;
            }

            // Values in the two ranges count as Fnc1 when weighting, but the returned sequence
            // keeps the original values.
            int[] fNC1ConvCodeword = new int[ codewordSeq.Length ];
            for( int i = 0 ; i < codewordSeq.Length ; i++ ) {
                if( ( codewordSeq[i] >= 1704194 &&
                      codewordSeq[i] <= 1704199 ) ||
                    ( codewordSeq[i] >= 1704210 &&
                      codewordSeq[i] <= 1704215 ) ) {
                    // Convert GS1 FNC1 Character to 102
                    fNC1ConvCodeword[i] = App.Barcodes.Code128Symbology.Fnc1;
                } else {
                    fNC1ConvCodeword[i] = codewordSeq[i];
                }
            }
            // The first codeword is added unweighted, then each later one times its position,
            // modulo 103: {104, 33, 34} gives 104 + 33 + 68 = 205, and 205 mod 103 = 102. An empty
            // sequence throws at the first read.
            int CheckSum = codewordSeq[0];
            for( int i = 1 ; i < fNC1ConvCodeword.Length ; i++ ) {
                CheckSum +=i * fNC1ConvCodeword[i];
            }
            CheckSum %= 103;

            return Text.TextConverter.appendChecksum( codewordSeq, CheckSum );
        }

        /// <summary>
        /// Produces no bars; the subclasses build theirs through their own translate2D.
        /// </summary>
        public override Barcodes.BarElement[] translate( int[] codewordSeq ) {
            return null;
        }

        public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix( int[] codewordSeq ) {
            return null;
        }

        public override Barcode2.TextSymbol[] convertToHRI( int[] msgSeqVal, bool hasChecksum ) {
            return null;
        }

        /// <summary>
        /// Column count of the composite component per linear type: 2 for UPC-E and the two stacked
        /// RSS-14 types, 3 for EAN-8 and RSS Limited, 4 for the rest; TYPE_UNDEF and unknown values
        /// give 0, which the encoders treat as failure.
        /// </summary>
        protected int GetCcColumnCount( int aLinearType ) {
            switch( aLinearType ) {
            case 2: case 6: case 7:
                return 2;

            case 4: case 8:
                return 3;

            case 1: case 3: case 5: case 9: case 10: case 11:
                return 4;

            default:
                return 0;
            }
        }

        /// <summary>
        /// A new encoder per call; TYPE_RSSLIMITED maps to Rss14CompositeLinear, and any unknown
        /// type returns null.
        /// </summary>
        protected Barcodes4.BarcodeEncoder CreateLinearSymbology( int aLinearType ) {
            Barcodes4.BarcodeEncoder instance = null;
            switch( aLinearType ) {
            case 1:
                instance = new App.Barcodes.UpcAEncoder();
                break;

            case 2:
                instance = new App.Barcodes.UpcEEncoder();
                break;

            case 3:
                instance = new Barcodes.Ean13Encoder();
                break;

            case 4:
                instance = new App.Barcodes.Ean8Encoder();
                break;

            case 5:
                instance = new ElementLayout.Rss14Basic();
                break;

            case 6:
                instance = new ElementLayout.Rss14Stacked();
                break;

            case 7:
                instance = new ElementLayout.Rss14StackedOmni();
                break;

            case 8:
                instance = new ElementLayout.Rss14CompositeLinear();
                break;

            case 9:
                instance = new ElementLayout.RssExpandedLinear();
                break;

            case 10:
                instance = new ElementLayout.RssExpandedStacked();
                break;

            case 11:
                instance = new App.Barcodes.Gs1128Encoder();
                break;

            default:
                return null;
            }
            return instance;
        }

        public int LinearType {
            get {
                return _nLinearType;
            }
            // Maps outside type codes onto TYPE_ values; an unlisted code gives TYPE_UNDEF, which
            // has no column count and no encoder, so later encoding returns null.
            set {
                switch( value ) {
                case 40:
                    _nLinearType = TYPE_UPCA;
                    break;

                case 43:
                    _nLinearType = TYPE_UPCE;
                    break;

                case 10:
                    _nLinearType = TYPE_EAN13;
                    break;

                case 7:
                    _nLinearType = TYPE_EAN8;
                    break;

                case 48:
                    _nLinearType = TYPE_RSS14;
                    break;

                case 49:
                    _nLinearType = TYPE_RSS14STACKED;
                    break;

                case 50:
                    _nLinearType = TYPE_RSS14STACKEDOMNI;
                    break;

                case 51:
                    _nLinearType = TYPE_RSSLIMITED;
                    break;

                case 52:
                    _nLinearType = TYPE_RSSEXPANDED;
                    break;

                case 53:
                    _nLinearType = TYPE_RSSEXPANDEDSTACKED;
                    break;

                case 26:
                    _nLinearType = TYPE_EAN128;
                    break;

                default:
                    _nLinearType = TYPE_UNDEF;
                    break;
                }
            }
        }

        /// <summary>
        /// Code128 function
        ///  returns the code set (0 = A, 1 = B, 2 = C) active at the end of the codeword sequence
        /// </summary>
        private int getActiveCodeSet( int[] codewordSeq ) {
            int tableType = 0;
            //  For Code A
            const int CODETYPE_A_EAN128 = 0;
            //  For Code B
            const int CODETYPE_B_EAN128 = 1;
            //  For Code C
            const int CODETYPE_C_EAN128 = 2;
            // Starts from set A and scans to the end. Start codewords 103, 104 and 105 set A, B or
            // C, and 99, 100 and 101 switch to C, B or A only from a different set. For {105, 12,
            // 100, 40} the scan goes C, then B, and returns 1.
            for(int i=0;i<codewordSeq.Length;i++) {
                if(codewordSeq[i] == 103) {
                    tableType = CODETYPE_A_EAN128;
                }
                else if(codewordSeq[i] == 104) {
                    tableType = CODETYPE_B_EAN128;
                }
                else if(codewordSeq[i] == 105) {
                    tableType = CODETYPE_C_EAN128;
                }
                else if(codewordSeq[i] == 99) {
                    if(tableType == CODETYPE_A_EAN128 || tableType == CODETYPE_B_EAN128) {
                        tableType = CODETYPE_C_EAN128;
                    }
                }
                else if(codewordSeq[i] == 100) {
                    if(tableType == CODETYPE_A_EAN128 || tableType == CODETYPE_C_EAN128) {
                        tableType = CODETYPE_B_EAN128;
                    }
                }
                else if(codewordSeq[i] == 101) {
                    if(tableType == CODETYPE_B_EAN128 || tableType == CODETYPE_C_EAN128) {
                        tableType = CODETYPE_A_EAN128;
                    }
                }
            }
            return tableType;
        }
        
        /// <summary>
        /// The 2D row height divisor: each element of the composite rows gets height 1 /
        /// CCXtoYRatio.
        /// </summary>
        public float CCXtoYRatio {
            get {
                return _fCCXtoYRatio;
            }

            set {
                _fCCXtoYRatio = value;
            }
        }

    } // End Of Class
} // End Of Namespace
