/*
 * Builds a composite symbol whose 2D part is sized from the MicroPDF417 tables in QrCodeBarcode.
 * CCBVersion names the size; when that size has one column, the first size with the linear
 * symbol's column count that accepts the data is used instead. The data bits pass through
 * ByteCompactor into codewords and a codeword matrix. That matrix is drawn as rows of row address
 * patterns and cluster codewords. translate2D then encodes the linear part and joins both with
 * CompositeLayoutBuilder in mode 1.
 */
namespace Barcode {
    /// <summary>
    /// The class for EAN_128_LN_CI
    /// </summary>
    internal class CcbSymbol : CompositeSymbol {
        private const int COMPACT_VERSION_18BIT_STND_CDWD_NO  =  17;
        private const int COMPACT_VERSION_18BIT_BARCODE_NO    =   8;
        /// <summary>
        /// Byte capacity per MicroPDF417 size index, 34 entries. One byte is subtracted before
        /// converting to bits, so an entry of 10 allows (10 − 1) × 8 = 72 data bits.
        /// </summary>
        private static int[] _byteCapacity = {
           3,
           7,
          10,
          13,
          18,
          22,
           8,
          14,
          21,
          27,
          33,
          38,
          43,
           6,
          10,
          15,
          20,
          27,
          39,
          54,
          68,
          82,
          97,
           8,
          13,
          20,
          27,
          34,
          45,
          63,
          85,
         106,
         128,
         150
        };
        /// <summary>
        /// Size index into MICROPDF417_SIZE and _byteCapacity, read only when the 2D component is
        /// encoded.
        /// </summary>
        private int _nCCBVersion;

        #region Creator & Destructor
        /// <summary>
        /// Encoding type 202; the remaining settings match CcaSymbol.
        /// </summary>
        public CcbSymbol() : base() {
            encodingType = 202;
            typeTwoWidth = false;
            checksumMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            quietZoneMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            bearerBarMode = Barcodes4.BarcodeEncoder.ModeDisabled;
            hriMode = Barcodes4.BarcodeEncoder.ModeEnabled;
            defaultQuietZone = 0;
            defaultBearerBar = 0;
        }
        #endregion Creator & Destructor

        /// <summary>
        /// The check digit comes from the linear encoder for LinearType; with no encoder the
        /// sequence is returned unchanged.
        /// </summary>
        public sealed override int[] appendCheckSum( int[] codewordSeq ) {
            Barcodes4.BarcodeEncoder instance = CreateLinearSymbology( this.LinearType );
            if( instance == null ) {
                return codewordSeq;
            } else {
                return instance.appendCheckSum( codewordSeq );
            }
        }

