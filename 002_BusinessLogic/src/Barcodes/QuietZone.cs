/*
 * White margin box around the bars, where leading and trailing are the horizontal sides. The
 * renderer sets the sides from the quiet zone type and derives width and height from the symbol
 * size.
 */
using System.Drawing;

namespace Barcodes
{
    internal class QuietZone : ColoredBox
    {
        public int leadingWidth;
        public int trailingWidth;
        public int topWidth;
        public int bottomWidth;

        public QuietZone(): base(Color.White)
        {
            leadingWidth = 0;
            trailingWidth = 0;
            topWidth = 0;
            bottomWidth = 0;
        }

        /// <summary>
        /// The linear layout passes 1 as the Y factor, so there only the leading and trailing sides
        /// grow, e.g. 10 pixels with factor 3 become 30.
        /// </summary>
        public void expand(int multiplierX, int multiplierY)
        {
            this.leadingWidth = this.leadingWidth * multiplierX;
            this.trailingWidth = this.trailingWidth * multiplierX;
            this.topWidth = this.topWidth * multiplierY;
            this.bottomWidth = this.bottomWidth * multiplierY;
        }
    }
}
