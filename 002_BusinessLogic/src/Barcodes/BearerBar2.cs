/*
 * Bearer bar around the quiet zone, black by default, described by four side thicknesses. The
 * renderer sets the sides from the bearer type and computes width and height as the quiet zone's
 * size plus those sides.
 */
using System.Drawing;

namespace Barcodes
{
    internal class BearerBar2 : ColoredBox
    {
        public int leftWidth;
        public int rightWidth;
        public int topWidth;
        public int bottomWidth;

        public BearerBar2():base(Color.Black)
        {
            leftWidth = 0;
            rightWidth = 0;
            topWidth = 0;
            bottomWidth = 0;
        }

        /// <summary>
        /// Multiplies the sides by whole factors, e.g. a 3-pixel frame with factor 2 becomes 6
        /// pixels; factor 1 leaves a side as it is.
        /// </summary>
        public void expand(int multiplierX, int multiplierY)
        {
            this.leftWidth = this.leftWidth * multiplierX;
            this.rightWidth = this.rightWidth * multiplierX;
            this.topWidth = this.topWidth * multiplierY;
            this.bottomWidth = this.bottomWidth * multiplierY;
        }

        protected string DescribeBearerBar()
        {
            return "[Bearer Bar]: W=" + width + "; H=" + height + "; Color=" 
                    + color.ToString() + "; L=" + leftWidth + "; R=" + rightWidth
                    + "; T=" + topWidth + "; B=" + bottomWidth;
        }
    }
}
