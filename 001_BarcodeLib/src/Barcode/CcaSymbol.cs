/*
 * Builds a composite symbol with a small stacked 2D component above a linear symbol. translate2D
 * drives the work. The CcMessage data filled in by the base class is packed into bits, converted
 * to base-928 codewords and drawn row by row as bar and space elements. The codeword sequence
 * passed in goes to the linear encoder that LinearType selects. The 2D size is the first version,
 * within the range matching the linear symbol's column count, whose bit capacity accepts the data.
 * CompositeLayoutBuilder in mode 0 then joins the two bar matrices.
 */
namespace Barcode {
    /// <summary>
    /// The class for EAN_128_LN
    /// </summary>
    internal class CcaSymbol : CompositeSymbol {
        /// <summary>
        /// Version indexes shared by every per-version table below: versions 0–6 have two columns,
        /// 7–11 three and 12–16 four, and within each range the row count rises with the index.
        /// </summary>
        public const int VERSION_2X05 = 0;
        public const int VERSION_2X06 = 1;
        public const int VERSION_2X07 = 2;
        public const int VERSION_2X08 = 3;
        public const int VERSION_2X09 = 4;
        public const int VERSION_2X10 = 5;
        public const int VERSION_2X12 = 6;
        public const int VERSION_3X04 = 7;
        public const int VERSION_3X05 = 8;
        public const int VERSION_3X06 = 9;
        public const int VERSION_3X07 = 10;
        public const int VERSION_3X08 = 11;
        public const int VERSION_4X03 = 12;
        public const int VERSION_4X04 = 13;
        public const int VERSION_4X05 = 14;
        public const int VERSION_4X06 = 15;
        public const int VERSION_4X07 = 16;
        /// <summary>
        /// Equals the number of versions, and is also the "no size chosen yet" index; the search
        /// below either replaces it or returns null, so it is never used to read a table.
        /// </summary>
        public const int VERSION_MAX = 17;
        private const int BYTE_BITS = 8;

