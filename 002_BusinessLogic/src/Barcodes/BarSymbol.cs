using System.Drawing;

namespace Barcodes
{
    /// <summary>
    /// Bar of barcode
    /// </summary>
    internal class BarSymbol : ColoredBox
    {
        public BarElement abstractBar;

        public BarSymbol()
        {
            abstractBar = null;
        }
        
        /// <summary>
        /// Draws at this box's position offset by the parent origin x, y. A box without an element,
        /// or with an invalid one, draws nothing.
        /// </summary>
        public void paint(Graphics graphics, int x, int y)
        {
            if (abstractBar == null)
            {
                return;
            }

            if (abstractBar.getType() == BarElement.TYPE_INVALID)
            {
                // must not paint, some of the algorithm might need to set
                // a invalid bar to the byte matrix.
                return;
            }

            // A new brush per bar, released once the rectangle is filled.
            SolidBrush brush = new SolidBrush(this.color);
            graphics.FillRectangle(
                    brush,
                    x + this.x,
                    y + this.y,
                    this.width,
                    this.height);
            brush.Dispose();
        }
    }
}
