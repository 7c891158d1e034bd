/*
 * Holds the human-readable strings, measures each with the font its textType selects, and computes
 * a bounding box from their positions. The renderer calls updateDimension before updateLocation
 * and reads boundary to detect text lying above the bars; paint uses the same font choice as
 * measuring, so measured and drawn sizes match.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Barcodes
{
    /// <summary>
    /// Ellipsis Strings in various of fonts
    /// </summary>
    internal class TextLayer : ColoredBox
    {
        public Barcode2.TextSymbol[] textStrs;

        public Font textFont;
        public Color textColor;
        public Font minorTextFont1;
        public Color minorTextColor1;

        public Box boundary;

        public TextLayer()
        {
            this.boundary = null;
            this.textStrs = null;
            this.textFont = new Font("Arial", 12.0f, FontStyle.Regular);
            this.textColor = Color.Black;
            this.minorTextFont1 = new Font("Arial", 10.0f, FontStyle.Regular);
            this.minorTextColor1 = Color.Black;
        }

        /// <summary>
        /// A throwaway 100 by 100 bitmap supplies the Graphics needed to measure; its size does not
        /// limit the result. Sizes round to the nearest pixel, e.g. 37.6 becomes 38. Returns false
        /// only when there are no strings.
        /// </summary>
        public bool updateDimension()
        {
            if (this.textStrs == null)
            {
                return false;
            }
            for (int i = 0; i < this.textStrs.Length; i++)
            {
                Image img = new Bitmap(100, 100, PixelFormat.Format32bppArgb);
                Graphics graphics = Graphics.FromImage(img);
                SizeF sf;
                // textType 1 selects the minor font and, in paint, the minor color; every other
                // value uses the main font and color.
                if (this.textStrs[i].textType == 1)
                {
                    sf = graphics.MeasureString(this.textStrs[i].textStr, this.minorTextFont1);
                }
                else
                {
                    sf = graphics.MeasureString(this.textStrs[i].textStr, this.textFont);
                }
                this.textStrs[i].width = (int)(sf.Width + 0.5);
                this.textStrs[i].height = (int)(sf.Height + 0.5);
                graphics.Dispose();
                img.Dispose();
            }

            return true;
        }

        public void updateLocation()
        {
            // Starting values of 65535 and minus 65535 make the first string set every minimum and
            // maximum.
            int minX = 65535, minY = 65535;
            int maxX = -65535, maxY = -65535;
            if (this.textStrs == null)
            {
                return;
            }
            for (int i = 0; i < this.textStrs.Length; i++)
            {
                this.textStrs[i].updateLocation();
                if (this.textStrs[i].x < minX)
                {
                    minX = this.textStrs[i].x;
                }
                if (this.textStrs[i].x > maxX)
                {
                    maxX = this.textStrs[i].x;
                }

                if (this.textStrs[i].y < minY)
                {
                    minY = this.textStrs[i].y;
                }
                if (this.textStrs[i].y > maxY)
                {
                    maxY = this.textStrs[i].y;
                }
            }

            // The box spans string origins only, not their sizes, e.g. origins 10, -5 and 60, 40
            // give x 10, y -5, width 50, height 45, and that negative y makes the renderer shift
            // everything down 5. It is updated only when origins differ on both axes; a single
            // string leaves the previous boundary, possibly null.
            if (minX < maxX && minY < maxY)
            {
                this.boundary = new Box(minX, minY,
                    maxX - minX, maxY - minY);
            }
        }

        /// <summary>
        /// Each string's color is reassigned just before drawing, so changing textColor or
        /// minorTextColor1 on the layer takes effect at the next paint.
        /// </summary>
        public void paint(Graphics graphics, int x, int y)
        {
            if (this.textStrs == null)
            {
                return;
            }
            for (int i = 0; i < this.textStrs.Length; i++)
            {
                if (this.textStrs[i].textType == 1)
                {
                    this.textStrs[i].color = minorTextColor1;
                    this.textStrs[i].paint(graphics, x, y, minorTextFont1);
                }
                else
                {
                    this.textStrs[i].color = textColor;
                    this.textStrs[i].paint(graphics, x, y, textFont);
                }
            }
        }
    }
}
