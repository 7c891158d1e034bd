/*
 * Lays out barcode bars as pixel rectangles and draws them. It also places a text label next to a
 * run of bars. BarLayout walks up to three groups in turn: a primary row, a secondary row placed
 * after it, and stacked rows. For each bar it sets a colour, width, height and position from
 * module-based sizes scaled by the pixel settings in its fields, then records its own overall
 * width and height. updateDimension must run before paint, because paint only draws the
 * coordinates that updateDimension set. TextSymbol reads the placed coordinates of its parent
 * bars, so its updateLocation belongs after the bars are laid out and after its own width and
 * height are known.
 */
namespace Barcode2
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Holds the layout settings and the three bar groups. Its inherited x and y are the origin
    /// added to every bar position, and its width and height are the result of updateDimension.
    /// </summary>
    internal class BarLayout : Barcodes.ColoredBox
    {
        /// <summary>
        /// Primary row: laid out at the top at the full module height, with null entries skipped.
        /// </summary>
        public Barcodes.BarSymbol[] bars;
        /// <summary>
        /// Secondary row: placed after the primary row following a symbol gap. It uses the
        /// secondary height and is aligned to the primary row's bottom edge.
        /// </summary>
        public Barcodes.BarSymbol[] sBars;
        /// <summary>
        /// Stacked rows, each laid out left to right and stacked downward below the primary row.
        /// Unlike the one-dimensional groups, entries here are not checked for null.
        /// </summary>
        public Barcodes.BarSymbol[][] bars2D;
        /// <summary>
        /// Pixel width of one module. It is also the unit that explicit module heights are
        /// multiplied by.
        /// </summary>
        private int moduleWidthInPixel; // Module Width
        /// <summary>
        /// When set, every bar whose module width is not exactly one is drawn at wideNarrowRatio
        /// modules instead of at its own width.
        /// </summary>
        private bool twoWidth;
        private float wideNarrowRatio; // Wide Narrow Ratio
        private int moduleHeightInPixel; // Module Height
        /// <summary>
        /// Height used for the secondary row: 0x40 (64) by default, against 80 for the primary row.
        /// </summary>
        private int sModuleHeightInPixel; // sModule Height
        private float trackFullRatio; // Track Full Ratio
        private float ascenderFullRatio; // Ascender Full Ratio
        private float descenderFullRatio; // Descender Full Ratio
        private float intervalWidthRatio; // Interval Width Ratio
        /// <summary>
        /// Gap inserted before the secondary row; the setter keeps it above zero.
        /// </summary>
        private int symbolIntervalInPixel; // Symbol Interval
        private Color darkBarColor; // Color DarkBar
        private Color lightBarColor; // Color LightBar

        public BarLayout()
        {
            this.bars = null;
            this.sBars = null;
            this.bars2D = null;
            this.moduleWidthInPixel = 1;
            this.twoWidth = false;
            this.wideNarrowRatio = 2f;
            this.moduleHeightInPixel = 80;
            this.sModuleHeightInPixel = 0x40;
            this.trackFullRatio = 1f;
            this.ascenderFullRatio = 1f;
            this.descenderFullRatio = 1f;
            this.intervalWidthRatio = 1f;
            this.symbolIntervalInPixel = 1;
            this.darkBarColor = Color.Black;
            this.lightBarColor = Color.White;
        }

        /// <summary>
        /// Positions every bar against a running x that starts at 0 and a y that grows by one row
        /// height per row. It then stores the extent as this box's width and height and always
        /// returns true. Example with a 2 px module and interval ratio 1: a primary row of two
        /// one-module bars, the first marked as an interval, puts the first bar at 0. It adds that
        /// bar's 2 px plus a 2 px gap, so the second bar sits at 4, and the result is width 6,
        /// height 80.
        /// </summary>
        public bool updateDimension()
        {
            int x = 0;
            int y = 0;
            if (this.bars != null)
            {
                for (int i = 0; i < this.bars.Length; i++)
                {
                    if (this.bars[i] != null)
                    {
                        this.updateBarDimension(this.bars[i], x, 0, true);
                        x += this.bars[i].width;
                        // The gap after an interval bar is skipped for the last primary bar, so
                        // the row does not end in empty space. The secondary and stacked loops
                        // below add it even after their last bar.
                        if (this.bars[i].abstractBar.isInterval() && (i < (this.bars.Length - 1)))
                        {
                            x += this.getIntervalWidthInPixel(this.moduleWidthInPixel);
                        }
                    }
                }
                // Only the primary row adds height here; the secondary row shares the primary
                // row's vertical band.
                y += this.moduleHeightInPixel;
            }
            if (this.sBars != null)
            {
                // The secondary row starts one symbol gap to the right of where the primary row
                // ended, or at that gap from 0 when there is no primary row.
                x += this.symbolIntervalInPixel;
                for (int j = 0; j < this.sBars.Length; j++)
                {
                    if (this.sBars[j] != null)
                    {
                        this.updateBarDimension(this.sBars[j], x, 0, false);
                        x += this.sBars[j].width;
                        if (this.sBars[j].abstractBar.isInterval())
                        {
                            x += this.getIntervalWidthInPixel(this.moduleWidthInPixel);
                        }
                    }
                }
            }
            if (this.bars2D != null)
            {
                // Widest finished row so far. The last row's width is still in x when the loop
                // ends, hence the Math.Max below.
                int maxWidth = 0;
                // Row 0 continues from the x left by the groups above rather than from 0; later
                // rows restart at 0.
                for (int row = 0; row < this.bars2D.Length; row++)
                {
                    for (int col = 0; col < this.bars2D[row].Length; col++)
                    {
                        this.updateBarDimension(this.bars2D[row][col], x, y, true);
                        x += this.bars2D[row][col].width;
                        if (this.bars2D[row][col].abstractBar.isInterval())
                        {
                            x += this.getIntervalWidthInPixel(this.moduleWidthInPixel);
                        }
                    }
                    if (row < (this.bars2D.Length - 1))
                    {
                        if (maxWidth < x)
                        {
                            maxWidth = x;
                        }
                        x = 0;
                    }
                    // Row height comes from the row's first bar. An explicit module height is
                    // counted in module widths (3 modules at 2 px give 6 px); otherwise the
                    // primary height is used.
                    if (this.bars2D[row][0].abstractBar.getModuleHeight() > 0f)
                    {
                        y += (int)(this.bars2D[row][0].abstractBar.getModuleHeight() * this.moduleWidthInPixel);
                    }
                    else
                    {
                        y += this.moduleHeightInPixel;
                    }
                }
                x = Math.Max(maxWidth, x);
            }
            this.width = x;
            this.height = y;
            return true;
        }

        /// <summary>
        /// Sets one bar's colour, width, height and position. x and y are offsets within the layout
        /// and are added to the layout's own origin. Bars of the invalid type are left untouched.
        /// </summary>
        private void updateBarDimension(Barcodes.BarSymbol bar, int x, int y, bool isPrimary)
        {
            if (bar.abstractBar.getType() != Barcodes.BarElement.TYPE_INVALID)
            {
                if (bar.abstractBar.getType() == Barcodes.BarElement.TYPE_BAR)
                {
                    bar.color = this.darkBarColor;
                }
                else
                {
                    bar.color = this.lightBarColor;
                }
                // Width rule: exactly one module maps to moduleWidthInPixel. Any other width
                // becomes either the fixed wide ratio (when twoWidth is set) or its own module
                // width scaled and truncated, so 2.5 modules at 3 px give 7 px.
                if (bar.abstractBar.getModuleWidth() == 1f)
                {
                    bar.width = this.moduleWidthInPixel;
                }
                else if (this.twoWidth)
                {
                    bar.width = (int) (this.wideNarrowRatio * this.moduleWidthInPixel);
                }
                else
                {
                    bar.width = (int) (bar.abstractBar.getModuleWidth() * this.moduleWidthInPixel);
                }
                bar.x = x + base.x;
                // Reference height of the bar's row, kept as a float for the ratio maths and the
                // vertical offsets below.
                float height = isPrimary ? ((float) this.moduleHeightInPixel) : ((float) this.sModuleHeightInPixel);
                // Bars with an extended type take a fraction of the row height. Descenders round
                // to nearest while the others truncate: with a 50 px row and ratio 0.25, 12.5
                // becomes 12 for a tracker and 13 for a descender.
                if (bar.abstractBar.getTypeEx() != Barcodes.BarElement.TYPEEX_NONE)
                {
                    if (bar.abstractBar.getTypeEx() != Barcodes.BarElement.TYPEEX_DESCENDER)
                    {
                        bar.height = (int) (height * bar.abstractBar.getHeightRatio());
                    }
                    else
                    {
                        bar.height = (int) ((height * bar.abstractBar.getHeightRatio()) + 0.5);
                    }
                }
                else
                {
                    bar.height = isPrimary ? this.moduleHeightInPixel : this.sModuleHeightInPixel;
                }
                // An explicit module height overrides every rule above and is measured in module
                // widths, not in the row height.
                if (bar.abstractBar.getModuleHeight() > 0f)
                {
                    bar.height = (int) (bar.abstractBar.getModuleHeight() * this.moduleWidthInPixel);
                }
                bar.y = base.y;
                // Trackers are centred in the row and descenders sit on its bottom edge; every
                // other type stays at the top. The offsets use the row reference height, not an
                // overridden height.
                switch (bar.abstractBar.getTypeEx())
                {
                    case Barcodes.BarElement.TYPEEX_TRACKER:
                        bar.y += (int) ((height - bar.height) / 2f);
                        break;

                    case Barcodes.BarElement.TYPEEX_DESCENDER:
                        bar.y += (int) (height - bar.height);
                        break;
                }
                bar.y += y;
                // Secondary bars are pushed down by the difference between the row heights, so
                // their bottom edge lines up with the primary row; with 80 and 64 that is 16 px.
                if (!isPrimary)
                {
                    bar.y += this.moduleHeightInPixel - this.sModuleHeightInPixel;
                }
            }
        }

        /// <summary>
        /// Draws the groups in the order primary, secondary, stacked, passing the same offset to
        /// every bar. Bars keep the positions set by updateDimension.
        /// </summary>
        public void paint(Graphics graphics, int x, int y)
        {
            if (this.bars != null)
            {
                for (int i = 0; i < this.bars.Length; i++)
                {
                    this.bars[i].paint(graphics, x, y);
                }
            }
            if (this.sBars != null)
            {
                for (int j = 0; j < this.sBars.Length; j++)
                {
                    this.sBars[j].paint(graphics, x, y);
                }
            }
            if (this.bars2D != null)
            {
                for (int k = 0; k < this.bars2D.Length; k++)
                {
                    for (int m = 0; m < this.bars2D[k].Length; m++)
                    {
                        this.bars2D[k][m].paint(graphics, x, y);
                    }
                }
            }
        }

        public int getModuleWidthInPixel()
        {
            return this.moduleWidthInPixel;
        }

        public void setModuleWidthInPixel(int moduleWidthInPixel)
        {
            this.moduleWidthInPixel = moduleWidthInPixel;
        }

        public bool IsTwoWidth()
        {
            return this.twoWidth;
        }

        public void setTwoWidth(bool twoWidth)
        {
            this.twoWidth = twoWidth;
        }

        public float getWideNarrowRatio()
        {
            return this.wideNarrowRatio;
        }

        public void setWideNarrowRatio(float wideNarrowRatio)
        {
            this.wideNarrowRatio = wideNarrowRatio;
        }

        public int getModuleHeightInPixel()
        {
            return this.moduleHeightInPixel;
        }

        public void setModuleHeightInPixel(int moduleHeightInPixel)
        {
            this.moduleHeightInPixel = moduleHeightInPixel;
        }

        public int getsModuleHeightInPixel()
        {
            return this.sModuleHeightInPixel;
        }

        public void setsModuleHeightInPixel(int sModuleHeightInPixel)
        {
            this.sModuleHeightInPixel = sModuleHeightInPixel;
        }

        public float getTrackFullRatio()
        {
            return this.trackFullRatio;
        }

        public void setTrackFullRatio(float trackFullRatio)
        {
            this.trackFullRatio = trackFullRatio;
        }

        public float getAscenderFullRatio()
        {
            return this.ascenderFullRatio;
        }

        public void setAscenderFullRatio(float ascenderFullRatio)
        {
            this.ascenderFullRatio = ascenderFullRatio;
        }

        public float getDescenderFullRatio()
        {
            return this.descenderFullRatio;
        }

        public void setDescenderFullRatio(float descenderFullRatio)
        {
            this.descenderFullRatio = descenderFullRatio;
        }

        public float getIntervalWidthRatio()
        {
            return this.intervalWidthRatio;
        }

        public void setIntervalWidthRatio(float intervalWidthRatio)
        {
            this.intervalWidthRatio = intervalWidthRatio;
        }

        /// <summary>
        /// The interval gap is the ratio times the given module width, truncated, and never less
        /// than 1 px. Ratio 1.5 at 3 px gives 4; ratio 0.5 at 1 px gives 1.
        /// </summary>
        public int getIntervalWidthInPixel(int moduleWidth)
        {
            float intervalWidth = this.intervalWidthRatio * moduleWidth;
            if (!(intervalWidth > 1f))
            {
                return 1;
            }
            return (int) intervalWidth;
        }

        public int getSymbolIntervalInPixel()
        {
            return this.symbolIntervalInPixel;
        }

        /// <summary>
        /// Values of zero or below are ignored, and the previous gap stays.
        /// </summary>
        public void setSymbolIntervalInPixel(int symbolIntervalInPixel)
        {
            if (symbolIntervalInPixel > 0)
            {
                this.symbolIntervalInPixel = symbolIntervalInPixel;
            }
        }

        public Color getDarkBarColor()
        {
            return this.darkBarColor;
        }

        public void setDarkBarColor(Color darkBarColor)
        {
            this.darkBarColor = darkBarColor;
        }

        public Color getLightBarColor()
        {
            return this.lightBarColor;
        }

        public void setLightBarColor(Color lightBarColor)
        {
            this.lightBarColor = lightBarColor;
        }
    }

    /// <summary>
    /// A text label whose box is placed next to a span of bars in parentSymbol. The caller must set
    /// its width and height, or centring will be wrong.
    /// </summary>
    internal class TextSymbol : Barcodes.ColoredBox
    {
        public Barcodes.BarSymbol[] parentSymbol;
        public int textType;
        public string textStr;
        /// <summary>
        /// Indices of the first and last bar the label spans; -1 in either means the whole array.
        /// </summary>
        public int startBarId;
        public int stopBarId;
        public int position;
        public int alignment;
        /// <summary>
        /// Pixel gaps kept from the bar span: horizontal for side positions, vertical for top and
        /// bottom positions.
        /// </summary>
        public int distanceX;
        public int distanceY;
        public static int TEXT_POSITION_TOPLEFT = 1;
        public static int TEXT_POSITION_TOPCENTER = 2;
        public static int TEXT_POSITION_TOPRIGHT = 3;
        public static int TEXT_POSITION_LEFT = 4;
        public static int TEXT_POSITION_INSIDE = 5;
        public static int TEXT_POSITION_RIGHT = 6;
        public static int TEXT_POSITION_BOTTOMLEFT = 7;
        public static int TEXT_POSITION_BOTTOMCENTER = 8;
        public static int TEXT_POSITION_BOTTOMRIGHT = 9;
        /// <summary>
        /// Alignment codes use a separate range from the position codes 1 to 9.
        /// </summary>
        public static int TEXT_ALIGNMENT_CENTER = 0x10;
        public static int TEXT_ALIGNMENT_LEFT = 0x20;
        public static int TEXT_ALIGNMENT_RIGHT = 0x30;

        public TextSymbol()
            : base(Color.Black)
        {
            this.parentSymbol = null;
            this.textType = 0;
            this.textStr = "";
            this.startBarId = -1;
            this.stopBarId = -1;
            this.position = TEXT_POSITION_BOTTOMCENTER;
            this.alignment = TEXT_ALIGNMENT_CENTER;
            this.distanceX = 5;
            this.distanceY = 5;
        }

        public TextSymbol(Barcodes.BarSymbol[] parentBarcode)
            : base(Color.Black)
        {
            this.parentSymbol = parentBarcode;
            this.textStr = "";
            this.startBarId = -1;
            this.stopBarId = -1;
            this.position = TEXT_POSITION_BOTTOMCENTER;
            this.alignment = TEXT_ALIGNMENT_CENTER;
            this.distanceX = 5;
            this.distanceY = 5;
        }

        /// <summary>
        /// Builds the bounding box of the spanned bars and places the label around it. The box
        /// takes its left edge and top from the start bar, its right edge from the stop bar, and
        /// its height from the tallest bar in between. Nothing happens without a parent array. Only
        /// four positions, each with centre alignment, move the label; any other combination leaves
        /// its location as it was.
        /// </summary>
        public void updateLocation()
        {
            if (this.parentSymbol != null)
            {
                // Replacing -1 here also stores the full span, so later calls reuse it.
                if ((this.startBarId == -1) || (this.stopBarId == -1))
                {
                    this.startBarId = 0;
                    this.stopBarId = this.parentSymbol.Length - 1;
                }
                int maxHeight = 0;
                for (int i = this.startBarId; i <= this.stopBarId; i++)
                {
                    maxHeight = Math.Max(this.parentSymbol[i].height, maxHeight);
                }
                Barcodes.Box rect = new Barcodes.Box(this.parentSymbol[this.startBarId].x, this.parentSymbol[this.startBarId].y, (this.parentSymbol[this.stopBarId].x - this.parentSymbol[this.startBarId].x) + this.parentSymbol[this.stopBarId].width, maxHeight);
                if (this.position == TEXT_POSITION_BOTTOMCENTER)
                {
                    if (this.alignment == TEXT_ALIGNMENT_CENTER)
                    {
                        // Example: a span at x 10 with width 100 and a 40 px wide label gives x =
                        // 10 + 30 = 40, placed below the span plus distanceY.
                        base.x = rect.x + ((rect.width - base.width) / 2);
                        base.y = (rect.y + rect.height) + this.distanceY;
                    }
                }
                else if (this.position == TEXT_POSITION_BOTTOMLEFT)
                {
                    if (this.alignment == TEXT_ALIGNMENT_CENTER)
                    {
                        // Bottom-left puts the label's right edge distanceX to the left of the
                        // span, still below it.
                        base.x = (rect.x - base.width) - this.distanceX;
                        base.y = (rect.y + rect.height) + this.distanceY;
                    }
                }
                else if (this.position == TEXT_POSITION_BOTTOMRIGHT)
                {
                    if (this.alignment == TEXT_ALIGNMENT_CENTER)
                    {
                        base.x = (rect.x + rect.width) + this.distanceX;
                        base.y = (rect.y + rect.height) + this.distanceY;
                    }
                }
                else if ((this.position == TEXT_POSITION_TOPCENTER) && (this.alignment == TEXT_ALIGNMENT_CENTER))
                {
                    base.x = rect.x + ((rect.width - base.width) / 2);
                    // Top-centre puts the label's bottom edge distanceY above the span's top.
                    base.y = (rect.y - base.height) - this.distanceY;
                }
            }
        }

        /// <summary>
        /// Draws textStr at the label's box position shifted by the given offset, in the box
        /// colour. A brush is created and disposed on each call, and the font is written to the
        /// debug log first.
        /// </summary>
        public void paint(Graphics graphics, int x, int y, Font font)
        {
            DebugLog.Instance.debug("Text Font: " + font.ToString());
            int offsetY = 0;
            SolidBrush brush = new SolidBrush(base.color);
            graphics.DrawString(this.textStr, font, brush, new PointF((float) (base.x + x), (float) ((base.y + y) + offsetY)));
            brush.Dispose();
        }
    }
}
