/*
 * Builds a composite symbol whose 2D component is a PDF417-style grid with user-set rows, columns
 * and error correction level. The 2D encoder checks those settings and derives the data bit
 * capacity. It converts the bits to codewords through Pdf417CodewordMatrix and draws each row as a
 * start pattern, cluster codewords and a stop pattern. The linear part is always encoded with the
 * TYPE_EAN128 encoder, and CompositeLayoutBuilder joins both parts in mode 2.
 */
namespace Barcode {
    /// <summary>
    /// The class for EAN_128_LN_CN
    /// </summary>
    internal class CccSymbol : CompositeSymbol {
        /// <summary>
        /// Zero in this field and in the column count means "use the default" at encode time.
        /// </summary>
        private int _nCCCRowCount; // Rows 
        private int _nCCCColumnCount; // columns
        /// <summary>
        /// Level 0–8 indexes EclCodewordTable, whose counts double from 2 up to 512; the default
        /// level 2 costs 8 codewords.
        /// </summary>
        private int _nCCCECL;
        private const int _cccMpds_Rap_Side_Peak_1 = 1;
        private const int _cccMpds_Rap_Side_Peak_2 = 2;
        private const int _cccMpds_Rap_Side_Peak_3 = 3;
        private const int _cccMpds_Rap_Side_Peak_4 = 4;
        private const int _cccMpds_Rap_Side_Peak_5 = 5;
        private const int _cccMpds_Rap_Side_Peak_6 = 6;

        private const int _cccMpds_Rap_Middle_Peak_1 = 1;
        private const int _cccMpds_Rap_Middle_Peak_2 = 2;
        private const int _cccMpds_Rap_Middle_Peak_3 = 3;
        private const int _cccMpds_Rap_Middle_Peak_4 = 4;
        private const int _cccMpds_Rap_Middle_Peak_5 = 5;
        private const int _cccMpds_Rap_Middle_Peak_6 = 6;

        private const int _cccRowOverheadWidth = 17;
        private const int _nCCCWidthOfQuietZone = 8 ;

        //--- Start pattern ---
        private static int[] _cccStartPattern = {
            8,
            1,
            1,
            1,
            1,
            1,
            1,
            3
        };

        private static int _cccRowIndicatorWidth = 9;

        //--- Error correction codewords per level ---
        internal static int[] EclCodewordTable = {
            2,
            4,
            8,
            16,
            32,
            64,
            128,
            256,
            512
        };

        //--- Stop pattern ---
        private static int[] _cccStopPattern = {
            7,
            1,
            1,
            3,
            1,
            1,
            1,
            2,
            1
        };

        #region Creator & Destructor
        /// <summary>
        /// Encoding type 203, error correction level 2, and rows and columns left at 0 so the
        /// defaults apply on encode.
        /// </summary>
        public CccSymbol() : base() {
            encodingType = 203;
            typeTwoWidth = false;
            checksumMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            quietZoneMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            bearerBarMode = Barcodes4.BarcodeEncoder.ModeDisabled;
            hriMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            defaultQuietZone = 0;
            defaultBearerBar = 0;

            _nCCCECL = 2;
            _nCCCRowCount = 0;
            _nCCCColumnCount = 0;
        }
        #endregion Creator & Destructor
 
        public sealed override int[] appendCheckSum( int[] codewordSeq ) {
            Barcodes4.BarcodeEncoder instance = CreateLinearSymbology( this.LinearType );
            if( instance == null ) {
                return codewordSeq;
            } else {
                return instance.appendCheckSum( codewordSeq );
            }
        }

        /// <summary>
        /// Null from either component, or an empty first row, makes the result null; the linear
        /// part goes through the EAN-128 encoder.
        /// </summary>
        public Barcodes.BarElement[][] translate2D( int[] codewordSeq ) {
            Barcodes.BarElement[][] msgMatrix = encodeAccordingToIsoAimRules( this.CcMessage );
            if( msgMatrix == null ||
                msgMatrix.Length <= 0 ||
                msgMatrix[ 0 ].Length <= 0 ) {
                return null;
            }
            Barcodes.BarElement[][] linearMatrix = encodeLinearAccordingToIsoAimRules( codewordSeq );
            if( linearMatrix == null ||
                linearMatrix.Length <= 0 ||
                linearMatrix[ 0 ].Length <= 0 ) {
                return null;
            }
            float totalLength = 0.0f;
            for( int i = 0 ; i < linearMatrix[ 0 ].Length ; i++ ) {
                totalLength += linearMatrix[ 0 ][ i ].getModuleWidth();
            }
            return composeBothLinearCompositeMatrix( msgMatrix,
                                                     linearMatrix );
        }

