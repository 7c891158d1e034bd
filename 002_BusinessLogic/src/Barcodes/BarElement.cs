/*
 * Describes one module of a barcode symbol as plain data: whether it is a dark bar, a light space
 * or an invalid cell, which height class it belongs to, and its width, height ratio, interval flag
 * and height. Nothing here computes or checks these values; painting and layout code reads them
 * back through the getters.
 */
namespace Barcodes
{
    internal class BarElement
    {
        // black module
        public const int TYPE_BAR = 0;
        // white module
        public const int TYPE_SPACE = 1;
        // invalid
        public const int TYPE_INVALID = -1;

        // typical one-dimensional barcode
        public const int TYPEEX_NONE = 0;
        // full height
        public const int TYPEEX_FULL = 1;
        // tracker height
        public const int TYPEEX_TRACKER = 2;
        // ascender height
        public const int TYPEEX_ASCENDER = 3;
        // descender height
        public const int TYPEEX_DESCENDER = 4;

        /// <summary>
        /// Holds TYPE_BAR, TYPE_SPACE or TYPE_INVALID, though setType stores any int unchecked.
        /// </summary>
        private int type;
        private int typeEx;
        // the width of a module has
        private float moduleWidth;
        /// <summary>
        /// Paired with typeEx: setAscender, setDescender and setTracker each overwrite both, so the
        /// last of them called decides the height class and ratio.
        /// </summary>
        private float heightRatio;
        private bool interval;
        private float moduleHeight;

        /// <summary>
        /// A new element is a typical one-dimensional dark bar of width 1 and ratio 1, not an
        /// interval, with module height 0 until one is set.
        /// </summary>
        public BarElement()
        {
            type = TYPE_BAR;
            typeEx = TYPEEX_NONE;
            moduleWidth = 1.0f;
            heightRatio = 1.0f;
            interval = false;
            moduleHeight = 0f;
        }

        public void setAscender(float ratio)
        {
            typeEx = TYPEEX_ASCENDER;
            heightRatio = ratio;
        }

        public void setDescender(float ratio)
        {
            typeEx = TYPEEX_DESCENDER;
            heightRatio = ratio;
        }

        public void setTracker(float ratio)
        {
            typeEx = TYPEEX_TRACKER;
            heightRatio = ratio;
        }

        public int getType()
        {
            return type;
        }

        public void setType(int type)
        {
            this.type = type;
        }

        public int getTypeEx()
        {
            return typeEx;
        }

        public void setTypeEx(int typeEx)
        {
            this.typeEx = typeEx;
        }

        public float getModuleWidth()
        {
            return moduleWidth;
        }

        public float getHeightRatio()
        {
            return heightRatio;
        }

        public void setHeightRatio(float heightRatio)
        {
            this.heightRatio = heightRatio;
        }

        public void setModuleWidth(float moduleWidth)
        {
            this.moduleWidth = moduleWidth;
        }

        public bool isInterval()
        {
            return interval;
        }

        public void setInterval(bool interval)
        {
            this.interval = interval;
        }

        public float getModuleHeight()
        {
            return moduleHeight;
        }

        public void setModuleHeight(float moduleHeight)
        {
            this.moduleHeight = moduleHeight;
        }
    }
}
