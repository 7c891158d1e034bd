using System;
using System.Collections;
using System.Text;
using System.Drawing;


namespace BarcodeCore {
    /// <summary>
    /// Keeps barcode settings in user units and, for each render, pushes them into a freshly
    /// selected encoder and the drawing adapter. It then produces generatedBarcodeImage or an
    /// exception message image. Type codes and error codes come from BarcodeConstants.
    /// </summary>
    internal class BarcodeRenderer : BarcodeConstants {
        private Barcodes.BarcodeRenderer barcodeAdapter = new Barcodes.BarcodeRenderer();
        private System.Drawing.Bitmap generatedBarcodeImage = null;
        private Barcodes3.BarcodeMessage messageHandler = new Barcodes3.BarcodeMessage();
        private System.Drawing.Imaging.ImageFormat imageFormat = System.Drawing.Imaging.ImageFormat.Png;
        /// <summary>
        /// Null until the first render. init checks it to decide whether auto-resizing applies.
        /// </summary>
        private Barcodes4.BarcodeEncoder barcodeSpecification = null;

        /**************************************************************************
         *  Basic features (common to most barcodes)
         *************************************************************************/
        private int barcodeType = -1;
        private String rawStringMessage = "";
        private String rawStringSMessage = "";
        private bool addCheckSum = false;
        private bool showCheckSumChar = true;
        private float shortTallRatio = 0.4f;
        private char startChar = 'A';
        private char stopChar = 'A';
        private float intervalWidthRatio = 1.0f;
        private bool showStartStopInText = true;

        private float wideNarrowRatio = 2.0f;

        // for standard barcode only
        private float bearerBarWidth = 0.0f;
        private float bearerBarHeight = 0.0f;
        
        // for EAN/UPC only
        private int upceNumberSystem = 0;
        private float supHeight = (float)0.8;
        private float supSpace =0;
        
        // for Composite or Expansion Stack only
        private bool compositeSymbol = false;
        private int segmentWidth = 2;
        private float ccY=3.0f;
        private String ccData = "";
        private int linearType = -1;
        private float ccXtoYRatio = 1.0f;
        private int ccVersion = 0;
        private int ccRowCount = 0;
        private int ccColumnCount = 0;
        private int ccEcl = 0;

        private bool processTilde = false;

        private int dataMode=1;
        private int ecl=2;
        private int rowCount= 3; // pdf417
        private int columnCount= 5; // pdf417
        private bool truncated=false; // pdf417

        private bool isMacro=false;
        private int macroSegmentIndex=0; //pdf417
        private int macroSegmentCount=0;// pdf417
        private int macroFileIndex=0;// pdf417

        private int formatMode=0;
        private bool isStructureAppend=false;
        private int symbolCount=1;
        private int symbolIndex=1;
        private int fileID=0;
        private int parity=0; // qr
        private int version=1;
        private int eci=3;// qr
        
        private int fnc1Mode=0;
        private int applicationIndicator=0;
        
        // for QR
        private int maskPattern=-1;

        // bar width reduction
        private int bwrMode=0;
        private float bwrFactor=0;

        /**************************************************************************
         *  Dimension related information
         *************************************************************************/
        private int unitOfMeasure = 0; // 0 - pixel, 1 - cm, 2 - inch
        private float barcodeWidth = 0;
        private float barcodeHeight = 0;
        private float minimumCellWidth = 0;
        private float minimumCellHeight = 0;
        private float cpi=0;	
        private float leftMargin = 0;
        private float rightMargin = 0;
        private float topMargin = 0;
        private float bottomMargin = 0;
        /// <summary>
        /// Sentinel for "no text margin set". preprocessSpecificParameters treats anything at or
        /// below -1000 as unset.
        /// </summary>
        private float textMargin = -10000;
        private bool isAutoResizing = false;
        private int barAlignment = 1;

        /**************************************************************************
         *  Text format (color, font, position, text)
         *************************************************************************/
        private System.Drawing.Color foreColor = System.Drawing.Color.Black; 
        private System.Drawing.Color backgroundColor = System.Drawing.Color.White;
        private System.Drawing.Color textColor = System.Drawing.Color.Black;
        private System.Drawing.Font topTextFont = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Regular);
        private System.Drawing.Color topTextColor = System.Drawing.Color.Black;
        private bool showTopText = true;