        /// <summary>
        /// Each entry is {columns, rows}: index [0] is read as the column count and [1] as the row
        /// count, so 2X5 means two codewords across and five rows down.
        /// </summary>
        private static int[][] _symbolSize = {
            new int[] { 2, 5 }, // 2X5
            new int[] { 2, 6 }, // 2X6
            new int[] { 2, 7 }, // 2X7
            new int[] { 2, 8 }, // 2X8
            new int[] { 2, 9 }, // 2X9
            new int[] { 2, 10 },    // 2X10
            new int[] { 2, 12 },    // 2X12
            new int[] { 3, 4 }, // 3X4
            new int[] { 3, 5 }, // 3X5
            new int[] { 3, 6 }, // 3X6
            new int[] { 3, 7 }, // 3X7
            new int[] { 3, 8 }, // 3X8
            new int[] { 4, 3 }, // 4X3
            new int[] { 4, 4 }, // 4X4
            new int[] { 4, 5 }, // 4X5
            new int[] { 4, 6 }, // 4X6
            new int[] { 4, 7 }, // 4X7
        };
        /// <summary>
        /// Total codewords per version, always columns times rows, for example 2 × 5 = 10 for 2X5
        /// and 4 × 7 = 28 for 4X7.
        /// </summary>
        private static int[] _numberOfCodewordLimit = {
            10,
            12,
            14,
            16,
            18,
            20,
            24,
            12,
            15,
            18,
            21,
            24,
            12,
            16,
            20,
            24,
            28
        };
        private static int[] _numberOfDataCodewordLimit = {
             6,
             8,
             9,
            11,
            12,
            14,
            17,
             8,
            10,
            12,
            14,
            17,
             8,
            11,
            14,
            17,
            20
        };
        /// <summary>
        /// Bit capacity per version, passed to Gs1BitEncoder.EncodeSymbolBits during the size
        /// search; the values rise within each column range, so the first version that accepts the
        /// data is also the smallest one that does.
        /// </summary>
        private static int[] _bitLengthForCodeword = {
            59,
            78,
            88,
            108,
            118,
            138,
            167,
            78,
            98,
            118,
            138,
            167,
            78,
            108,
            138,
            167,
            197
        };
        /// <summary>
        /// One-based start of the left row address pattern per version; row n uses pattern (start −
        /// 1 + n) mod 52, so 2X5 begins at index 38 and its fifth row uses 42. The right and center
        /// start tables follow the same scheme.
        /// </summary>
        private static int[] _leftRapStart = {
            39,
             1,
            32,
             8,
            14,
            43,
            20,
            11,
             1,
             5,
            15,
            21,
            40,
            43,
            46,
            34,
            29
        };
        private static byte _charTablePriorityFlag = 32;
        /// <summary>
        /// Right-side starts in the same one-based form, indexing RapLeftRightPatterns as well.
        /// </summary>
        private static int[] _rightRapStart = {
            19,
            33,
            12,
            40,
            46,
            23,
            52,
            23,
            13,
            17,
            27,
            33,
            52,
             3,
             6,
            46,
            41
        };
        /// <summary>
        /// Zero for the two-column versions, whose rows never receive a center pattern, so these
        /// entries are not read for them.
        /// </summary>
        private static int[] _centerRapStart = {
             0,
             0,
             0,
             0,
             0,
             0,
             0,
            43,
            33,
            37,
            47,
             1,
            20,
            23,
            26,
            14,
             9
        };
        /// <summary>
        /// 52 patterns, each packing six element widths as decimal digits (221311 unpacks to 2, 2,
        /// 1, 3, 1, 1); the 52 entries match the mod 52 in the row address index computations.
        /// </summary>
        internal static int[] RapLeftRightPatterns = {
            221311,
            311311,
            312211,
            222211,
            213211,
            214111,
            223111,
            313111,
            322111,
            412111,
            421111,
            331111,
            241111,
            232111,
            231211,
            321211,
            411211,
            411121,
            411112,
            321112,
            312112,
            311212,
            311221,
            311131,
            311122,
            311113,
            221113,
            221122,
            221131,
            221221,
            222121,
            312121,
            321121,
            231121,
            231112,
            222112,
            213112,
            212212,
            212221,
            212131,
            212122,
            212113,
            211213,
            211123,
            211132,
            211141,
            211231,
            211222,
            211312,
            211321,
            211411,
            212311
        };
        /// <summary>
        /// Center patterns in the same packed six-digit form, also 52 entries, drawn only inside
        /// three- and four-column rows.
        /// </summary>
        internal static int[] RapCenterPatterns = {
            112231,
            121231,
            122131,
            131131,
            131221,
            132121,
            141121,
            141211,
            142111,
            133111,
            132211,
            131311,
            122311,
            123211,
            124111,
            115111,
            114211,
            114121,
            123121,
            123112,
            122212,
            122221,
            121321,
            121411,
            112411,
            113311,
            113221,
            113212,
            113122,
            122122,
            131122,
            131113,
            122113,
            113113,
            112213,
            112222,
            112312,
            112321,
            111421,
            111331,
            111322,
            111232,
            111223,
            111133,
            111124,
            111214,
            112114,
            121114,
            121123,
            121132,
            112132,
            112141
        };

