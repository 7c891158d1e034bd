/*
 * Plain integer rectangle of position and size that every barcode component extends; the
 * parameterless constructor gives an empty box at the origin.
 */
namespace Barcodes
{
    internal class Box
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public Box()
        {
            this.x = 0;
            this.y = 0;
            this.width = 0;
            this.height = 0;
        }

        public Box(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