        /**************************************************************************
         *  Exception format (color, font, position, message)
         *************************************************************************/
        private int exceptionMode = 2; // 1 - reraise, 2 - embed message
        private String exceptionMessage = "invalid";
        private System.Drawing.Font exceptionFont = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Regular);
        private System.Drawing.Color exceptionColor = System.Drawing.Color.Black;
        private int exceptionPosition = 1;

        /**************************************************************************
         *  Generating format (lens, printing, rotation, text)
         *************************************************************************/
        private int resolution = 72;
        /// <summary>
        /// The code compares this with the values 0 and 2 directly and with the ANGLE_ constants.
        /// setRotate documents codes 0 to 3.
        /// </summary>
        private int rotateImageByAngle = 0; // 0,90,180,270
        private int quietZoneType = -1;
        private int bearerBar = 0; 
        private bool showText = true;
        private System.Drawing.Font textFont = new System.Drawing.Font("Arial", 11, System.Drawing.FontStyle.Regular);

        private int generatedBarcodeWidth = 0;
        private int generatedBarcodeHeight = 0;
        
        // Trial message
        private bool showTrialMessage = false;
        private String trialMessage = "Trial";
        private System.Drawing.Font trialFont = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Regular);
        private System.Drawing.Color trialFontColor = System.Drawing.Color.Red;
        private bool isTrialFontSetBySize=true;
        private int trialFrequency = 3;
        private int trialMessagePosition = 0;

        /// <summary>
        /// init runs at construction, so the adapter holds pixel margins and cell sizes even before
        /// the first render.
        /// </summary>
        public BarcodeRenderer() {
            isTrialFontSetBySize = true;

            init();

        }


        /// <summary>
        /// Any unit other than cm or inch, including unknown values, is treated as pixels.
        /// allowZero is passed straight to the converter.
        /// </summary>
        private int convertToPixel(float size, bool allowZero) {
            if(unitOfMeasure == UOM_CM) {
                return UnitConverter.getSizePixelfromCM(resolution, size, allowZero);
            }else if(unitOfMeasure == UOM_INCH) {
                return UnitConverter.getSizePixelfromInch(resolution, size, allowZero);
            }else {//UNIT = PIXEL
                return UnitConverter.getSizePixelfromPixel(size, allowZero);
            }
        }
        /// <summary>
        /// Maps the user-unit dimensions to pixels on the adapter. The drawable area is the total
        /// size minus both margins. For example, a width of 300 with margins of 10 and 10 converts
        /// 280. When that difference is zero or negative, the adapter keeps its previous width or
        /// height.
        /// </summary>
        private void init() {

            //map extended setting to pixel value
            float barcodeW = barcodeWidth - leftMargin - rightMargin;
            float barcodeH = barcodeHeight - topMargin - bottomMargin;
            if(barcodeW > 0) {
                barcodeAdapter.width = convertToPixel(barcodeW, true);
            }
            if(barcodeH > 0) {
                barcodeAdapter.height = convertToPixel(barcodeH, true);
            }
            
            // Cell sizes are converted with allowZero false. Margins, bearer bars and supplement
            // space use true, so they may become 0 px.
            barcodeAdapter.barWidth = convertToPixel(minimumCellWidth, false);
            barcodeAdapter.barHeight = convertToPixel(minimumCellHeight, false);

            // barcodeSpecification is still null when the constructor calls init, so this override
            // applies only to the call made during rendering.
            if(barcodeSpecification != null && isAutoResizing) {
                barcodeAdapter.barWidth = 1;
                barcodeAdapter.barHeight = 1;
            }
            
            barcodeAdapter.leftMargin = convertToPixel(leftMargin, true);
            barcodeAdapter.rightMargin = convertToPixel(rightMargin, true);
            barcodeAdapter.topMargin = convertToPixel(topMargin, true);
            barcodeAdapter.bottomMargin = convertToPixel(bottomMargin, true);
            barcodeAdapter.bearerBarHori = convertToPixel(bearerBarWidth, true);
            barcodeAdapter.bearerBarVert = convertToPixel(bearerBarHeight, true);
            barcodeAdapter.supSpace = convertToPixel(supSpace, true);
        }

        /**
        * Renders the barcode to an image file
        * 
        * @param imageFile The image for barcode
        * @return Returns whether or not the render was successful
        */
        public bool renderBarcode(String imageFile) {
            //Will be false if user want exceptions embeded
            bool retval = true;

            // Get the image with exception
            try {
                if(!generateBarcode()) {
                    throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
                }
            }catch(BarcodeException e) {
                // Mode 1 rethrows with the same error code. Mode 2 replaces the output with an
                // image of the exception message, still writes it, and returns false. Any other
                // mode returns false without touching the file.
                if(exceptionMode == 1) {
                    throw new BarcodeException(e.getError());
                }else if(exceptionMode == 2) {
                    retval = false;
                    drawExceptionMessage();
                }else {
                    return false;
                }
            }

            int ret = printImage(imageFile);

            // A write failure throws only in mode 1. In the other modes it just makes the result
            // false.
            if(ret != 0 && exceptionMode == 1) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_PARAMETERS);
            }
            // Returns true only when the barcode was generated and the file was written.
            return retval && ret == 0; 
        }

        /**
        * Renders the barcode on the graphics
        * 
        * @param graphics The graphics context.
        * @throws BarcodeException If error occurs due to data message or exception in printing
        */
        public bool renderBarcode(System.Drawing.Graphics graphics) {
            //Will be false if user want exceptions embeded
            bool retval = true;
                
            // Get the image with exception
            try {
                if(!generateBarcode()) {
                    throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
                }
            }catch(BarcodeException e) {
                // The exception modes behave as in the file overload. In mode 2 the message image
                // is drawn at the origin and the call returns false.
                if(exceptionMode == 1) {
                    throw new BarcodeException(e.getError());
                }else if(exceptionMode == 2) {
                    retval = false;
                    drawExceptionMessage();
                }else {
                    return false;
                }
            }
            
            if(generatedBarcodeImage == null) {
                return false;
            }
            graphics.DrawImage(generatedBarcodeImage, 0, 0);	
 
            return retval;	
        }

        /**
        * Renders the barcode as a bitmap.
        * 
        * @return Return the image of barcode
        */
        public System.Drawing.Bitmap renderBarcode() {
            // Get the image with exception
            try {
                if(!generateBarcode()) {
                    throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
                }
            } catch(BarcodeException e) {
                // In mode 2 the exception message image is returned instead of null, so the caller
                // gets a bitmap either way.
                if(exceptionMode == 1) {
                    throw new BarcodeException(e.getError());
                } else if(exceptionMode == 2) {
                    drawExceptionMessage();
                } else {
                    return null;
                }
            }

            return generatedBarcodeImage;
        } 

        /**
        * Renders the barcode on the output stream.
        * 
        * @param stream The output stream.
        * @throws BarcodeException If error occurs due to data message.
        */
        public bool renderBarcode(System.IO.Stream stream, System.Drawing.Imaging.ImageFormat format) {
            bool retval = true;
            
            // Get the image with exception
            try {
                if(!generateBarcode()) {
                    throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
                }
            } catch(BarcodeException e) {
                // The exception modes behave as in the file overload. A failure while saving,
                // however, returns false in every mode, including mode 1.
                if(exceptionMode == 1) {
                    throw new BarcodeException(e.getError());
                } else if(exceptionMode == 2) {
                    retval = false;
                    drawExceptionMessage();
                } else {
                    return false;
                }
            }
            
            if(generatedBarcodeImage == null) {
                return false;
            }
            try {
                //Set the resolution for the Bitmap
                if (generatedBarcodeImage != null)
                {
                    // The image is redrawn into a new 32bpp ARGB bitmap that carries the
                    // configured DPI. The previous bitmap is disposed and replaced.
                    System.Drawing.Bitmap newImage = new System.Drawing.Bitmap(generatedBarcodeImage.Width, generatedBarcodeImage.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    newImage.SetResolution(resolution, resolution);
                    System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(newImage);
                    graphics.DrawImage(generatedBarcodeImage, new System.Drawing.Point(0, 0));
                    graphics.Dispose();
                    generatedBarcodeImage.Dispose();
                    generatedBarcodeImage = newImage;

                    // This overload saves with the format argument. imageFormat is used only by
                    // the file overload.
                    generatedBarcodeImage.Save(stream, format);
                }
            }catch(System.Exception) {
                return false;
            }

            return retval;
        }

        /**
        * Generate the barcode with default image size.
        * 
        * @throws BarcodeException If error occur due to data message.
        */
        private bool generateBarcode() {
            // The full renderer is recorded before the message or encoder is touched, so the
            // record reflects the settings as the caller left them.
            barcodeAdapter.debugger.Record(Barcodes.DebugRecorder.RecordSpec, this);
            messageHandler.getFeatureSupport().setTilde(processTilde);
            // preprocessSpecificParameters reads the field rather than this local. Its DataMatrix
            // and QR branches therefore see the caller's own setting, and the forced value never
            // outlives this call.
            int fnc1Mode = this.fnc1Mode; // GS1-128 forces FNC1 for this render only
            // The flag is reset on every render so that a first-position FNC1 from an earlier
            // render does not carry over into this one.
            messageHandler.getFeatureSupport().setFNC1In1stPos(false);

            if(barcodeType == EAN128) {
                fnc1Mode = FNC1_1ST_POS;
            }

            if(barcodeType == COMPOSITE_CCA || barcodeType == COMPOSITE_CCB || barcodeType == COMPOSITE_CCC) {
                if(linearType == EAN128) {
                    fnc1Mode = FNC1_1ST_POS;
                }
            }


            // First-position FNC1 is accepted only for EAN128, DataMatrix and QR, or when
            // linearType is EAN128. Any other type returns false, and each renderBarcode overload
            // turns that into ERR_MSG_INVALID_DATA_MESSAGE.
            if(fnc1Mode == FNC1_1ST_POS) {
                if(	barcodeType == EAN128 ||
                    barcodeType == DATAMATRIX || 
                    barcodeType == QRCODE ||
                    linearType == EAN128
                    ) {
                    messageHandler.getFeatureSupport().setFNC1In1stPos(true);
                } else {
                    return false;
                }
            }

            try {
                // A failure to accept the message counts as a parameter error, not a data error.
                messageHandler.SetMessage(rawStringMessage,rawStringSMessage, ccData);
            } catch(Exception) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_PARAMETERS);
            }

            // The encoder is looked up again from barcodeType on every render. For that reason
            // step 1 pushes every type-specific setting again each time.
            barcodeSpecification = Barcodes4.BarcodeEncoderFactory.GetBarcodeEncode(barcodeType);

            //-------------------------------------------------------------------
            //       Step 1 : Process parameters for each different encoder
            int ret;
            // Any exception in step 1 becomes ERR_MSG_INVALID_PARAMETERS. This includes an
            // InvalidCastException when the encoder the factory returns for barcodeType is not the
            // class that a branch of preprocessSpecificParameters casts it to.
            try {
                ret = preprocessSpecificParameters();
                if(ret != 0) {
                    throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_PARAMETERS);
                }
            } catch(Exception) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_PARAMETERS);
            }

            //-------------------------------------------------------------------
            //       Step 2 : Verification and Dimension Calculation
            try {
                // Every failure in this block, including a BarcodeException raised inside
                // generateBarcodeWithoutPadding with ERR_MSG_INVALID_PARAMETERS (for example a bar
                // under one pixel), reaches the caller as ERR_MSG_INVALID_DATA_MESSAGE, because
                // catch(Exception) also catches BarcodeException.
                ret = generateBarcodeWithoutPadding();
                if(ret != 0) {
                    throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
                }

                if(barcodeAdapter == null) {
                    throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
                }
            } catch(Exception) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
            }
                
            //-------------------------------------------------------------------
            //       Step 3 : Padding Space, Image Generation and Trial Message
            ret = padSpaceAndAddTrialMessage();
            if(ret != 0) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
            }
            if(generatedBarcodeImage == null) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
            }


            return true;

        }
            

        /**
        * Pass the specific parameters to the encoder according to barcode type.
        * 
        * @return <tt>0</tt> if success
        */
        private int preprocessSpecificParameters() {

            barcodeSpecification.setShowCheckSumChar(showCheckSumChar);
            barcodeSpecification.setWideNarrowRatio(wideNarrowRatio);

            int insetTextMargin = 5;
            // textMargin starts at -10000. Any value at or below -1000 means "not set" and keeps
            // the 5 px default, which is used in pixels whatever the unit of measure.
            if(textMargin > -1000) {
                insetTextMargin = convertToPixel(textMargin, true);
            }

            if(!( barcodeSpecification is App.Barcodes.SupplementBase)) {
                // The font's top margin is rounded half up before it is subtracted. For example,
                // the default 5 px with a top margin of 2.6 gives 5 - 3 = 2 px.
                insetTextMargin -= (int) (Fonts.FontMetrics.GetFontTopMargin(textFont) + 0.5);
            }else {
                // Supplement encoders also lose the part of the cell height above the ascender,
                // plus 0.9, truncated. For example, an ascender ratio of 0.8 and a 10 px cell give
                // 0.2 * 10 + 0.9 = 2.9, so 2 px.
                double adjustMargin = ((1d - barcodeSpecification.getAscenderFullRatio()) * convertToPixel(minimumCellHeight, true)) + 0.9;

                insetTextMargin -= (int) adjustMargin;
                insetTextMargin -= (int) (Fonts.FontMetrics.GetFontTopMargin(textFont) + 0.5);
            }
            barcodeSpecification.setTextMarginInPixel(insetTextMargin);

            // These casts assume the factory returns the named encoder class for each type code. A
            // mismatch throws and surfaces as ERR_MSG_INVALID_PARAMETERS.
            if(barcodeSpecification.getType() == UPCE ||
                barcodeSpecification.getType() == UPCE_2 ||
                barcodeSpecification.getType() == UPCE_5) {

                ((App.Barcodes.UpcEEncoder) barcodeSpecification).setUpceNumberSystem( upceNumberSystem);
            }

            /////////
            // every EAN-UPC with add-on
            if(barcodeSpecification.isTypeWithAddOn()) {
                // The add-on height ratio is applied only to types that report an add-on, and is
                // ignored for all others.
                barcodeSpecification.setSupplementaryPrimeRatio(supHeight);
            }
            // End

            if(barcodeSpecification.getType() == ISBN ||
                barcodeSpecification.getType() == ISBN_2 ||
                barcodeSpecification.getType() == ISBN_5) {
                ((App.Barcodes.BookLandEncoder) barcodeSpecification).showTopText = (showTopText);
            }
            if(barcodeSpecification.getType() == ISSN ||
                barcodeSpecification.getType() == ISSN_2 ||
                barcodeSpecification.getType() == ISSN_5) {
                ((App.Barcodes.IssnEncoder) barcodeSpecification).showTopText = (showTopText);
            }

            if(barcodeSpecification.getType() == CODE39 || barcodeSpecification.getType() == CODE39EX) {
                barcodeSpecification.setIntervalWidthRatio(intervalWidthRatio);
                barcodeSpecification.setShowStartStopInText(showStartStopInText);
            }

            if(barcodeSpecification.getType() == CODABAR) {
                ((Barcodes.Codabar.CodabarWriter) barcodeSpecification).setStartChar(startChar);
                ((Barcodes.Codabar.CodabarWriter) barcodeSpecification).setStopChar(stopChar);
            }
            
            if(barcodeSpecification.getType() == RSSLIMITED) {
                ((ElementLayout.Rss14CompositeLinear) barcodeSpecification).setCompositeSymbol(compositeSymbol);
            }
            if(barcodeSpecification.getType() == RSSEXPANDEDSTACKED) {
                ((ElementLayout.RssExpandedStacked) barcodeSpecification).setSegmentWidth(segmentWidth);
            }

            if(barcodeSpecification.getType() == POSTNET ||
                barcodeSpecification.getType() == PLANET) {
                // Only POSTNET and PLANET use the short-to-tall ratio, passed in as the descender
                // ratio.
                barcodeSpecification.setDescenderFullRatio(shortTallRatio);
            }
                
            // For pdf417 only
            if(barcodeSpecification.getType() == PDF417) {
                ((Barcode.Encoding.Pdf417Encoder) barcodeSpecification).dataMode = dataMode;
                ((Barcode.Encoding.Pdf417Encoder) barcodeSpecification).errorCorrectionLevel = ecl;
                ((Barcode.Encoding.Pdf417Encoder) barcodeSpecification).rowCount = rowCount;
                ((Barcode.Encoding.Pdf417Encoder) barcodeSpecification).columnCount = columnCount;
                ((Barcode.Encoding.Pdf417Encoder) barcodeSpecification).truncated = truncated;

                if(isMacro) {
                    // The segment index and count are packed into one int as index * 100000 +
                    // count. For example, index 2 and count 5 give 200005. The count must stay
                    // below 100000 to remain separable, and an index above 21474 overflows int.
                    int macroIndex = macroSegmentIndex*100000 + macroSegmentCount;
                    // PDF417, MicroPDF417 and DataMatrix structured append all use these same two
                    // control item codes.
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2756608, macroIndex, 0);
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2756609, macroFileIndex, 0);
                }

            } else if(barcodeSpecification.getType() == MICROPDF417) {
                ((Barcode.Encoding.QrCodeBarcode) barcodeSpecification).dataMode = dataMode;
                ((Barcode.Encoding.QrCodeBarcode) barcodeSpecification).version = version;
                
                if(isMacro) {
                    int macroIndex = macroSegmentIndex*100000 + macroSegmentCount;
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2756608, macroIndex, 0);
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2756609, macroFileIndex, 0);
                }

            } else if(barcodeSpecification.getType() == DATAMATRIX) {
                ((DataMatrix2.DataMatrixEncoder) barcodeSpecification).dataMode = dataMode;
                ((DataMatrix2.DataMatrixEncoder) barcodeSpecification).sizeMode = formatMode;

                // FNC1 in second position carries applicationIndicator as its value. FNC1 in first
                // position carries none.
                if(fnc1Mode == FNC1_1ST_POS) {
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2753537, 0, 0);
                } else if(fnc1Mode == FNC1_2ND_POS) {
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2753538, applicationIndicator, 0);
                }
                if(isStructureAppend) {
                    // The symbol index goes in the high 16 bits and the count in the low 16 bits.
                    // For example, index 2 and count 4 give 131076. A count of 65536 or more
                    // spills into the index bits.
                    int ctrlData = (symbolIndex<<16) + symbolCount;
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2756608, ctrlData, 0);
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2756609, fileID, 0);
                }
                    
            }else if(barcodeSpecification.getType() == QRCODE){
                ((MatrixEncoding.QrBarcode) barcodeSpecification).dataMode = dataMode;
                ((MatrixEncoding.QrBarcode) barcodeSpecification).version = version;
                ((MatrixEncoding.QrBarcode) barcodeSpecification).ecl = ecl;
                ((MatrixEncoding.QrBarcode) barcodeSpecification).maskPattern = maskPattern;
                ((MatrixEncoding.QrBarcode) barcodeSpecification).eci = eci;

                if(fnc1Mode == FNC1_1ST_POS) {
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2753537, 0, 0);
                } else if(fnc1Mode == FNC1_2ND_POS) {
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2753538, applicationIndicator, 0);
                }
                // QR structured append packs index and count the same way as DataMatrix but adds
                // no file ID item.
                if(isStructureAppend) {
                    int ctrlData = (symbolIndex<<16) + symbolCount;
                    messageHandler.getCtrlFuncMgr().addCtrlItem(2756608, ctrlData, 0);
                }
            }else if(barcodeSpecification.getType() == MICROQRCODE){
                ((MatrixEncoding.VersionedMatrixEncoder) barcodeSpecification).dataMode = dataMode;
                ((MatrixEncoding.VersionedMatrixEncoder) barcodeSpecification).version = version;
            }

            ////////////
            // for Composite components
            if(barcodeSpecification.getType() == COMPOSITE_CCA) {
                ((Barcode.CcaSymbol) barcodeSpecification).LinearType = linearType;
                ((Barcode.CcaSymbol) barcodeSpecification).CCXtoYRatio = ccXtoYRatio;
            } else if(barcodeSpecification.getType() == COMPOSITE_CCB) {
                ((Barcode.CcbSymbol) barcodeSpecification).LinearType = linearType;
                ((Barcode.CcbSymbol) barcodeSpecification).CCXtoYRatio = ccXtoYRatio;
                ((Barcode.CcbSymbol) barcodeSpecification).CCBVersion = ccVersion;

            } else if(barcodeSpecification.getType() == COMPOSITE_CCC) {
                ((Barcode.CccSymbol) barcodeSpecification).LinearType = linearType;
                ((Barcode.CccSymbol) barcodeSpecification).CCXtoYRatio = ccXtoYRatio;
                ((Barcode.CccSymbol) barcodeSpecification).CCCRowCount = ccRowCount;
                ((Barcode.CccSymbol) barcodeSpecification).CCCColumnCount = ccColumnCount;
                ((Barcode.CccSymbol) barcodeSpecification).CCCECL = ccEcl;
            }

            return 0;
        }


        /**
        * Delegate the message to encoding process. This function calculates
        * cell dimension, whether apply uom or resize cell dimension automatically,
        * and barcode dimension.
        * 
        * @return <tt>0</tt> if no error or error code returned
        */
        private int generateBarcodeWithoutPadding() {

            barcodeAdapter.setBarcodeSpec(barcodeSpecification);

            //for Encoder related Verification or calculation
            int ret;
            // verify runs before validate, and both run before translateMessage, so a bad message
            // is rejected before any adapter state changes.
            ret = barcodeSpecification.verify(messageHandler);
            if(ret != 0) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
            }

            ret = barcodeSpecification.validate(messageHandler);
            if(ret != 0) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
            }

            // Fonts are scaled to the resolution and unit for each render. The stored Font objects
            // are not changed.
            barcodeAdapter.textFont = UnitConverter.getScaledFont(textFont, resolution, unitOfMeasure);
            barcodeAdapter.minorTextFont1 = UnitConverter.getScaledFont(topTextFont, resolution, unitOfMeasure);

            //---------------------------------------
            // update features user specified
            barcodeAdapter.updateFeatureStatus(addCheckSum, quietZoneType, bearerBar, showText);

            //---------------------------------------
            // Valid message translation
            ret = barcodeAdapter.translateMessage(messageHandler);
            if(ret != 0) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
            }

            // The add-on text is translated only when the encoder supports an add-on and the raw
            // add-on message is not empty. Otherwise the add-on table is left as it is.
            if(barcodeSpecification.isTypeWithAddOn() && messageHandler.getRawSMsg().Length > 0) {
                //----------------------------------
                //    Translate SValidMsg into addOnTextTable
                ret = barcodeAdapter.translateSMessage(messageHandler.getValidMsgValSeq(false));
                if(ret != 0) {
                    throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE);
                }
            }

            //---------------------------------------
            // Prepare HRI text
            barcodeAdapter.prepareHRI(messageHandler.getValidMsgValSeq(true), messageHandler.getValidMsgValSeq(false));

            //set color
            barcodeAdapter.setBarColor(foreColor);
            barcodeAdapter.setSpaceColor(backgroundColor);
            barcodeAdapter.textColor = textColor;
            barcodeAdapter.minorTextColor1 = topTextColor;
            barcodeAdapter.updateBarcodeColor();


            // Dimension setting
            init();
            //---------------------------------------
            // The parameters may be changed while sync. symbol features
            barcodeAdapter.assignFeatureParameters(addCheckSum, quietZoneType, bearerBar, showText);

            //---------------------------------------
            // Calculate barMap
            barcodeAdapter.updateBarcodeDimensionParameters();
            // Cells narrower or shorter than one pixel after conversion are rejected. An example
            // is a very small cell size in cm or inch at a low resolution.
            if(barcodeAdapter.barWidth < 1 || barcodeAdapter.barHeight < 1) {
                throw new BarcodeException(BarcodeException.ERR_MSG_INVALID_PARAMETERS);
            }

            barcodeAdapter.calculateBarcodeDimension(isAutoResizing, barAlignment);
            return 0;
        }

        /**
        * Determine if display the trial message.
        * 
        * @return
        *      Returns <tt>true</tt> if display trial message, <tt>false</tt> otherwise
        */
        private bool isTrialMessageDisplay() {
            // A frequency of 1 or less shows the message on every render. Otherwise a roll from 0
            // to 999 succeeds when it divides evenly. For example, a frequency of 3 succeeds for
            // 334 of the 1000 values.
            if(trialFrequency <= 1) {
                return true;
            }

            System.Random r= new System.Random();
            int diceRoll = r.Next(1000);

            return (diceRoll % trialFrequency == 0);
        }

        /**
        * Create the barcode image with margins and add the trial message
        * 
        * @return <tt>0</tt> if no error<br>
        *    error code otherwise
        */
        private int padSpaceAndAddTrialMessage() {
            try {
                //Get width and height of barcode + border
                int width = barcodeAdapter.width + barcodeAdapter.leftMargin + barcodeAdapter.rightMargin;
                int height = barcodeAdapter.height + barcodeAdapter.topMargin + barcodeAdapter.bottomMargin;
                int trialMsgHeight = 0;
                // Space for the trial text is reserved only in position mode 1, and only when the
                // frequency roll succeeds. Other modes rely on the adapter overlay configured
                // below.
                bool addTrialMessage = showTrialMessage && isTrialMessageDisplay() && trialMessagePosition == 1;

                // insert height of trial message
                if (addTrialMessage) {
                    System.Drawing.Image message = new System.Drawing.Bitmap(100, 100, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    System.Drawing.Graphics measureGraphics = System.Drawing.Graphics.FromImage(message);

                    //Get the font
                    System.Drawing.Font f = UnitConverter.getScaledFont(trialFont, resolution, unitOfMeasure);

                    // Only the height matters here, so a fixed sample string is measured rather
                    // than the actual trial message.
                    System.Drawing.SizeF sf = measureGraphics.MeasureString("Trial Message", f);
                    trialMsgHeight = ((int) (sf.Height + 0.5));

                    // For rotation codes 1 and 3 the strip is added to the width. RotateFlip later
                    // turns that width into the final height, so the strip still ends up along the
                    // bottom. For example, 200x100 with a 20 px strip and code 0 gives a 200x120
                    // image.
                    if (rotateImageByAngle == 0 || rotateImageByAngle == 2) {
                        height += trialMsgHeight;
                    }else {
                        width += trialMsgHeight;
                    }

                    //Dispose unused resource
                    measureGraphics.Dispose();
                }
                    
                //Creates a blank image with correct height and width
                generatedBarcodeImage = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                barcodeAdapter.SetOverlayEnabled(showTrialMessage);
                barcodeAdapter.SetOverlayText(trialMessage);
                barcodeAdapter.SetOverlayFont(UnitConverter.getScaledFont(trialFont, resolution, unitOfMeasure));
                barcodeAdapter.SetOverlayColor(trialFontColor);
                barcodeAdapter.SetOverlayFrequency(trialFrequency);
                barcodeAdapter.SetOverlayMode(trialMessagePosition);
                barcodeAdapter.SetOverlayAutoScale(isTrialFontSetBySize);

                //--------------------------------------
                // Prepare to render barcode to graphics;

                System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(generatedBarcodeImage);
                graphics.Dispose();
                graphics = System.Drawing.Graphics.FromImage(generatedBarcodeImage);
                    
                // The strip height is passed in so the adapter can lay out the symbol without
                // painting over the reserved area.
                barcodeAdapter.paint(graphics, rotateImageByAngle, trialMsgHeight);	
                    
                // add for image rotation
                if(rotateImageByAngle != ANGLE_0) {
                    if(rotateImageByAngle == ANGLE_90) {
                        // RotateFlip turns the image clockwise, so ANGLE_90 produces a quarter
                        // turn counter-clockwise and ANGLE_270 a quarter turn clockwise.
                        generatedBarcodeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                    }else if(rotateImageByAngle == ANGLE_180) {
                        generatedBarcodeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                    }else if(rotateImageByAngle == ANGLE_270) {
                        generatedBarcodeImage.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    }
                }

                //Add trial message
                if(addTrialMessage) {
                    System.Drawing.Bitmap bmap = (System.Drawing.Bitmap) generatedBarcodeImage.Clone();
                    generatedBarcodeImage = bmap;

                    System.Drawing.Image message = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    System.Drawing.Graphics measureGraphics = System.Drawing.Graphics.FromImage(message);

                    //Get the font
                    System.Drawing.Font f = UnitConverter.getScaledFont(trialFont, resolution, unitOfMeasure);

                    System.Drawing.SizeF sf = measureGraphics.MeasureString(trialMessage, f);
                    int trialMsgWidth = ((int) (sf.Width + 0.5));

                    //Dispose unused resource
                    measureGraphics.Dispose();

                    int trialMsgLeft = 0;
                    int trialMsgTop = 0;

                    // For codes 1 and 3 the bitmap is already rotated, so height is now the final
                    // width and width the final height. The text is centred horizontally in the
                    // bottom strip. For example, a width of 200 and a text width of 60 give left =
                    // 100 - 30 = 70.
                    if (rotateImageByAngle == 0 || rotateImageByAngle == 2) {
                        trialMsgLeft = (width/2) - (trialMsgWidth/2);
                        trialMsgTop = height-trialMsgHeight;
                    }else {
                        trialMsgLeft = (height/2) - (trialMsgWidth/2);
                        trialMsgTop = width-trialMsgHeight;
                    }
                    graphics = System.Drawing.Graphics.FromImage(generatedBarcodeImage);
                    graphics.DrawString(trialMessage, f, new System.Drawing.SolidBrush(trialFontColor), trialMsgLeft, trialMsgTop);
                }
                graphics.Dispose();

                // Stamps the DPI so that saved files carry the same resolution used for unit
                // conversion.
                generatedBarcodeImage.SetResolution(resolution, resolution);
            } catch(System.Exception) {
                // Any drawing failure is reported as an error code here rather than thrown.
                // generateBarcode converts it to ERR_MSG_INVALID_DATA_MESSAGE.
                return ERR_PRINT_IMAGE_FAILED;
            }
            
            return 0;
        }
        private int printImage(String imageFile) {	
            System.IO.FileStream imageFileStream = null;
            try {
                // FileMode.Create truncates an existing file. The file is therefore created or
                // emptied before anything is known about the image, including when the image is
                // null.
                imageFileStream = System.IO.File.Open(imageFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);

                //Set the resolution for the Bitmap
                if (generatedBarcodeImage != null)
                {
                    System.Drawing.Bitmap newImage = new System.Drawing.Bitmap(generatedBarcodeImage.Width, generatedBarcodeImage.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    newImage.SetResolution(resolution, resolution);
                    System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(newImage);
                    graphics.DrawImage(generatedBarcodeImage, new System.Drawing.Point(0, 0));
                    graphics.Dispose();
                    generatedBarcodeImage.Dispose();
                    generatedBarcodeImage = newImage;

                    // Saved with imageFormat, which defaults to PNG.
                    generatedBarcodeImage.Save(imageFileStream, imageFormat);
                }
                    
                if(imageFileStream != null) {
                    imageFileStream.Close();
                }

            }catch(System.Exception ) {
                if(imageFileStream != null) {
                    imageFileStream.Close();
                }
                return ERR_UNDEFINED;
            }
            return 0;
        }

            

        /// <summary>
        /// Builds an image holding only the exception message, always on a white background. The
        /// image size is the border, plus a fixed padding rectangle, plus the measured text. For
        /// example, the default position with text measuring 60x18 gives (50 + 50 + 60) x (20 + 20
        /// + 18) = 160x58, with the text drawn at (50, 20).
        /// </summary>
        private void drawExceptionMessage() {
            if(generatedBarcodeImage != null){
                generatedBarcodeImage = null;
            }

            int imageWidth = 0;
            int imageHeight = 0;

            int borderTop = 0;
            int borderLeft = 0;

            int rectHeight = 0;
            int rectWidth = 0;

            System.Drawing.Color fillColor = System.Drawing.Color.White;

            // Position 0 puts the text at the origin with 100x40 of padding, and position 2 puts
            // it 20 px down with 100x20. Any other value, including the default 1, uses a 50,20
            // offset with 50x20.
            if(exceptionPosition == 0) {
                borderTop = 0;
                borderLeft = 0;

                rectHeight = 40;
                rectWidth = 100;
            }else if(exceptionPosition == 2) {
                borderTop = 20;
                borderLeft = 0;

                rectHeight = 20;
                rectWidth = 100;
            }else {
                borderTop = 20;
                borderLeft = 50;

                rectHeight = 20;
                rectWidth = 50;
            }

            imageWidth = borderLeft + rectWidth;
            imageHeight = borderTop + rectHeight;

            int messageWidth = 0;
            int messageHeight = 0;

            // With an empty message the image is just the white padding area.
            if(exceptionMessage.Length > 0) {
                System.Drawing.Image measureImage = new System.Drawing.Bitmap(100, 100, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                System.Drawing.Graphics measureGraphics = System.Drawing.Graphics.FromImage(measureImage);

                System.Drawing.SizeF sf = measureGraphics.MeasureString(exceptionMessage, UnitConverter.getScaledFont(exceptionFont, resolution, unitOfMeasure));
                messageWidth = ((int) (sf.Width + 0.5));
                messageHeight = ((int) (sf.Height + 0.5));

                imageWidth += messageWidth;
                imageHeight += messageHeight;

                //Dispose unused resource
                measureGraphics.Dispose();
            }

            generatedBarcodeImage = new System.Drawing.Bitmap(imageWidth, imageHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(generatedBarcodeImage);
            System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(fillColor);
            graphics.FillRectangle(brush, 0, 0, imageWidth, imageHeight);
            brush.Dispose();
            graphics.Dispose();

            if(exceptionMessage.Length > 0) {
                graphics = System.Drawing.Graphics.FromImage(generatedBarcodeImage);
                brush = new System.Drawing.SolidBrush(exceptionColor);
                graphics.DrawString(exceptionMessage, UnitConverter.getScaledFont(exceptionFont, resolution, unitOfMeasure), brush, borderLeft, borderTop);
                brush.Dispose();
                graphics.Dispose();
            }

            // From here on the size getters report these values in preference to the adapter's
            // size, because they only check for a value greater than zero.
            generatedBarcodeWidth = imageWidth;
            generatedBarcodeHeight = imageHeight;
        }
        public void isTrial(bool flag)
                {
                    showTrialMessage = flag;
                }
        public void displayFrequency(int freq) {
            // Values below 2 are clamped to 1, which means "show on every render".
            trialFrequency = (freq > 1) ? freq : 1;
        }
        public void messageContent(String message) {
                    trialMessage = message;
                }
        /// <summary>
        /// A non-positive size falls back to 12 pt and marks the font for automatic scaling by the
        /// overlay. An explicit size turns automatic scaling off.
        /// </summary>
        public void messageFontStyle(String fontName, float fontSize, System.Drawing.FontStyle style) {
            if(fontSize > 0) {
                trialFont = new System.Drawing.Font(fontName, fontSize, style);
                isTrialFontSetBySize = false;
            }else {
                trialFont = new System.Drawing.Font(fontName, 12, style);
                isTrialFontSetBySize = true;
            }
        }
        public void messageColor(System.Drawing.Color color) {
                trialFontColor = color;
            }
        public void messagePosition(int pos) {
                    trialMessagePosition = pos;
                }
        /**
        * Get the image format
        * 
        * @return The image format
        */
        public System.Drawing.Imaging.ImageFormat getImageFormat() {
            return imageFormat;
        }
        /**
        * Set the image format
        * 
        * @param imageFormat The image format
        */
        public void setImageFormat(System.Drawing.Imaging.ImageFormat imageFormat) {
            this.imageFormat = imageFormat;
        }
                
        /**
        * Get the message to be encoded
        * 
        * @return String The message
        */
        public String getData() {
            return rawStringMessage;
        }
        /**
        * Set the message to be encoded
        * 
        * @param data The message to be encoded
        */
        public void setData(String data) {
            this.rawStringMessage = data;
        }

        /**
        * Get the message on EAN add-on part or the aditional part for Composite Symbol
        * 
        * @return The aditional message
        */
        public String getSData() {
            return rawStringSMessage;
        }

        /**
        * Set the message on EAN add-on part or the aditional part for Composite Symbol
        * 
        * @param sData The additional message
        */
        public void setSData(String sData) {
            this.rawStringSMessage = sData;
        }
                
        /**
        * Get the type of barcode
        * 
        * @return The type of barcode
        */
        public int getType() {
            return barcodeType;
        }

        /**
        * Set the type of barcode
        * 
        * @param type Type of barcode
        */
        public void setType(int type) {
            this.barcodeType = type;
        }

        /**
        * Get the flag if add calculated check digit before the ending pattern
        * 
        * @return <tt>true</tt> to add check sum<br>
        * <tt>false</tt> otherwise
        */
        public bool isAddCheckSum() {
            return addCheckSum;
        }

        /**
        * Set the flag of adding calculated check digit before the ending pattern
        * 
        * @param addCheckSum the flag to add check sum<br>
        *    <tt>true</tt> to add check digit<br>
        * <tt>false</tt> not to add check digit
        */
        public void setAddCheckSum(bool addCheckSum) {
            this.addCheckSum = addCheckSum;
        }

        /**
        * Get the flag to show check digit in text line
        * 
        * @return <tt>true</tt> if show check digit<br>
        * <tt>false</tt> if hide check digit
        */
        public bool isShowCheckSumChar() {
            return showCheckSumChar;
        }

        /**
        * Set the flag to show check digit in text line 
        * 
        * @param showCheckSumChar the flag to show check digit<br>
        *    <tt>true</tt> to show check digit<br>
        * <tt>false</tt> not to show check digit
        */
        public void setShowCheckSumChar(bool showCheckSumChar) {
            this.showCheckSumChar = showCheckSumChar;
        }

        /**
        * Get the ratio of the short bar to tall bar
        * 
        * @return The ratio of the short bar to tall bar
        */
        public float getShortTallRatio() {
            return shortTallRatio;
        }
        /**
        * Set the ratio of the short bar to tall bar
        * 
        * @param shortTallRatio The ratio of the short bar to tall bar
        */
        public void setShortTallRatio(float shortTallRatio) {
            this.shortTallRatio = shortTallRatio;
        }


        /**
        * Get the start character
        * 
        * @return the start character
        */
        public char getStartChar() {
            return startChar;
        }

        /**
        * Set the start character
        * 
        * @param startChar the start character
        */
        public void setStartChar(char startChar) {
            this.startChar = startChar;
        }

        /**
        * Get the stop character
        * 
        * @return the stop character
        */
        public char getStopChar() {
            return stopChar;
        }

        /**
        * Set the stop character
        * 
        * @param stopChar the stop character
        */
        public void setStopChar(char stopChar) {
            this.stopChar = stopChar;
        }

        /**
        * Get the ratio of narrow bar to wide interval
        * 
        * @return The ratio
        */
        public float getIntervalWidthRatio() {
            return intervalWidthRatio;
        }
        /**
        * Set the ratio of narrow bar to wide interval
        * 
        * @param ratio The ratio
        */
        public void setIntervalWidthRatio(float ratio) {
            this.intervalWidthRatio = ratio;
        }

        /**
        * Get the flag to show start/stop characters in text line
        * 
        * @return <tt>true</tt> if show start/stop characters<br>
        * <tt>false</tt> if hide start/stop characters
        */
        public bool isShowStartStopInText() {
            return showStartStopInText;
        }

        /**
        * Set the flag to show a character standing for start/stop of barcode
        * in text.
        * 
        * @param showStartStopInText
        *    <tt>true</tt> to show charaters standing for start/stop<br>
        *    <tt>false</tt> not to show charaters standing for start/stop
        */
        public void setShowStartStopInText(bool showStartStopInText) {
            this.showStartStopInText = showStartStopInText;
        }
                


        /**
        * Get the ratio of wider bar to narrow bar
        * 
        * @return The ratio
        */
        public float getWideNarrowRatio() {
            return wideNarrowRatio;
        }


        /**
        * Set the ratio of wider bar to narrow bar
        * 
        * @param ratio The ratio of wider bar to narrow bar
        */
        public void setWideNarrowRatio(float ratio) {
            wideNarrowRatio = ratio;
        }

        /**
        * Get the width of bearer bar in the horizontal direction
        * 
        * @return The width
        */
        public float getBearerBarHori() {
            return bearerBarWidth;
        }
        /**
        * Set the width of bearer bar in the horizontal direction
        * 
        * @param bearerBarHori The width of bearer bar in the horizontal direction
        */
        public void setBearerBarHori(float bearerBarHori) {
            this.bearerBarWidth = bearerBarHori;
        }

        /**
        * Get the width of bearer bar in the vertical direction
        * 
        * @return The width
        */
        public float getBearerBarVert() {
            return bearerBarHeight;
        }
        /**
        * Set the width of bearer bar in the vertical direction
        * 
        * @param bearerBarVert The width of bearer bar in the vertical direction
        */
        public void setBearerBarVert(float bearerBarVert) {
            this.bearerBarHeight = bearerBarVert;
        }
                
        /**
        * Get the number system of UPCE
        * 
        * @return The number system
        */
        public int getUpceNumberSystem() {
            return upceNumberSystem;
        }

        /**
        * Set the number system of UPCE
        * 
        * @param upceNumberSystem
        */
        public void setUpceNumberSystem(int upceNumberSystem) {
            this.upceNumberSystem = upceNumberSystem;
        }
                
        /**
        * Get the height of supplementary characters
        * 
        * @return The height
        */
        public float getSupHeight() {
            return supHeight;
        }

        /**
        * Set the height of UPC/EAN 2 or 5 add-on characters.
        * A float point number between 0 and 1.<br>
        * 0.5 stands for 50% of the original height<br>
        * 1 stands for 100% of the original height
        * 
        * @param supHeight The height 
        */
        public void setSupHeight(float supHeight) {
            this.supHeight = supHeight;
        }

        /**
        * Get the space between the main bar and add-on
        * 
        * @return The space between the main bar and add-on
        */
        public float getSupSpace() {
            return supSpace;
        }

        /**
        * Set the space between the main bar and add-on.
        * 
        * @param supSpace The space between the main bar and add-on
        */
        public void setSupSpace(float supSpace) {
            this.supSpace = supSpace;
        }
                
        /**
        * Get the flag of the composite symbol
        * 
        * @return <tt>true</tt> if composite symbol is <tt>true</tt><br>
        *  <tt>false</tt> otherwise
        */
        public bool getCompositeSymbol() {
            return compositeSymbol;
        }

        /**
        * Set the flag if RSS14 is a composite symbol
        * 
        * @param compositeSymbol <tt>true</tt> for composite symbol<br>
        * <tt>false</tt> otherwise
        */
        public void setCompositeSymbol(bool compositeSymbol) {
            this.compositeSymbol = compositeSymbol;
        }

        /**
        * Get the segment width
        * 
        * @return The width
        */
        public int getSegmentWidth() {
            return segmentWidth;
        }

        /**
        * Set the width of segements in stacked barcode
        * 
        * @param segmentWidth the width of segements
        */
        public void setSegmentWidth(int segmentWidth) {
            this.segmentWidth = segmentWidth;
        }
                
        /**
        * Get the ratio of x to y in composite barcode
        * 
        * @return The height factor
        */
        public float getCCY() {
            return ccY;
        }

        /**
        * Set the ratio of x to y in composite barcode
        * 
        * @param ccY The height factor
        */
        public void setCCY(float ccY) {
            this.ccY = ccY;
        }


        /**
        * Get the data to be encoded in composite barcode
        * 
        * @return The message
        */
        public String getCCData() {
            return ccData;
        }

        /**
        * Set the data of the composite component
        * 
        * @param ccData The data of composite component
        */
        public void setCCData(String ccData) {
            this.ccData = ccData;
        }
                
        /**
        * Get the type of the linear barcode in composite barcode
        * @return The type of the linear barcode
        */
        public int getLinearType() {
            return linearType;
        }

        /**
        * Set the type of the linear barcode in composite barcode
        * 
        * @param linearType Type of the linear barcode
        */
        public void setLinearType(int linearType) {
            this.linearType = linearType;
        }

        /**
        * Set the ratio of x to y on the composite barcode
        * 
        * @param ratio the ratio of x to y on the composite barcode
        */
        public void setCCXtoYRatio(float ratio) {
            this.ccXtoYRatio = ratio;
        }

        /**
        * Set the version of composite component B
        * 
        * @param version The version
        */
        public void setCCBVersion(int version) {
            this.ccVersion = version;
        }

        /**
        * Set the row count of composite component C
        * 
        * @param row The row count
        */
        public void setCCCRowCount(int row) {
            this.ccRowCount = row;
        }

        /**
        * Set the column count of composite component C
        * 
        * @param col The column count
        */
        public void setCCCColumnCount(int col) {
            this.ccColumnCount = col;
        }

        /**
        * Set the ECL of the composite component C
        * 
        * @param ecl The ECL
        */
        public void setCCCECL(int ecl) {
            this.ccEcl = ecl;
        }
        
        /**
        * Get the flag if process rare control character 
        * 
        * @return The flag: true for processing, false otherwise
        */
        public bool isProcessTilde() {
            return processTilde;
        }

        /**
        * Set the flag to process rare control character sequence in input data.
        * 
        */
        public void setProcessTilde(bool processTilde) {
            // Passed to the message handler's feature support at the start of every render.
            this.processTilde = processTilde;
        }
        
        /**
        * Get the data mode
        * 
        * @return The mode
        */
        public int getDataMode() {
            return dataMode;
        }
                
        /**
        * Set the data mode
        * 
        * @param dataMode The mode
        */
        public void setDataMode(int dataMode) {
            this.dataMode = dataMode;
        }

        /**
        * Get the security level ECL
        * @return The security level of barcode
        */
        public int getEcl() {
            return ecl;
        }
        /**
        * Set the security level
        * @param ecl the security level of barcode
        */
        public void setEcl(int ecl) {
            this.ecl = ecl;
        }
        
        /**
        * Get the row count
        * 
        * @return The row count of barcode
        */
        public int getRowCount() {
            return rowCount;
        }

        /**
        * Set the row count
        * @param rowCount The row count of barcode
        */
        public void setRowCount(int rowCount) {
            this.rowCount = rowCount;
        }

        /**
        * Get the column count
        * @return The column count of barcode
        */
        public int getColumnCount() {
            return columnCount;
        }
        /**
        * Set the column count
        * @param columnCount The column count of barcode
        */
        public void setColumnCount(int columnCount) {
            this.columnCount = columnCount;
        }

        /**
        * Get the flag to indicate if the PDF417 is trucuateded
        * 
        * @return The flag
        */
        public bool isTruncated() {
            return truncated;
        }

        /**
        * Set the flag to indicate if the PDF417 is trucuateded
        * 
        * @param truncated The flag
        */
        public void setTruncated(bool truncated) {
            this.truncated = truncated;
        }

        /**
        * Get if PDF417 is the macro
        * 
        * @return The flag
        */
        public bool IsMacro() {
            return isMacro;
        }

        /**
        * Set the flag to indicate if the PDF417 is a macro
        * 
        * @param macro The flag
        */
        public void setMacro(bool macro) {
            // Read only by the PDF417 and MicroPDF417 branches of preprocessSpecificParameters.
            this.isMacro = macro;
        }

        /**
        * Get the segment index of PDF417 macro
        * 
        * @return The index
        */
        public int getMacroSegmentIndex() {
            return macroSegmentIndex;
        }
        /**
        * Set the macro segment index of PDF417 barcode
        * 
        * @param macroSegmentIndex The index
        */
        public void setMacroSegmentIndex(int macroSegmentIndex) {
            this.macroSegmentIndex = macroSegmentIndex;
        }
        
        /**
        * Get the count of the segment of macro
        * 
        * @return The count
        */
        public int getMacroSegmentCount() {
            return macroSegmentCount;
        }
        /**
        * Set the count of the segment of macro
        * 
        * @param macroSegmentCount The count
        */
        public void setMacroSegmentCount(int macroSegmentCount) {
            this.macroSegmentCount = macroSegmentCount;
        }

        /**
        * Get the unique file ID of the macro
        * 
        * @return The ID
        */
        public int getMacroFileIndex() {
            return macroFileIndex;
        }

        /**
        * Set the unique file ID of the macro
        * 
        * @param macroFileIndex The ID
        */
        public void setMacroFileIndex(int macroFileIndex) {
            this.macroFileIndex = macroFileIndex;
        }

        /**
        * Get the format mode
        * 
        * @return The mode
        */
        public int getFormatMode() {
            return formatMode;
        }

        /**
        * Set the format mode
        * 
        * @param formatMode The mode
        */
        public void setFormatMode(int formatMode) {
            this.formatMode = formatMode;
        }
                
        /**
        * Get the flag if the barcode is a structured append
        * 
        * @return The flag
        */
        public bool IsStructuredAppend() {
            return isStructureAppend;
        }

        /// <summary>
        /// Read only by the DataMatrix and QR branches of preprocessSpecificParameters.
        /// </summary>
        public void setStructuredAppend(bool structuredAppend) {
            this.isStructureAppend = structuredAppend;
        }
                
                
        /**
        * Get the count of the structured barcodes for structured append
        * 
        * @return The count
        */
        public int getSymbolCount() {
            return symbolCount;
        }

        /**
        * Set the count of the structured barcodes for structured append
        * 
        * @param symbolCount The count
        */
        public void setSymbolCount(int symbolCount) {
            this.symbolCount = symbolCount;
        }

        /**
        * Get the index of the structured barcode for structured append
        * 
        * @return The index
        */
        public int getSymbolIndex() {
            return symbolIndex;
        }

        /**
        * Set the index of the structured barcode for structured append
        * 
        * @param symbolIndex The index
        */
        public void setSymbolIndex(int symbolIndex) {
            this.symbolIndex = symbolIndex;
        }

        


                
        /**
        * Get the file ID for structured append
        * 
        * @return The file ID
        */
        public int getFileID() {
            return fileID;
        }

        /**
        * Set the file ID for structured append
        * 
        * @param fileID The file ID
        */
        public void setFileID(int fileID) {
            this.fileID = fileID;
        }
                
        /**
        * Get the odd or even parity used by QR barcode structured append
        * 
        * @return 0 for odd and 1 for even
        */
        public int getParity() {
            return parity;
        }

        /**
        * Set the odd or even parity used by QR barcode structured append
        * 
        * @param parity The parity
        */
        public void setParity(int parity) {
            this.parity = parity;
        }

        /**
        * Get the version
        * 
        * @return The version
        */
        public int getVersion() {
            return version;
        }

        /**
        * Set the version
        * 
        * @param version The version
        */
        public void setVersion(int version) {
            this.version = version;
        }
                
        /**
        * Set the ECI assign number for QR code
        * 
        * @param eci The assign number
        */
        public void setEci(int eci) {
            this.eci = eci;
        }

        /**
        * Get the ECI assign number for QR code
        * 
        * @return The eci The assign number
        */
        public int getEci() {
            return eci;
        }


        /**
        * To get the FNC1 mode
        * 
        * @return The mode<br>
        *         0 - disable<br>
        *         1 - GS1-128<br>
        *         2 - Industry mode
        */
        public int getFnc1Mode() {
            return fnc1Mode;
        }

        /**
        * To set the FNC1 mode
        * 
        * @param fnc1Mode
        *      The mode:
        *        0 - disable<br>
        *        1 - GS1-128<br>
        *        2 - Industry mode<br>
        */
        public void setFnc1Mode(int func1Mode) {
            // For EAN128, and for composites whose linearType is EAN128, rendering uses first
            // position regardless of this value. The stored value is not changed.
            this.fnc1Mode = func1Mode;
        }

        /**
        * Get the application indicator value for industry FNC1 mode
        * 
        * @return The value
        */
        public int getApplicationIndicator() {
            return applicationIndicator;
        }

        /**
        * Set the application indicator value for industry FNC1 mode
        * 
        * @param applicationIndicator The value
        */
        public void setApplicationIndicator(int applicationIndicator) {
            this.applicationIndicator = applicationIndicator;
        }
                
        /**
        * Get the mask pattern of QR barcode
        * 
        * @return The pattern
        */
        public int getMaskPattern() {
            return maskPattern;
        }

        /**
        * Set the mask pattern of QR barcode
        * 
        * @param maskPattern The pattern
        */
        public void setMaskPattern(int maskPattern) {
            this.maskPattern = maskPattern;
        }
                
        /**
        * Set the bar width reduction mode
        * 
        * @param bwrMode The mode: 1 - the factor is a ratio of the bar width, 0 - it is a size in UOM
        */
        public void setBWRMode(int bwrMode) {
            this.bwrMode = bwrMode;
        }

        /**
        * Set the bar width reduction factor
        * 
        * @param bwrFactor The factor
        */
        public void setBWRFactor(float bwrFactor) {
            this.bwrFactor = bwrFactor;
        }
                
        /**
        * Get the unit of measure
        * 
        * @return The unit
        */
        public int getUOM() {
            return unitOfMeasure;
        }

        /**
        * Set the unit of measure: 0 - pixel, 1 - cm, 2 - inch
        * 
        * @param uom The unit
        */
        public void setUOM(int uom) {
            // convertToPixel treats any value other than cm or inch as pixels, but the generated
            // size getters return 0 for unknown values.
            this.unitOfMeasure = uom;
        }

        /**
        * Get the barcode width
        * 
        * @return The width
        */
        public float getBarcodeWidth() {
            return barcodeWidth;
        }

        /**
        * Set the barcode image width
        * 
        * @param barcodeWidth The width
        */
        public void setBarcodeWidth(float barcodeWidth) {
            this.barcodeWidth = barcodeWidth;
        }

        /**
        * Get the barcode image height
        * 
        * @return The height
        */
        public float getBarcodeHeight() {
            return barcodeHeight;
        }

        /**
        * Set the barcode image height
        * 
        * @param barcodeHeight The height
        */
        public void setBarcodeHeight(float barcodeHeight) {
            this.barcodeHeight = barcodeHeight;
        }

        /**
        * Get the BarWidthDensity value
        * 
        * @return The value
        */
        public float getBarWidth() {
            return minimumCellWidth;
        }

        /**
        * Set the BarWidthDensity value according to unit of measure
        * 
        * @param barWidth The width of barcode bar
        */
        public void setBarWidth(float barWidth) {
            this.minimumCellWidth = barWidth;
        }

        /**
        * Get the BarHeightDensity value
        * 
        * @return The value
        */
        public float getBarHeight() {
            return minimumCellHeight;
        }
        /**
        * Set the BarHeightDensity value according to unit of measure
        * 
        * @param barHeight The height of barcode bar
        */
        public void setBarHeight(float barHeight) {
            this.minimumCellHeight = barHeight;
        }

        /**
        * Get the Cell per inch value
        * 
        * @return The value
        */
        public float getCpi() {
            return cpi;
        }
        /**
        * Set the Cell per inch value according to unit of measure
        * 
        * @param cpi The value
        */
        public void setCpi(float cpi) {
            this.cpi = cpi;
        }
                
        /**
        * Get the left margin size
        * 
        * @return The left margin
        */
        public float getLeftMargin() {
            return leftMargin;
        }

        /**
        * Set the left margin according to UOM
        * 
        * @param leftMargin The left margin
        */
        public void setLeftMargin(float leftMargin) {
            this.leftMargin = leftMargin;
        }

        /**
        * Get the right margin size
        * 
        * @return The right margin
        */
        public float getRightMargin() {
            return rightMargin;
        }
        /**
        * Set the right margin according to UOM
        * 
        * @param rightMargin The right margin
        */
        public void setRightMargin(float rightMargin) {
            this.rightMargin = rightMargin;
        }

        /**
        * Get the top margin size
        * 
        * @return The size of margin
        */
        public float getTopMargin() {
            return topMargin;
        }
        /**
        * Set the top margin according to the UOM
        * 
        * @param topMargin The size of margin
        */
        public void setTopMargin(float topMargin) {
            this.topMargin = topMargin;
        }

        /**
        * Get the bottom margin size
        * 
        * @return The size of margin
        */
        public float getBottomMargin() {
            return bottomMargin;
        }

        /**
        * Set the bottom margin according to the UOM
        * 
        * @param bottomMargin The size of margin
        */
        public void setBottomMargin(float bottomMargin) {
            this.bottomMargin = bottomMargin;
        }

        /**
        * Get the offset of barcode text to barcode
        * 
        * @return The size of offset
        */
        public float getTextMargin() {
            return textMargin;
        }

        /**
        * Set the offset of barcode text to barcode according to the UOM
        * 
        * @param textMargin The text margin
        */
        public void setTextMargin(float textMargin) {
            // Values at or below -1000 leave the default 5 px text margin in place.
            this.textMargin = textMargin;
        }

        /**
        * Get the flag to resize cell automatically
        * 
        * @return <tt>true</tt> if resize cell automatically<br>
        * <tt>false</tt> otherwise
        */
        public bool getAutoResizing() {
            return isAutoResizing;
        }

        /**
        * Set the flag to resize cell automatically
        * 
        * @param isAutoResizing <tt>true</tt> to resize cell automatically<br>
        *    <tt>false</tt> not to resize cell automatically
        */
        public void setAutoResizing(bool isAutoResizing) {
            this.isAutoResizing = isAutoResizing;
        }

        /**
        * Get the bar alignment mode
        * 
        * @return The mode<br>
        */
        public int getBarAlignment() {
            return barAlignment;
        }

        /**
        * Set the format for rendering barcode.
        * 
        * @param barAlignment The mode<br>
        */
        public void setBarAlignment(int barAlignment) {
            this.barAlignment = barAlignment;
        }
                
        /**
        * Get the color of the bar
        * 
        * @return The color
        */
        public System.Drawing.Color getForeColor() {
            return foreColor;
        }
        /**
        * Set color of bar
        * 
        * @param foreColor The color of bar
        */
        public void setForeColor(System.Drawing.Color foreColor) {
            this.foreColor = foreColor;
        }

        /**
        * Get the color of the space between bars
        * 
        * @return The color
        */
        public System.Drawing.Color getBackgroundColor() {
            return backgroundColor;
        }

        /**
        * Set the color of space between bars
        * 
        * @param backgroundColor The color of background
        */
        public void setBackgroundColor(System.Drawing.Color backgroundColor) {
            this.backgroundColor = backgroundColor;
        }

        /**
        * Get the color of the HRI text
        * 
        * @return The color
        */
        public System.Drawing.Color getTextColor() {
            return textColor;
        }

        /**
        * Set color of text
        * 
        * @param textColor The color of HRI Text
        */
        public void setTextColor(System.Drawing.Color textColor) {
            this.textColor = textColor;
        }

        /**
        * Get the HRI top font
        * 
        * @return The font
        */
        public System.Drawing.Font getTopTextFont() {
            return topTextFont;
        }

        /**
        * Set the HRI top text font
        * @param font The HRI top text font
        */
        public void setTopTextFont(System.Drawing.Font font) {
            this.topTextFont = font;
        }

        /**
        * Get the top text color
        * 
        * @return The color
        */
        public System.Drawing.Color getTopTextColor() {
            return topTextColor;
        }

        /**
        * Set color of top text
        * 
        * @param color The HRI text color
        */
        public void setTopTextColor(System.Drawing.Color color) {
            this.topTextColor = color;
        }

        /**
        * Get the flag to hide or display the top text when HRI is enabled
        * @return <tt>true</tt> if display top text<br>
        *  <tt>false</tt> otherwise
        */
        public bool getShowTopText() {
            return showTopText;
        }

        /**
        * Set the flag to hide or display the top text when HRI is enabled
        * 
        * @param flag <tt>true</tt> to display top-text<br>
        *    <tt>false</tt> to hide it
        */
        public void setShowTopText(bool flag) {
            this.showTopText = flag;
        }

        /**
        * Get the exception mode
        * 
        * @return The mode
        */
        public int getExceptionMode() {
            return exceptionMode;
        }

        /**
        * Set exception mode
        * 
        * @param mode The mode<br>
        *  1 - Reraise error exception<br>
        *  2 - Embed error message on barcode
        */
        public void setExceptionMode(int mode) {
            // Any value other than 1 or 2 makes renderBarcode return false or null on error,
            // without an exception or a message image.
            this.exceptionMode = mode;
        }

        /**
        * Get the message to be show on the barcode if an exception occurs
        * 
        * @return The message
        */
        public String getExceptionMessage() {
            return exceptionMessage;
        }

        /**
        * Set the message to be show on the barcode if an exception occurs
        * 
        * @param msg The message
        */
        public void setExceptionMessage(String msg) {
            // A null message is ignored and the previous message is kept. An empty string is
            // accepted and produces a blank exception image.
            if(msg == null) {
                return;
            }
            this.exceptionMessage = msg;
        }

        /**
        * Get the font of the message
        * 
        * @return The font
        */
        public System.Drawing.Font getExceptionFont() {
            return exceptionFont;
        }

        /** 
        * Set the font of the message
        * 
        * @param font The font
        */
        public void setExceptionFont(System.Drawing.Font font) {
            this.exceptionFont = font;
        }

        /**
        * Get the color of the message
        * 
        * @return The color
        */
        public System.Drawing.Color getExceptionColor() {
            return exceptionColor;
        }

        /**
        * Set the color of the message
        * 
        * @param color The color
        */
        public void setExceptionColor(System.Drawing.Color color) {
            this.exceptionColor = color;
        }

        /**
        * Get the position of the message in the image
        * 
        * @return The position
        */
        public int getExceptionPosition() {
            return exceptionPosition;
        }

        /**
        * Set the position of the message
        * 
        * @param position The position
        */
        public void setExceptionPosition(int position) {
            this.exceptionPosition = position;
        }

        /**
        * Get the resolution value in DPI
        * 
        * @return The resolution
        */
        public int getResolution() {
            return resolution;
        }

        /**
        * Set resolution of the image according to unit of measure
        * @param resolution
        */
        public void setResolution(int resolution) {
            // Used for unit conversion, font scaling and the DPI stamped on saved images, so
            // changing it affects all three.
            this.resolution = resolution;
        }

        /**
        *
        * Get the flag to rotate image
        * @return The flag<br>
        *   0 - 0 degree<br>
        *   1 - 90 degree<br>
        *   2 - 180 degree<br>
        *   3 - 270 degree
        */
        public int getRotate() {
            return rotateImageByAngle;
        }

        /**
        * Set the flag if rotate image
        * 
        * @param rotate The flag<br>
        *  0 - 0 degree<br>
        *  1 - 90 degree<br>
        *  2 - 180 degree<br>
        *  3 - 270 degreess
        */
        public void setRotate(int rotate) {
            this.rotateImageByAngle = rotate;
        }

        /**
        * Get the flag to set bearer bar
        *  
        * @return The flag <br>
        */
        public int getBearerBar() {
            return bearerBar;
        }

        /**
        * Set the flag to set bearer bar.
        * @param bearerBar The flag: 0 - no bear bar; 1 - bear bar;
        */
        public void setBearerBar(int bearerBar) {
            this.bearerBar = bearerBar;
        }

        /**
        * Get the flag to show text of barcode
        * 
        * @return <tt>true</tt> when text is displayed<br>
        *  <tt>false</tt> otherwise
        */
        public bool isShowText() {
            return showText;
        }

        /**
        * Set Flag to hide or display the text below barcode
        * 
        * @param showText <tt>true</tt> to display<br>
        *   <tt>false</tt> to hide
        */
        public void setShowText(bool showText) {
            this.showText = showText;
        }

        /**
        * Get the text font
        * 
        * @return The font
        */
        public System.Drawing.Font getTextFont() {
            return textFont;
        }

        /**
        * Set Text Font
        * 
        * @param textFont Text Font
        */
        public void setTextFont(System.Drawing.Font textFont) {
            this.textFont = textFont;
        }

        /**
        * Get the width of barcode image, in the same unit of measure as the
        * getBarWidth() function
        * 
        * @return The width
        */
        public float getGeneratedBarcodeImageWidth() {
            int w = barcodeAdapter.width + barcodeAdapter.leftMargin + barcodeAdapter.rightMargin;
            // A size recorded by drawExceptionMessage takes precedence over the adapter's size.
            // Before any render the adapter values come from the constructor's call to init.
            if(generatedBarcodeWidth > 0)
            {
                w = generatedBarcodeWidth;
            }
            // A unit other than cm, inch or pixel returns 0 here, although convertToPixel treats
            // such a unit as pixels.
            switch(unitOfMeasure) {
                case UOM_CM :
                    return UnitConverter.getSizeCMfromPixel(resolution, w);
                case UOM_INCH :
                    return UnitConverter.getSizeInchfromPixel(resolution, w);
                case UOM_PIXEL :
                    return getGeneratedBarcodeImageWidthInPixel();
                default :
                    return 0;
            }
        }

        /// <summary>
        /// Any object that is not a DebugRecorder, including null, installs a NullDebugRecorder.
        /// barcodeAdapter.debugger is therefore not left null by this call.
        /// </summary>
        public void setDebugger(object debug) {
            if(debug is Barcodes.DebugRecorder) {
                barcodeAdapter.debugger = (Barcodes.DebugRecorder) debug;
            }else {
                barcodeAdapter.debugger = new Barcodes.NullDebugRecorder();
            }
        }


        /**
        * Get the height of barcode image, in the same unit of measure as the
        * getBarHeight() function
        * 
        * @return The height
        */
        public float getGeneratedBarcodeImageHeight() {
            int h = barcodeAdapter.height + barcodeAdapter.topMargin + barcodeAdapter.bottomMargin;
            if(generatedBarcodeHeight > 0)
            {
                h = generatedBarcodeHeight;
            }
            switch(unitOfMeasure) {
                case UOM_CM :
                    return UnitConverter.getSizeCMfromPixel(resolution, h);
                case UOM_INCH :
                    return UnitConverter.getSizeInchfromPixel(resolution, h);
                case UOM_PIXEL :
                    return getGeneratedBarcodeImageHeightInPixel();
                default :
                    return 0;

            }
        }

        /**
        * Get the width of barcode image in Pixel
        * 
        * @return The width
        */
        public int getGeneratedBarcodeImageWidthInPixel() {
            if(generatedBarcodeWidth > 0)
            {
                return generatedBarcodeWidth;
            }
            return barcodeAdapter.width + barcodeAdapter.leftMargin + barcodeAdapter.rightMargin;
        }

        /**
        * Get the height of barcode image in Pixel
        * 
        * @return The height
        */
        public int getGeneratedBarcodeImageHeightInPixel() {
            if(generatedBarcodeHeight > 0)
            {
                return generatedBarcodeHeight;
            }
            return barcodeAdapter.height + barcodeAdapter.topMargin + barcodeAdapter.bottomMargin;
        }
    }
}