        #region Creator & Destructor
        /// <summary>
        /// Fixed settings for this symbology; encoding type 201 sets it apart from CcbSymbol (202)
        /// and CccSymbol (203).
        /// </summary>
        public CcaSymbol() : base() {
            encodingType = 201;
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
        /// The check digit comes from the linear encoder for LinearType; a type with no encoder
        /// gets its sequence back unchanged.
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
        /// If either component fails, or returns no rows or an empty first row, the whole result is
        /// null, so the layout builder only runs with both parts present.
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
        /// Returns null when the linear type has no composite column count, when no version in the
        /// range accepts the data, when the codeword matrix can't be built, or when the column
        /// count has no row width.
        /// </summary>
        private Barcodes.BarElement[][] encodeAccordingToIsoAimRules( int[] msgVal ) {
            byte[] symbolBits = null;
            int symbolSizeIndex = VERSION_MAX;

            // For example TYPE_EAN13 gives 4 columns and TYPE_EAN8 gives 3; TYPE_UNDEF gives 0.
            int ccColumns = GetCcColumnCount( this.LinearType );
            if( ccColumns == 0 ) {
                return null;
            }
            // The defaults cover the two-column versions 0–6; only a count of 3 or 4 moves the
            // search window.
            int startVersionIndex = 0;
            int endVersionIndex = 6;
            if( ccColumns == 3 ) {
                startVersionIndex = VERSION_3X04;
                endVersionIndex = VERSION_3X08;
            } else if( ccColumns == 4 ) {
                startVersionIndex = VERSION_4X03;
                endVersionIndex = VERSION_4X07;
            }

            // Versions are tried in index order and the first non-null result wins. With two
            // columns, if the 59- and 78-bit attempts return null and the 88-bit one does not,
            // version 2X07 is used.
            for( int i = startVersionIndex ; i <= endVersionIndex ; i++ ) {
                symbolBits = Gs1BitEncoder.EncodeSymbolBits( msgVal,
                                                              _bitLengthForCodeword[ i ] );
                if( symbolBits != null ) {
                    symbolSizeIndex = i;
                    break;
                }
            }
            if( symbolBits == null ) {
                return null;
            }
            // The packed bits become base-928 codewords before they are laid out.
            int[] msgCodewordSeq = Base928Converter.base928RadixConversion( symbolBits );

            int columns = _symbolSize[ symbolSizeIndex ][ 0 ];
            int nRow = _symbolSize[ symbolSizeIndex ][ 1 ];

            // The version index goes along so the matrix builder can pick its per-version data.
            int[][] _2DpositionPatternCodeword =
                Base928Converter.generateCodewordMatrix( msgCodewordSeq,
                                           nRow,
                                           columns,
                                           symbolSizeIndex );
            if( _2DpositionPatternCodeword == null ) {
                return null;
            }

            // Elements per row. Two columns: 6 left + 2 × 8 codeword + 6 right + 1 closing bar =
            // 29. Three columns drop the left pattern but add a center one: 3 × 8 + 6 + 6 + 1 =
            // 37. Four columns carry all three patterns: 6 + 4 × 8 + 6 + 6 + 1 = 51.
            int col = getBarElementCount( columns );
            if( col == -1 ) {
                return null;
            }
            // Every element is created first because composeBarArr only sets properties on objects
            // that already exist.
            Barcodes.BarElement[][] _2DpositionPatternBarMatrix = new Barcodes.BarElement[ nRow ][];
            for( int row = 0 ; row < nRow ; row++ ) {
                _2DpositionPatternBarMatrix[ row ] = new Barcodes.BarElement[ col ];
                for( int n = 0 ; n < col ; n++ ) {
                    _2DpositionPatternBarMatrix[ row ][ n ] = new Barcodes.BarElement();
                }
            }

            //--- STEP 6: ENCODE INTO 2D POSITION PATTERN CODE WORDS ARRAY ---
            int nBarNo = 0;

            // Each pass fills one row, and nBarNo tracks the next free element slot within that
            // row.
            for( int n = 0 ; n < _2DpositionPatternCodeword.Length ; n++ ) {
                int leftRapIndex = ( _leftRapStart[ symbolSizeIndex ] -
                                    1 +
                                    n ) %
                                  52;

                int[] leftRowPatten;
                // Three-column versions draw no left pattern, but the left index computed above
                // still chooses the codeword cluster further down.
                if( columns != 3 ) {
                    leftRowPatten = convRowPackNoInModuleFormat(
                                      RapLeftRightPatterns[ leftRapIndex ] );
                    nBarNo = composeBarArr( _2DpositionPatternBarMatrix[ n ],
                                            nBarNo,
                                            leftRowPatten,
                                            false );
                }
#pragma warning disable 219
                for( int byteSeq = 0,
                         length = _2DpositionPatternCodeword[ n ].Length ;
                     byteSeq < length ;
                     byteSeq++ ) {
                    // The center pattern goes before the second-to-last codeword, and only when
                    // that codeword is not the first. With three codewords it precedes the second,
                    // with four the third, and two-codeword rows get none.
                    if( byteSeq == length - 2 &&
                        byteSeq != 0 ) {
                        int centerRapIndex = ( _centerRapStart[ symbolSizeIndex ] -
                                          1 +
                                          n ) %
                                        52;
                        int[] centerRowPatten =
                            convRowPackNoInModuleFormat(
                                RapCenterPatterns[ centerRapIndex ] );
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   centerRowPatten,
                                   false );
                    }
                    // The cluster follows the left pattern index mod 3: 0 gives cluster 0, 1 gives
                    // 3 and 2 gives 6. Index 38, for example, leaves 2 and so uses cluster 6.
                    if( leftRapIndex % 3 == 0 ) {
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   convMessageToBarSeq(
                                     Barcode.Encoding.Pdf417Encoder.EncodeChar( 0,
                                       _2DpositionPatternCodeword[ n ][ byteSeq ] ) ),
                                   false );
                    } else if( leftRapIndex % 3 == 1 ) {
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   convMessageToBarSeq(
                                     Barcode.Encoding.Pdf417Encoder.EncodeChar( 3,
                                       _2DpositionPatternCodeword[ n ][ byteSeq ] ) ),
                                   false );
                    } else {
                        nBarNo = composeBarArr(
                                   _2DpositionPatternBarMatrix[ n ],
                                   nBarNo,
                                   convMessageToBarSeq(
                                     Barcode.Encoding.Pdf417Encoder.EncodeChar( 6,
                                       _2DpositionPatternCodeword[ n ][ byteSeq ] ) ),
                                   false );
                    }
                }
#pragma warning restore 219

