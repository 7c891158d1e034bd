/*
 * Adds a fill color to a box; every constructor starts at the origin with zero size, and the color
 * is white unless one is passed.
 */
using System.Drawing;

namespace Barcodes
{
    internal abstract class ColoredBox : Box
    {
        public Color color;

        public ColoredBox():base(0,0,0,0)
        {
            color = Color.White;
        }

        public ColoredBox(Color color):base(0,0,0,0)
        {
            this.color = color;
        }

        public ColoredBox(int x, int y, int width, int height)
            :base(x,y,width,height)
        {
            color = Color.White;
        }
    }
}
