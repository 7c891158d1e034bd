/*
 * Turns a message into a laid-out and painted barcode made of nested boxes: the bars sit inside a
 * quiet zone, the quiet zone inside a bearer bar, human-readable text is placed relative to the
 * bars, and margins lie outside everything. The calls depend on each other in this order:
 * setBarcodeSpec, updateFeatureStatus, assignFeatureParameters, translateMessage (and
 * translateSMessage for a supplement), prepareHRI, updateBarcodeColor, calculateBarcodeDimension,
 * then paint. They share the encoder in barcodeSpec, the validated feature fields, and the pixel
 * sizes and margins that the sizing methods rewrite in place. An optional overlay string can be
 * drawn over the bars on some or all paints.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Barcodes
{
    /// <summary>
    /// Barcode surface.
    /// </summary>
    internal class BarcodeRenderer : ColoredBox
    {
        /// <summary>
        /// Holds the main bars (bars), an optional two-dimensional grid (bars2D) and optional
        /// supplement bars (sBars); placeComponents sets its x and y inside the quiet zone.
        /// </summary>
        private Barcode2.BarLayout symbol;
        private QuietZone quietZone;
        private BearerBar2 bearerBar;
        private TextLayer textLayer;

        /// <summary>
        /// Null until setBarcodeSpec; the two translate methods return ERR_NO_VALID_SPEC while it
        /// is null, but updateFeatureStatus, prepareHRI and updateBarcodeDimensionParameters call
        /// into it directly.
        /// </summary>
        private Barcodes4.BarcodeEncoder barcodeSpec;

        /// <summary>
        /// These four hold values returned by the encoder's validate methods, not the raw values a
        /// caller asked for.
        /// </summary>
        private bool hasChecksum;
        private int bearerBarType;
        private int quietZoneType;
        private bool hasHRI;

        public Font textFont;
        public Color textColor;
        public Font minorTextFont1;
        public Color minorTextColor1;

        /// <summary>
        /// All sizes are pixels. barWidth is the module width; barHeight is the module height used
        /// when the encoder reports no height-width ratio. The four margins lie outside the bearer
        /// bar and are only ever increased by the sizing methods.
        /// </summary>
        public int barWidth, barHeight;
        public int leftMargin, rightMargin, topMargin, bottomMargin;
        public int textMargin;
        public int shortBar, tallBar;
        /// <summary>
        /// bearerBarHori is the thickness of the left and right bearers and bearerBarVert of the
        /// top and bottom ones; supSpace is the gap passed to the symbol as the interval before the
        /// supplement.
        /// </summary>
        public int bearerBarHori, bearerBarVert, supSpace;

        public Color barColor, spaceColor;

        /// <summary>
        /// The default recorder discards everything, so the Record calls in translateMessage have
        /// no effect unless another recorder is assigned.
        /// </summary>
        public DebugRecorder debugger = new NullDebugRecorder();

        /// <summary>
        /// Defaults give a 1-pixel module, an 80-pixel bar height, 3-pixel bearers, black on white
        /// and no margins. The overlay starts disabled with frequency 1, meaning that once enabled
        /// it would draw on every paint.
        /// </summary>
        public BarcodeRenderer()
        {
            this.symbol = new Barcode2.BarLayout();
            this.quietZone = new QuietZone();
            this.bearerBar = new BearerBar2();
            this.textLayer = new TextLayer();
            this.barcodeSpec = null;
            this.bearerBarType = 0;
            this.quietZoneType = 0;
            this.hasChecksum = false;
            this.bearerBarType = 0;
            this.quietZoneType = 0;
            this.hasHRI = true;
            this.textFont = new Font("Arial", 9.0f, FontStyle.Regular);
            this.textColor = Color.Black;
            this.minorTextFont1 = new Font("Arial", 9.0f, FontStyle.Regular);
            this.minorTextColor1 = Color.Black;

            this.barWidth = 1;
            this.barHeight = 80;
            this.leftMargin = 0;
            this.rightMargin = 0;
            this.topMargin = 0;
            this.bottomMargin = 0;
            this.textMargin = 0;
            this.shortBar = 32;
            this.tallBar = 80;
            this.bearerBarHori = 3;
            this.bearerBarVert = 3;
            this.barColor = Color.Black;
            this.spaceColor = Color.White;

            overlayEnabled = false;
            overlayText = "";
            overlayFont = new Font("Arial", 12.0f, FontStyle.Regular);
            overlayColor = Color.Red;
            overlayFrequency = 1;
            overlayMode = 0;
        }

        /// <summary>
        /// Each requested feature passes through the encoder, which may replace a choice the
        /// symbology does not support. This must run before assignFeatureParameters, which reads
        /// these fields and not its own arguments.
        /// </summary>
        public void updateFeatureStatus(bool hasChecksum, int quietZoneType, int bearerBarType, bool hasHRI)
        {
            this.hasChecksum = this.barcodeSpec.validateChecksum(hasChecksum);
            this.quietZoneType = this.barcodeSpec.validateQuietZone(quietZoneType);
            this.bearerBarType = this.barcodeSpec.validateBearerBar(bearerBarType);
            this.hasHRI = this.barcodeSpec.validateHRI(hasHRI);
            
        }

        /// <summary>
        /// Ignores its arguments and uses the fields set by updateFeatureStatus. Each quiet-zone
        /// side is barWidth times DefaultQuietZoneRatio, so doubling barWidth before this call
        /// doubles every side; bearer thickness does not depend on barWidth.
        /// </summary>
        public void assignFeatureParameters(bool hasChecksum, int quietZoneType, int bearerBarType, bool hasHRI)
        {
            int quietZoneX = barWidth * BarcodeCore.BarcodeConstants.DefaultQuietZoneRatio;
            int quietZoneY = barWidth * BarcodeCore.BarcodeConstants.DefaultQuietZoneRatio;

            // ROUND sizes all four sides, LEFTRIGHT only the leading and trailing ones, and any
            // other value clears the zone to zero on every side.
            switch (this.quietZoneType)
            {
                case BarcodeCore.BarcodeConstants.QUIETZONE_ROUND:
                    this.quietZone.leadingWidth = quietZoneX;
                    this.quietZone.trailingWidth = quietZoneX;
                    this.quietZone.topWidth = quietZoneY;
                    this.quietZone.bottomWidth = quietZoneY;
                    break;
                case BarcodeCore.BarcodeConstants.QUIETZONE_LEFTRIGHT:
                    this.quietZone.leadingWidth = quietZoneX;
                    this.quietZone.trailingWidth = quietZoneX;
                    this.quietZone.topWidth = 0;
                    this.quietZone.bottomWidth = 0;
                    break;
                default:
                    this.quietZone.leadingWidth = 0;
                    this.quietZone.trailingWidth = 0;
                    this.quietZone.topWidth = 0;
                    this.quietZone.bottomWidth = 0;
                    break;
            }
            // FRAME puts bearerBarHori on the left and right and bearerBarVert on top and bottom;
            // TOPBOTTOM draws only the horizontal strips; any other value removes the bearer.
            switch (this.bearerBarType)
            {
                case BarcodeCore.BarcodeConstants.BEARERBAR_FRAME:
                    this.bearerBar.leftWidth = bearerBarHori;
                    this.bearerBar.rightWidth = bearerBarHori;
                    this.bearerBar.topWidth = bearerBarVert;
                    this.bearerBar.bottomWidth = bearerBarVert;
                    break;
                case BarcodeCore.BarcodeConstants.BEARERBAR_TOPBOTTOM:
                    this.bearerBar.leftWidth = 0;
                    this.bearerBar.rightWidth = 0;
                    this.bearerBar.topWidth = bearerBarVert;
                    this.bearerBar.bottomWidth = bearerBarVert;
                    break;
                default:
                    this.bearerBar.leftWidth = 0;
                    this.bearerBar.rightWidth = 0;
                    this.bearerBar.topWidth = 0;
                    this.bearerBar.bottomWidth = 0;
                    break;
            }
        }
        
        /// <summary>
        /// Encodes in two stages: user input becomes codewords, optionally with a checksum
        /// appended, and the codewords become bar elements, each wrapped in a BarSymbol for
        /// painting. For the two-dimensional and stacked types listed below it also casts the
        /// encoder to its concrete class to get a row-by-column grid. An empty result from
        /// translate leaves symbol.bars as it was, and the method still returns ERR_NONE.
        /// </summary>
        public int translateMessage(Barcodes3.BarcodeMessage userInput)
        {
            if (this.barcodeSpec == null)
            {
                return BarcodeCore.BarcodeConstants.ERR_NO_VALID_SPEC;
            }
            // 1. convert the user input into valid characters
            int[] cs = this.barcodeSpec.convertCodeword(userInput);
            // The checksum is appended before translation so its codewords turn into bars like any
            // others and appear in the recorded codewords.
            if (this.hasChecksum)
            {
                cs = this.barcodeSpec.appendCheckSum(cs);
            }
            this.debugger.Record(DebugRecorder.RecordCodewords, cs);

            // 2. Translate the valid characters into valid bars
            BarElement[] elements = this.barcodeSpec.translate(cs);
            if (elements != null && elements.Length > 0)
            {
                this.symbol.bars = new BarSymbol[elements.Length];
                for (int i = 0; i < elements.Length; i++)
                {
                    this.symbol.bars[i] = new BarSymbol();
                    this.symbol.bars[i].abstractBar = elements[i];
                }
            }
            // Only the listed type constants produce a grid; for any other type ret2D stays null
            // and bars2D keeps its previous contents. Each cast needs the encoder object to be of
            // the class matching the type it reports, or an InvalidCastException is thrown.
            BarElement[][] ret2D = null;
            if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.PDF417)
            {
                ret2D = ((global::Barcode.Encoding.Pdf417Encoder)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.MICROPDF417)
            {
                ret2D = ((global::Barcode.Encoding.QrCodeBarcode)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.DATAMATRIX)
            {
                ret2D = ((global::DataMatrix2.DataMatrixEncoder)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.QRCODE)
            {
                ret2D = ((global::MatrixEncoding.QrBarcode)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.MICROQRCODE)
            {
                ret2D = ((global::MatrixEncoding.VersionedMatrixEncoder)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.RSS14STACKED)
            {
                ret2D = ((global::ElementLayout.Rss14Stacked)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.RSS14STACKEDOMNI)
            {
                ret2D = ((global::ElementLayout.Rss14StackedOmni)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.RSSEXPANDEDSTACKED)
            {
                ret2D = ((global::ElementLayout.RssExpandedStacked)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.COMPOSITE_CCA)
            {
                ret2D = ((global::Barcode.CcaSymbol)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.COMPOSITE_CCB)
            {
                ret2D = ((global::Barcode.CcbSymbol)this.barcodeSpec).translate2D(cs);
            }
            else if (this.barcodeSpec.getType() == BarcodeCore.BarcodeConstants.COMPOSITE_CCC)
            {
                ret2D = ((global::Barcode.CccSymbol)this.barcodeSpec).translate2D(cs);
            }
            if (ret2D != null && ret2D.Length > 0)
            {
                // Every row is sized from row 0, so all rows of the grid are expected to have the
                // same length as the first.
                this.symbol.bars2D = new BarSymbol[ret2D.Length][];
                // be aware of [total_rows] x [total_columns]
                for (int i = 0; i < ret2D.Length; i++)
                {
                    this.symbol.bars2D[i] = new BarSymbol[ret2D[0].Length];
                }
                for (int i = 0; i < ret2D.Length; i++)
                {
                    for (int j = 0; j < ret2D[i].Length; j++)
                    {
                        this.symbol.bars2D[i][j] = new BarSymbol();
                        this.symbol.bars2D[i][j].abstractBar = ret2D[i][j];
                    }
                }
            }

            this.debugger.Record(DebugRecorder.RecordBars, this.symbol.bars);
            this.debugger.Record(DebugRecorder.RecordBars2D, this.symbol.bars2D);

            return BarcodeCore.BarcodeConstants.ERR_NONE;
        }

        /// <summary>
        /// Encodes an already converted supplement sequence through translate with 1 as second
        /// argument, without codeword conversion or checksum, and stores it in symbol.sBars. Unlike
        /// translateMessage, an empty result is reported as ERR_DATA_ENCODE_FAILED.
        /// </summary>
        public int translateSMessage(int[] msgValSeq)
        {
            if (this.barcodeSpec == null)
            {
                return BarcodeCore.BarcodeConstants.ERR_NO_VALID_SPEC;
            }

            BarElement[] elements = this.barcodeSpec.translate(msgValSeq, 1);

            if (elements != null && elements.Length > 0)
            {
                this.symbol.sBars = new BarSymbol[elements.Length];
                for (int i = 0; i < elements.Length; i++)
                {
                    this.symbol.sBars[i] = new BarSymbol();
                    this.symbol.sBars[i].abstractBar = elements[i];
                }
            } else
            {
                return BarcodeCore.BarcodeConstants.ERR_DATA_ENCODE_FAILED;
            }
            
            return BarcodeCore.BarcodeConstants.ERR_NONE;
        }
        
        /// <summary>
        /// Builds the text list only when HRI is on: strings of the main message first, then those
        /// of the supplement, each pointed through parentSymbol at the bar array it labels. If the
        /// main message yields no text, textStrs keeps its previous value even when the supplement
        /// has text.
        /// </summary>
        public void prepareHRI(int[] msgValSeq, int[] sMsgValSeq)
        {
            if (!this.hasHRI)
            {
                return;
            }
            Barcode2.TextSymbol[] textStrs = this.barcodeSpec.convertToHRI(msgValSeq, this.hasChecksum);
            Barcode2.TextSymbol[] textStrs2 = this.barcodeSpec.convertToHRI(sMsgValSeq, this.hasChecksum, 1);

            if (textStrs != null && textStrs.Length > 0)
            {
                if (textStrs2 != null && textStrs2.Length > 0)
                {
                    // Example: 13 main strings and 2 supplement strings give 15 slots, where slots
                    // 13 and 14 take textStrs2[0] and textStrs2[1] and point at sBars.
                    this.textLayer.textStrs = new Barcode2.TextSymbol[textStrs.Length + textStrs2.Length];
                    for (int i = 0; i < textStrs.Length; i++)
                    {
                        this.textLayer.textStrs[i] = textStrs[i];
                        this.textLayer.textStrs[i].parentSymbol = this.symbol.bars;
                    }
                    for (int i = textStrs.Length; i < this.textLayer.textStrs.Length; i++)
                    {
                        this.textLayer.textStrs[i] = textStrs2[i - textStrs.Length];
                        this.textLayer.textStrs[i].parentSymbol = this.symbol.sBars;
                    }
                }
                else
                {
                    this.textLayer.textStrs = new Barcode2.TextSymbol[textStrs.Length];
                    for (int i = 0; i < this.textLayer.textStrs.Length; i++)
                    {
                        this.textLayer.textStrs[i] = textStrs[i];
                        this.textLayer.textStrs[i].parentSymbol = this.symbol.bars;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the color fields into the components: bearers take the bar color, while the
        /// canvas, quiet zone and text background take the space color. setBarColor and
        /// setSpaceColor only store values, so this must run after them and before paint.
        /// </summary>
        public void updateBarcodeColor()
        {
            this.color = this.spaceColor;
            this.bearerBar.color = this.barColor;
            this.quietZone.color = this.spaceColor;
            this.symbol.setDarkBarColor(this.barColor);
            this.symbol.setLightBarColor(this.spaceColor);
            this.textLayer.color = this.spaceColor;
            this.textLayer.textColor = this.textColor;
            this.textLayer.minorTextColor1 = this.minorTextColor1;
        }

        /// <summary>
        /// Pushes pixel sizes and encoder ratios into the symbol and fonts into the text layer. A
        /// positive height-width ratio ties module height to barWidth instead of barHeight, e.g.
        /// barWidth 3 with ratio 1.0 gives 3 pixels. The supplement height is barHeight scaled and
        /// truncated, e.g. 80 times 0.85 gives 68.
        /// </summary>
        public void updateBarcodeDimensionParameters()
        {
            this.symbol.setModuleWidthInPixel(this.barWidth);
            float heightWidthRatio = this.barcodeSpec.getHeightWidthRatio();
            if (heightWidthRatio > 0)
            {
                this.symbol.setModuleHeightInPixel((int)(this.barWidth * heightWidthRatio));
            }
            else
            {
                this.symbol.setModuleHeightInPixel(this.barHeight);
            }
            
            this.symbol.setTwoWidth(this.barcodeSpec.isTypeTwoWidth());

            float wideNarrowRatio = this.barcodeSpec.getWideNarrowRatio();
            this.symbol.setWideNarrowRatio(wideNarrowRatio);

            float intervalWidthRatio = this.barcodeSpec.getIntervalWidthRatio();
            this.symbol.setIntervalWidthRatio(intervalWidthRatio);

            float supplementaryPrimeRatio = this.barcodeSpec.getSupplementaryPrimeRatio();
            this.symbol.setsModuleHeightInPixel((int)(supplementaryPrimeRatio * this.barHeight));
            this.symbol.setSymbolIntervalInPixel(this.supSpace);

            this.textLayer.textFont = this.textFont;
            this.textLayer.minorTextFont1 = this.minorTextFont1;
        }

        /// <summary>
        /// Treats the current width and height as the target box, then sizes as a matrix when a
        /// non-empty grid exists and as a linear barcode otherwise. Afterwards width and height
        /// hold the barcode's own size and the spare space sits in the margins, so a second call
        /// finds no spare space and adds nothing more.
        /// </summary>
        public void calculateBarcodeDimension(bool isAutoresizing, int barAlignmentMode)
        {
            int targetWidth = this.width;
            int targetHeight = this.height;
            if (this.symbol.bars2D == null || this.symbol.bars2D.Length == 0)
            {
                calculateLinearDimension(isAutoresizing, barAlignmentMode, targetWidth, targetHeight);
            }
            else
            {
                calculateMatrixDimension(isAutoresizing, barAlignmentMode, targetWidth, targetHeight);
            }
        }

        /// <summary>
        /// Lays out at the current sizes first, then fits the target. With autosizing the width
        /// factor is the integer quotient, e.g. target 500 over natural 180 gives 2, which doubles
        /// barWidth, the leading and trailing quiet zone and every bearer side; the top and bottom
        /// quiet zone stay as they were. Whatever width remains goes into the margins.
        /// </summary>
        private void calculateLinearDimension(bool autoSizing, int barAlignmentMode, int width, int height)
        {
            this.updateBarcodeDimensionParameters();
            this.updateBarcodeDimension();

            if (width > this.width)
            {
                if (autoSizing)
                {
                    int expandRatioX = width / this.width;
                    this.quietZone.expand(expandRatioX, 1);
                    this.bearerBar.expand(expandRatioX, expandRatioX);

                    this.barWidth = this.barWidth * expandRatioX;
                    this.updateBarcodeDimensionParameters();
                    this.updateBarcodeDimension();
                }
                int diff = width - this.width;
                // Mode 0 adds the whole difference to the right margin, mode 2 to the left margin,
                // and any other value splits it with the odd pixel on the right, e.g. diff 7 gives
                // 3 left and 4 right.
                if (barAlignmentMode == 0)
                {
                    // align Right
                    this.rightMargin = this.rightMargin + diff;
                }
                else if (barAlignmentMode == 2)
                {
                    // align left
                    this.leftMargin = this.leftMargin + diff;
                }
                else
                {
                    // align center
                    this.leftMargin = this.leftMargin + diff / 2;
                    this.rightMargin = this.rightMargin + (diff - diff / 2);
                }
            }
            if (height > this.height)
            {
                if (autoSizing)
                {
                    // barHeight grows by the whole shortfall, then the size is recomputed; if
                    // module height follows barWidth through a height-width ratio, the shortfall
                    // stays and is split between top and bottom margins, odd pixel at the bottom.
                    this.barHeight = this.barHeight + (height - this.height);
                    this.updateBarcodeDimensionParameters();
                    this.updateBarcodeDimension();
                }
                int diff = height - this.height;
                this.topMargin = this.topMargin + diff / 2;
                this.bottomMargin = this.bottomMargin + (diff - diff / 2);
            }
        }

        /// <summary>
        /// Scales each axis by its own integer quotient, and only when autosizing and the target is
        /// larger; e.g. natural 42 by 42 with target 130 by 90 gives factors 3 and 2. Module sizes,
        /// quiet zone and bearers are all scaled before the layout is recomputed. A factor stays 1
        /// whenever the target is not larger on that axis.
        /// </summary>
        private void calculateMatrixDimension(bool autoSizing, int barAlignmentMode, int width, int height)
        {
            this.updateBarcodeDimensionParameters();
            this.updateBarcodeDimension();

            int expandRatioX = 1;
            if (autoSizing && width > this.width)
            {
                expandRatioX = width / this.width;
            }
            int expandRatioY = 1;
            if (autoSizing && height > this.height)
            {
                expandRatioY = height / this.height;
            }

            this.barWidth *= expandRatioX;
            this.barHeight *= expandRatioY;
            this.quietZone.expand(expandRatioX, expandRatioY);
            this.bearerBar.expand(expandRatioX, expandRatioY);

            this.updateBarcodeDimensionParameters();
            this.updateBarcodeDimension();

            // Only spare space is distributed; a barcode larger than the target keeps its margins
            // unchanged on that axis.
            int diff = width - this.width;
            if (diff > 0)
            {
                if (barAlignmentMode == 0)
                {
                    // align Right
                    this.rightMargin = this.rightMargin + diff;
                }
                else if (barAlignmentMode == 2)
                {
                    // align left
                    this.leftMargin = this.leftMargin + diff;
                }
                else
                {
                    // align center
                    this.leftMargin = this.leftMargin + diff / 2;
                    this.rightMargin = this.rightMargin + (diff - diff / 2);
                }
            }

            diff = height - this.height;
            if (diff > 0)
            {
                // align center
                this.topMargin = this.topMargin + diff / 2;
                this.bottomMargin = this.bottomMargin + (diff - diff / 2);
            }
        }

        /// <summary>
        /// Computes the natural size from the inside out: the symbol is placed and sized, text is
        /// measured, the quiet zone wraps the symbol, the bearer wraps the quiet zone, and the
        /// renderer takes the bearer's size. Example: a 100 by 50 symbol with 10-pixel quiet zone
        /// sides and a 3-pixel frame gives 126 by 76.
        /// </summary>
        public void updateBarcodeDimension()
        {
            this.placeComponents(0, 0);
            this.symbol.updateDimension();
            this.textLayer.updateDimension();

            this.quietZone.width = this.quietZone.leadingWidth + this.symbol.width + this.quietZone.trailingWidth;
            this.quietZone.height = this.quietZone.topWidth + this.symbol.height + this.quietZone.bottomWidth;
            this.bearerBar.width = this.bearerBar.leftWidth + this.quietZone.width + this.bearerBar.rightWidth;
            this.bearerBar.height = this.bearerBar.topWidth + this.quietZone.height + this.bearerBar.bottomWidth;

            this.textLayer.updateLocation();
            this.width = this.bearerBar.width;
            this.height = this.bearerBar.height;

            // Text whose bounding box starts above zero would be clipped, so all components are
            // moved down by that overshoot and the height grows by it.
            if (this.textLayer.boundary != null && this.textLayer.boundary.y < 0)
            {
                int oversize = -this.textLayer.boundary.y;
                this.placeComponents(0, oversize);
                this.symbol.updateDimension();
                this.textLayer.updateLocation();
                this.height = this.bearerBar.height + oversize;
            }

            // The height is extended to the bottom edge of the first text string so text placed
            // below the bars stays inside the painted area.
            int barBottom = 0;
            if (this.textLayer != null && this.hasHRI)
            {
                if (this.textLayer.textStrs != null)
                {
                    barBottom = this.textLayer.textStrs[0].y + this.textLayer.textStrs[0].height;
                }
            }
            if (this.height < barBottom)
            {
                this.height = barBottom;
            }
        }

        /// <summary>
        /// Nests offsets: the quiet zone starts inside the bearer by its left and top widths, and
        /// the symbol inside the quiet zone by its leading and top widths. With left 0, top 5, a
        /// 3-pixel bearer and a 10-pixel quiet zone, the symbol lands at 13, 18, relative to the
        /// renderer's own x and y.
        /// </summary>
        private void placeComponents(int left, int top)
        {
            this.bearerBar.x = left;
            this.bearerBar.y = top;
            this.quietZone.x = this.bearerBar.x + this.bearerBar.leftWidth;
            this.quietZone.y = this.bearerBar.y + this.bearerBar.topWidth;
            this.symbol.x = this.quietZone.x + this.quietZone.leadingWidth;
            this.symbol.y = this.quietZone.y + this.quietZone.topWidth;
        }

        /// <summary>
        /// Sets the renderer's x and y to the left and top margins, fills a background covering the
        /// barcode, its margins and a strip of trialFieldHeight, then draws the components. For
        /// ANGLE_90 the strip is added on the left, for ANGLE_180 on top, for ANGLE_270 on the
        /// right and for ANGLE_0 at the bottom.
        /// </summary>
        public void paint(Graphics graphics, int rotateAngle, int trialFieldHeight)
        {
            int graphicWidth = this.width + this.leftMargin + this.rightMargin;
            int graphicHeight = this.height + this.topMargin + this.bottomMargin;
            this.x = this.leftMargin;
            this.y = this.topMargin;
            if (rotateAngle == BarcodeCore.BarcodeConstants.ANGLE_90)
            {
                this.x = this.x + trialFieldHeight;
                graphicWidth = graphicWidth + trialFieldHeight;
            }
            else if (rotateAngle == BarcodeCore.BarcodeConstants.ANGLE_180)
            {
                this.y = this.y + trialFieldHeight;
                graphicHeight = graphicHeight + trialFieldHeight;
            }
            else if (rotateAngle == BarcodeCore.BarcodeConstants.ANGLE_270)
            {
                graphicWidth = graphicWidth + trialFieldHeight;
            }
            else if (rotateAngle == BarcodeCore.BarcodeConstants.ANGLE_0)
            {
                graphicHeight = graphicHeight + trialFieldHeight;
            }

            graphics.FillRectangle(new SolidBrush(this.color), 0, 0, graphicWidth, graphicHeight);
            this.paintComponents(graphics);
        }

        /// <summary>
        /// Copies pixels into a new 32-bit ARGB bitmap turned by 90, 180 or 270, using only the
        /// top-left maxWidth by maxHeight region, capped at the source size; any other angle
        /// returns null. For 90, pixel x, y moves to y, maxWidth minus 1 minus x, so in a 4 by 2
        /// region the top-right pixel 3, 0 lands at 0, 0.
        /// </summary>
        protected Bitmap RotateBitmap(Bitmap bit, int rotateAngle, int maxWidth, int maxHeight)
        {
            int width = bit.Width;
            int height = bit.Height;
            if (maxWidth > width)
            {
                maxWidth = width;
            }
            if (maxHeight > height)
            {
                maxHeight = height;
            }
            Bitmap bit2 = null;
            if (rotateAngle == 90)
            {
                bit2 = new Bitmap(maxHeight, maxWidth, PixelFormat.Format32bppArgb);
                for (int x = 0; x < maxWidth; x++)
                {
                    for (int y = 0; y < maxHeight; y++)
                    {
                        bit2.SetPixel(y, maxWidth - (x + 1), bit.GetPixel(x, y));
                    }
                }
            }
            if (rotateAngle == 180)
            {
                bit2 = new Bitmap(maxWidth, maxHeight, PixelFormat.Format32bppArgb);
                for (int x = 0; x < maxWidth; x++)
                {
                    for (int y = 0; y < maxHeight; y++)
                    {
                        bit2.SetPixel(maxWidth - (x + 1), maxHeight - (y + 1), bit.GetPixel(x, y));
                    }
                }
            }
            if (rotateAngle == 270)
            {
                bit2 = new Bitmap(maxHeight, maxWidth, PixelFormat.Format32bppArgb);
                for (int x = 0; x < maxWidth; x++)
                {
                    for (int y = 0; y < maxHeight; y++)
                    {
                        bit2.SetPixel(maxHeight - (y + 1), x, bit.GetPixel(x, y));
                    }
                }
            }
            return bit2;
        }

        /// <summary>
        /// Paints back to front: canvas, four bearer strips, quiet zone, bars, text, then overlay.
        /// The bottom strip starts right under the quiet zone and the right strip right after it,
        /// so the bearer frames the quiet zone exactly; every position is offset by the renderer's
        /// x and y.
        /// </summary>
        private void paintComponents(Graphics graphics)
        {
            // paint canva
            graphics.FillRectangle(new SolidBrush(this.color), this.x, this.y, this.width, this.height);

            // paint bearer
            if (bearerBar.width > 0 && bearerBar.height > 0)
            {
                if (bearerBar.topWidth > 0)
                {
                    graphics.FillRectangle(new SolidBrush(bearerBar.color), 
                        x + bearerBar.x,
                        y + bearerBar.y,
                        bearerBar.width,
                        bearerBar.topWidth);
                }
                if (bearerBar.bottomWidth > 0)
                {
                    graphics.FillRectangle(new SolidBrush(bearerBar.color),
                        x + bearerBar.x,
                        y + quietZone.y + quietZone.height,
                        bearerBar.width,
                        bearerBar.bottomWidth);
                }
                if (bearerBar.leftWidth > 0)
                {
                    graphics.FillRectangle(new SolidBrush(bearerBar.color),
                        x + bearerBar.x,
                        y + bearerBar.y,
                        bearerBar.leftWidth,
                        bearerBar.height);
                }
                if (bearerBar.rightWidth > 0)
                {
                    graphics.FillRectangle(new SolidBrush(bearerBar.color),
                        x + quietZone.x + quietZone.width,
                        y + bearerBar.y,
                        bearerBar.rightWidth,
                        bearerBar.height);
                }
            }

            // paint quiet zone
            if (quietZone.width > 0 && quietZone.height > 0)
            {
                graphics.FillRectangle(new SolidBrush(quietZone.color),
                    x + quietZone.x,
                    y + quietZone.y,
                    quietZone.width,
                    quietZone.height);
            }
            // paint bars
            this.symbol.paint(graphics, x, y);
            // paint HRI
            if (hasHRI)
            {
                this.textLayer.paint(graphics, this.x, this.y);
            }

            // The overlay is drawn only in mode 0, at the symbol's top-left corner. With
            // auto-scale the font size is six times the module width, e.g. barWidth 2 gives 12.
            if (overlayEnabled && this.shouldPaintOverlay() && overlayMode == 0)
            {
                Font actualFont = overlayFont;
                if (overlayAutoScale && barWidth > 0)
                {
                    float actualFontSize = barWidth * 6f;
                    actualFont = new Font(overlayFont.FontFamily.Name, actualFontSize, overlayFont.Style);
                }
                graphics.DrawString(overlayText, actualFont, new SolidBrush(overlayColor), 
                    (float)(x + symbol.x),
                    (float)(y + symbol.y));
            }
        }

        /// <summary>
        /// Below 2 the overlay always shows; otherwise a new Random picks 0 to 999 and the overlay
        /// shows when that value divides evenly by the frequency, e.g. frequency 4 matches 250 of
        /// the 1000 values, about one paint in four.
        /// </summary>
        private bool shouldPaintOverlay()
        {
            if (overlayFrequency < 2)
            {
                return true;
            }
            
            Random random = new Random();
            return random.Next(1000) % overlayFrequency == 0;
        }

        public Barcodes4.BarcodeEncoder getBarcodeSpec()
        {
            return this.barcodeSpec;
        }

        public void setBarcodeSpec(Barcodes4.BarcodeEncoder barcodeSpec)
        {
            this.barcodeSpec = barcodeSpec;
        }

        public void setBarColor(Color color)
        {
            this.barColor = color;
        }

        public void setSpaceColor(Color color)
        {
            this.spaceColor = color;
        }

        private bool overlayEnabled;
        private string overlayText;
        private Font overlayFont;
        private Color overlayColor;
        private int overlayFrequency;
        private int overlayMode;
        /// <summary>
        /// Not set by the constructor, so auto-scale starts as false.
        /// </summary>
        private bool overlayAutoScale;

        public void SetOverlayEnabled(bool value)
        {
            this.overlayEnabled = value;
        }

        public void SetOverlayText(string value)
        {
            this.overlayText = value;
        }

        public void SetOverlayFont(Font font)
        {
            this.overlayFont = font;
        }

        public void SetOverlayColor(Color color)
        {
            this.overlayColor = color;
        }

        /// <summary>
        /// Values below 2, zero and negatives included, become 1, which shouldPaintOverlay treats
        /// as always showing; this also keeps the modulo off a zero divisor.
        /// </summary>
        public void SetOverlayFrequency(int value)
        {
            this.overlayFrequency = value < 2 ? 1 : value;
        }

        public void SetOverlayMode(int value)
        {
            this.overlayMode = value;
        }

        public void SetOverlayAutoScale(bool value)
        {
            this.overlayAutoScale = value;
        }
    }
}