                // The right pattern advances one entry per row like the left one, wrapping after
                // 52.
                int rightRapIndex = ( _rightRapStart[ symbolSizeIndex ] -
                                 1 +
                                 n ) %
                               52;

                int[] rightRowPatten = convRowPackNoInModuleFormat(
                                           RapLeftRightPatterns[ rightRapIndex ] );
                nBarNo = composeBarArr( _2DpositionPatternBarMatrix[ n ],
                                        nBarNo,
                                        rightRowPatten,
                                        false );

                // Each call starts on a bar, and every earlier pattern has an even element count,
                // so bars and spaces keep alternating across the row; the row ends with this
                // one-module bar.
                nBarNo = composeBarArr( _2DpositionPatternBarMatrix[ n ],
                                        nBarNo,
                                        new int[] { 1 },
                                        true );

                // Back to slot 0 for the next row.
                nBarNo = 0;
            }
            return _2DpositionPatternBarMatrix;
        }

        /// <summary>
        /// Encodes the linear component with the encoder LinearType selects. A Rss14CompositeLinear
        /// instance gets the composite flag set first; any other encoder runs as created.
        /// </summary>
        private Barcodes.BarElement[][] encodeAccordingToIsoAimRules( int aLinearType,
                                                        int[] aMsgValSeq ) {
            //--- STEP 7: ENCODE ACCORDING TO ISO/AIM RULES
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
            // Mode 0 here; CcbSymbol passes 1 and CccSymbol 2 to the same builder.
            CompositeLayoutBuilder layoutBuilder = new CompositeLayoutBuilder( LinearType, 0 );

            return layoutBuilder.BuildLayout( compositeMatrix,
                                              linearMatrix );
        }

        /// <summary>
        /// Row width in elements for a given column count; any count other than 2, 3 or 4 gives −1,
        /// and the caller then returns null.
        /// </summary>
        private int getBarElementCount( int aColumns ) {
            if( aColumns == 2 ) {
                return 29;
            }
            if( aColumns == 3 ) {
                return 37;
            }
            if( aColumns == 4 ) {
                return 51;
            }
            return -1;
        }

        /// <summary>
        /// Splits a packed pattern into six digits, most significant first, so 311311 becomes
        /// {3,1,1,3,1,1}; a value with fewer digits gets leading zeros.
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
        /// Splits the long that EncodeChar returns into eight width digits, most significant first,
        /// with leading zeros when the value has fewer than eight digits.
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
        /// Writes the widths into consecutive elements starting at byteSeqIndex, even pattern
        /// positions as bars and odd ones as spaces. Each height is set to 1 / CCXtoYRatio, so a
        /// ratio of 4 gives 0.25. The method returns the slot after the last written element for
        /// the next call. Running past the row array throws IndexOutOfRangeException.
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
    } // End Of Class
} // End Of Namespace