        /// <summary>
        /// Validation happens here rather than in the setters. The defaults are written back to the
        /// fields, so CCCRowCount and CCCColumnCount read 5 and 6 after an encode that relied on
        /// them.
        /// </summary>
        private Barcodes.BarElement[][] encodeAccordingToIsoAimRules( int[] msgVal ) {
            //--- Row Count and Column Count ---
            // 5 rows of 6 columns when the caller gives none
            if( _nCCCColumnCount == 0 ) {
                _nCCCColumnCount = 6;
            }
            if( _nCCCRowCount == 0 ) {
                _nCCCRowCount = 5;
            }
            // Rows outside 3–90, columns outside 1–30 and a level outside 0–8 all give null.
            if( _nCCCRowCount < 3 ||
                _nCCCRowCount > 90 ) {
                return null;
            }
            if( _nCCCColumnCount < 1 ||
                _nCCCColumnCount > 30 ) {
                return null;
            }
            //--- Error Correction Level ---
            if( _nCCCECL < 0 ||
                _nCCCECL > 8 ) {
                return null;
            }

            int dataCodewordCount;

            byte[] symbolBits = null;
            // With the defaults, 5 × 6 = 30 codewords minus 8 at level 2 leaves 22 data codewords.
            dataCodewordCount = _nCCCRowCount * _nCCCColumnCount - EclCodewordTable[ _nCCCECL ];

            // the length descriptor, 920 and the byte latch go first; 5 codewords hold 6 bytes
            int nByteCodewords = dataCodewordCount - 3;
            // Continuing the default case: 22 − 3 = 19 byte codewords, 19 / 5 × 6 + 19 % 5 = 18 +
            // 4 = 22 bytes, so 176 bits.
            int nInputCapacity = ( nByteCodewords / 5 * 6 + nByteCodewords % 5 ) * 8;
            symbolBits = Gs1BitEncoder.EncodeSymbolBits( msgVal, nInputCapacity );

            if( symbolBits == null ) {
                return null;
            }

            // The bits are turned into codewords first; the level is then passed so the matrix
            // builder can work out the error correction part.
            int[] msgCodewordSeq = Pdf417CodewordMatrix.conversion( symbolBits );

            int[][] _2DpositionPatternCodeword =
                Pdf417CodewordMatrix.generateCodewordMatrix( msgCodewordSeq,
                                           _nCCCRowCount,
                                           _nCCCColumnCount,
                                           _nCCCECL );

            if( _2DpositionPatternCodeword == null ) {
                return null;
            }

            // The row is sized for the 8-element start pattern, the 9-element stop pattern and 8
            // elements for each of columns + 2 codewords, so 6 columns give 17 + 8 × 8 = 81
            // elements.
            int barsPerRow = getBarElementCount( _nCCCColumnCount );
            if( barsPerRow == -1 ) {
                return null;
            }
            Barcodes.BarElement[][] _2DpositionPatternBarMatrix = new Barcodes.BarElement[ _nCCCRowCount ][];

            for( int row = 0 ; row < _nCCCRowCount ; row++ ) {
                _2DpositionPatternBarMatrix[ row ] = new Barcodes.BarElement[ barsPerRow ];
                for( int n = 0 ; n < barsPerRow ; n++ ) {
                    _2DpositionPatternBarMatrix[ row ][ n ] = new Barcodes.BarElement();
                }
            }

            //--- STEP 6: ENCODE INTO 2D POSITION PATTERN CODE WORDS ARRAY ---
            int nBarNo = 0;
            // Each row starts with eight elements, an even count, so the first codeword starts on
            // a bar. The nine-element stop pattern then ends the row on a bar.
            for( int n = 0 ; n < _2DpositionPatternCodeword.Length ; n++ ) {
                //--- Start Pattern ---
                nBarNo = composeBarArr( _2DpositionPatternBarMatrix[ n ],
                                        nBarNo,
                                        _cccStartPattern,
                                        false );

                // The cluster depends on the row number mod 3 (tables 0, 3, 6 in turn), and each
                // codeword value indexes its table directly; a value beyond the table's length
                // throws.
                for( int byteSeq = 0, length = _2DpositionPatternCodeword[ n ].Length ; byteSeq < length ; byteSeq++ ) {
                    if( n % 3 == 0 ) {
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   convMessageToBarSeq(
                                     Barcode.Encoding.Pdf417Encoder.ENCODE_CHAR_CLUSTER0[
                                       _2DpositionPatternCodeword[ n ][ byteSeq ] ] ),
                                   false );
                    } else if( n % 3 == 1 ) {
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   convMessageToBarSeq(
                                     Barcode.Encoding.Pdf417Encoder.ENCODE_CHAR_CLUSTER3[
                                       _2DpositionPatternCodeword[ n ][ byteSeq ] ] ),
                                   false );
                    } else {
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   convMessageToBarSeq(
                                     Barcode.Encoding.Pdf417Encoder.ENCODE_CHAR_CLUSTER6[
                                       _2DpositionPatternCodeword[ n ][ byteSeq ] ] ),
                                   false );
                    }
                }
                //--- Stop Pattern ---
                nBarNo = composeBarArr( _2DpositionPatternBarMatrix[ n ],
                                        nBarNo,
                                        _cccStopPattern,
                                        true );
                // Back to slot 0 for the next row.
                nBarNo = 0;
            }
            return _2DpositionPatternBarMatrix;
        }

        /// <summary>
        /// The linear part always uses the encoder for type 11 (TYPE_EAN128), whatever LinearType
        /// holds; layout and checksum still go by LinearType.
        /// </summary>
        private Barcodes.BarElement[][] encodeLinearAccordingToIsoAimRules( int[] aMsgValSeq ) {
            //--- STEP 7: ENCODE ACCORDING TO ISO/AIM RULES
            Barcodes4.BarcodeEncoder instance = CreateLinearSymbology( 11 );

            if( instance == null ) {
                return null;
            }

            return instance.encodeCodewordsToBarMatrix( aMsgValSeq );
        }

        private Barcodes.BarElement[][] composeBothLinearCompositeMatrix(
          Barcodes.BarElement[][] compositeMatrix,
          Barcodes.BarElement[][] linearMatrix ) {
            CompositeLayoutBuilder layoutBuilder = new CompositeLayoutBuilder( LinearType, 2 );

            return layoutBuilder.BuildLayout( compositeMatrix,
                                              linearMatrix );
        }

        /// <summary>
        /// Worked counts: 1 column gives 17 + 24 = 41 elements, 30 columns give 17 + 256 = 273.
        /// </summary>
        private int getBarElementCount( int aNColumns ) {
            int bitModuleCount = 8 + 9;
            bitModuleCount += ( aNColumns + 2 ) * 8;
            return bitModuleCount;
        }

        /// <summary>
        /// Unpacks a cluster table value into eight width digits, most significant first, with
        /// leading zeros.
        /// </summary>
        private int[] convMessageToBarSeq( long aMsgValue ) {
            int[] arrForModule = new int[ 8 ];
            long wk = aMsgValue;
            for( int i = 0 ; i < 8 ; i++ ) {
                arrForModule[ 8 - i - 1 ] = ( int )( wk % 10 );
                wk /= 10;
            }
            return arrForModule;
        }

        /// <summary>
        /// Writes widths into consecutive elements from byteSeqIndex, bar first, at height 1 /
        /// CCXtoYRatio, and returns the next free slot.
        /// </summary>
        private int composeBarArr( Barcodes.BarElement[] barMatrixByteSeq,
                                   int byteSeqIndex,
                                   int[] outPatternMsgSeqVal,
                                   bool bHasLastCharOfMsgVal ) {
            int byteSeq = byteSeqIndex;
            for( int i = 0 ; i < outPatternMsgSeqVal.Length ; i++ ) {
                if( i % 2 == 0 ) {
                    barMatrixByteSeq[ byteSeq ].setType( Barcodes.BarElement.TYPE_BAR );
                } else {
                    barMatrixByteSeq[ byteSeq ].setType( Barcodes.BarElement.TYPE_SPACE );
                }

                barMatrixByteSeq[ byteSeq ].setModuleWidth( outPatternMsgSeqVal[ i ] );
                barMatrixByteSeq[ byteSeq ].setModuleHeight( 1.0f / CCXtoYRatio );
                barMatrixByteSeq[ byteSeq ].setInterval( false );
                ++byteSeq;
            }
            return byteSeq;
        }

        /// <summary>
        /// These setters store any value; bad values only show up as a null result when the 2D
        /// component is encoded.
        /// </summary>
        public int CCCRowCount {
            get {
                return _nCCCRowCount;
            }

            set {
                _nCCCRowCount = value;
            }
        }

        public int CCCColumnCount {
            get {
                return _nCCCColumnCount;
            }

            set {
                _nCCCColumnCount = value;
            }
        }

        public int CCCECL {
            get {
                return _nCCCECL;
            }

            set {
                _nCCCECL = value;
            }
        }
    } // End Of Class
} // End Of Namespace