        /// <summary>
        /// Null from either component, or an empty first row, makes the result null; the two parts
        /// are joined in layout mode 1.
        /// </summary>
        public Barcodes.BarElement[][] translate2D( int[] codewordSeq ) {
            Barcodes.BarElement[][] msgMatrix = encodeAccordingToIsoAimRules( this.CcMessage );
            if( msgMatrix == null ||
                msgMatrix.Length <= 0 ||
                msgMatrix[ 0 ].Length <= 0 ) {
                return null;
            }
            Barcodes.BarElement[][] linearMatrix = encodeAccordingToIsoAimRules( this.LinearType,
                                                                   codewordSeq );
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
        /// Returns null when the linear type has no column count, when the chosen size rejects the
        /// data, when the codeword matrix fails, or when the column count has no row width.
        /// </summary>
        private Barcodes.BarElement[][] encodeAccordingToIsoAimRules( int[] msgVal ) {
            byte[] symbolBits = null;
            int symbolSizeIndex = 34;

            int ccColumns = GetCcColumnCount( this.LinearType );
            if( ccColumns == 0 ) {
                return null;
            }
            // A size with more than one column is used exactly as set, even if its column count
            // differs from the linear symbol's; only the capacity check below can then reject it.
            symbolSizeIndex = _nCCBVersion;
            // a one-column size (the default 0) has no CC-B form: take the smallest size
            // of the linear symbol's column count that holds the data
            if( Barcode.Encoding.QrCodeBarcode.MICROPDF417_SIZE[ symbolSizeIndex ][ 0 ] == 1 ) {
                // Sizes are scanned in table order and the first match wins. If none matches, the
                // one-column size stays; either its capacity rejects the data or
                // getBarElementCount has no width for one column, so the method returns null.
                for( int i = 0 ; i < _byteCapacity.Length ; i++ ) {
                    if( Barcode.Encoding.QrCodeBarcode.MICROPDF417_SIZE[ i ][ 0 ] == ccColumns &&
                        Gs1BitEncoder.EncodeSymbolBits( msgVal, ( _byteCapacity[ i ] - 1 ) * 8 ) != null ) {
                        symbolSizeIndex = i;
                        break;
                    }
                }
            }
            // For example, a size with capacity 18 allows (18 − 1) × 8 = 136 bits.
            int maxDataBits = ( _byteCapacity[ symbolSizeIndex ] -
                                  1 ) * 8;
            symbolBits = Gs1BitEncoder.EncodeSymbolBits( msgVal,
                                  maxDataBits );
            if( symbolBits == null ) {
                return null;
            }

            int[] msgCodeWordSeq = ByteCompactor.conversion( symbolBits );

            int columnNo = Barcode.Encoding.QrCodeBarcode.MICROPDF417_SIZE[ symbolSizeIndex ][ 0 ];
            int rowNo = Barcode.Encoding.QrCodeBarcode.MICROPDF417_SIZE[ symbolSizeIndex ][ 1 ];

            int[][] _2DPositionPatternCodeWord =
              ByteCompactor.generateCodewordMatrix( msgCodeWordSeq,
                                         rowNo,
                                         columnNo,
                                         symbolSizeIndex );
            if( _2DPositionPatternCodeWord == null ) {
                return null;
            }

            // Elements per row. Two columns: 6 + 2 × 8 + 6 + 1 = 29. Three columns: 6 + 3 × 8 + 6
            // + 6 + 1 = 43, since unlike CcaSymbol the left pattern is always drawn. Four columns:
            // 6 + 4 × 8 + 6 + 6 + 1 = 51.
            int barsPerRow = getBarElementCount( columnNo );
            if( barsPerRow == -1 ) {
                return null;
            }
            Barcodes.BarElement[][] _2DpositionPatternBarMatrix = new Barcodes.BarElement[ rowNo ][];
            for( int row = 0 ; row < rowNo ; row++ ) {
                _2DpositionPatternBarMatrix[ row ] = new Barcodes.BarElement[ barsPerRow ];
                for( int n = 0 ; n < barsPerRow ; n++ ) {
                    _2DpositionPatternBarMatrix[ row ][ n ] = new Barcodes.BarElement();
                }
            }

            int nBarNo = 0;
            for( int n = 0 ; n < _2DPositionPatternCodeWord.Length ; n++ ) {
                // Row n uses left pattern (RAP_LEFT − 1 + n) mod 52; RAP_CENTER and RAP_RIGHT
                // below follow the same one-based, per-row scheme.
                int leftRapIndex = ( Barcode.Encoding.QrCodeBarcode.RAP_LEFT[ symbolSizeIndex ] -
                                    1 +
                                    n ) %
                                  52;

                int[] leftRowPatten = convRowPackNoInModuleFormat( Barcode.Encoding.QrCodeBarcode.ENCODE_RAP_LR[ leftRapIndex ] );
                nBarNo = composeBarArr( _2DpositionPatternBarMatrix[ n ],
                                        nBarNo,
                                        leftRowPatten,
                                        false );

#pragma warning disable 219
                for( int byteSeq = 0,
                         length = _2DPositionPatternCodeWord[ n ].Length ;
                     byteSeq < length ;
                     byteSeq++ ) {
                    // The center pattern goes before the second-to-last codeword when that is not
                    // the first, so two-codeword rows get none.
                    if( byteSeq == length - 2 &&
                        byteSeq != 0 ) {
                        int centerRapIndex = ( Barcode.Encoding.QrCodeBarcode.RAP_CENTER[ symbolSizeIndex ] -
                                          1 +
                                          n ) %
                                        52;
                        int[] centerRowPatten = convRowPackNoInModuleFormat(
                                                  Barcode.Encoding.QrCodeBarcode.ENCODE_RAP_C[ centerRapIndex ] );

                        nBarNo = composeBarArr( _2DpositionPatternBarMatrix[ n ],
                                                nBarNo,
                                                centerRowPatten,
                                                false );
                    }
                    // The cluster is the left index mod 3 mapped to 0, 3 or 6, so consecutive rows
                    // cycle through the three clusters.
                    if( leftRapIndex % 3 == 0 ) {
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   convMessageToBarSeq(
                                     Barcode.Encoding.Pdf417Encoder.EncodeChar( 0,
                                       _2DPositionPatternCodeWord[ n ][ byteSeq ] ) ),
                                   false );
                    } else if( leftRapIndex % 3 == 1 ) {
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   convMessageToBarSeq(
                                     Barcode.Encoding.Pdf417Encoder.EncodeChar( 3,
                                       _2DPositionPatternCodeWord[ n ][ byteSeq ] ) ),
                                   false );
                    } else {
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   convMessageToBarSeq(
                                     Barcode.Encoding.Pdf417Encoder.EncodeChar( 6,
                                       _2DPositionPatternCodeWord[ n ][ byteSeq ] ) ),
                                   false );
                    }
                }
#pragma warning restore 219

                int rightRapIndex = ( Barcode.Encoding.QrCodeBarcode.RAP_RIGHT[ symbolSizeIndex ] -
                                 1 +
                                 n ) %
                               52;

                int[] rightRowPatten = convRowPackNoInModuleFormat( Barcode.Encoding.QrCodeBarcode.ENCODE_RAP_LR[ rightRapIndex ] );
                nBarNo = composeBarArr( _2DpositionPatternBarMatrix[ n ],
                                        nBarNo,
                                        rightRowPatten,
                                        false );
                // Every earlier pattern has an even element count, so this single one-module bar
                // falls on a bar position and closes the row.
                nBarNo = composeBarArr( _2DpositionPatternBarMatrix[ n ],
                                        nBarNo,
                                        new int[] { 1 },
                                        true );

                // Back to slot 0 for the next row.
                nBarNo = 0;
            }
            return _2DpositionPatternBarMatrix;
        }

        private Barcodes.BarElement[][] encodeAccordingToIsoAimRules( int aLinearType,
                                                        int[] aMsgValSeq ) {
            // Only a Rss14CompositeLinear encoder gets the composite flag before encoding.
            Barcodes4.BarcodeEncoder instance = CreateLinearSymbology( aLinearType );
            if( instance == null ) {
                return null;
            }
            if( instance is ElementLayout.Rss14CompositeLinear == true ) {
                ( ( ElementLayout.Rss14CompositeLinear )instance ).setCompositeSymbol( true );

            }
            return instance.encodeCodewordsToBarMatrix( aMsgValSeq );
        }

        private Barcodes.BarElement[][] composeBothLinearCompositeMatrix(
          Barcodes.BarElement[][] compositeMatrix,
          Barcodes.BarElement[][] linearMatrix ) {
            // Mode 1 sets this layout apart from CcaSymbol's 0 and CccSymbol's 2.
            CompositeLayoutBuilder layoutBuilder = new CompositeLayoutBuilder( LinearType, 1 );

            return layoutBuilder.BuildLayout( compositeMatrix,
                                              linearMatrix );
        }

        /// <summary>
        /// Row width per column count; any other count gives −1, which the caller turns into null.
        /// </summary>
        private int getBarElementCount( int aColumns ) {
            if( aColumns == 2 ) {
                return 29;
            }
            if( aColumns == 3 ) {
                return 43;
            }
            if( aColumns == 4 ) {
                return 51;
            }
            return -1;
        }

        /// <summary>
        /// Unpacks six width digits, most significant first: 221311 becomes {2,2,1,3,1,1}.
        /// </summary>
        private int[] convRowPackNoInModuleFormat( int aPattern ) {
            int[] arrForModule = new int[ 6 ];
            int wk = aPattern;
            for( int i = 0 ; i < 6 ; i++ ) {
                arrForModule[ 5 - i ] = wk % 10;
                wk /= 10;
            }
            return arrForModule;
        }

        /// <summary>
        /// Unpacks eight width digits from an encoded character value, padding with leading zeros.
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
        /// Fills consecutive elements from byteSeqIndex, alternating bar and space from a bar, with
        /// height 1 / CCXtoYRatio; it returns the next free slot.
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
        /// No range check is done here; the value takes effect on the next encode, where a
        /// one-column size triggers the automatic search.
        /// </summary>
        public int CCBVersion {
            get {
                return _nCCBVersion;
            }

            set {
                _nCCBVersion = value;
            }
        }
    } // End Of Class
} // End Of Namespace
