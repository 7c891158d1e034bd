using System.Drawing;

namespace BarcodeCore
{
    /// <summary>
    /// A general utility that handles and performs common unit calculation and 
    /// conversion value retrieval required by the Barcode Package.
    /// 
    /// Generally Speaking:
    ///  ONE INCH == 2.54 CM
    /// </summary>
    /// 
    internal class UnitConverter
    {

        /// <summary>
        /// Unit codes taken by getSize; any value other than CM or Inch is treated as pixels there.
        /// </summary>
        public static int UnitOfMeasure_Pixel = 0;
        public static int UnitOfMeasure_CM = 1;
        public static int UnitOfMeasure_Inch = 2;


        /// <summary>
        /// Truncates, so 300 dpi gives 118 rather than 118.11, and a round trip through
        /// convertPPC2DPI gives 299.
        /// </summary>
        public static int convertDPI2PPC(int dpi)
        {
            return (int)(dpi / 2.54);
        }

        public static float convertDPI2PPC(float dpi)
        {
            return dpi / 2.54f;
        }

        public static int convertPPC2DPI(int ppc)
        {
            return (int)(ppc * 2.54);
        }

        public static float convertPPC2DPI(float ppc)
        {
            return ppc * 2.54f;
        }

        /// <summary>
        /// Returns size unchanged when from equals to, without the minimum-of-one clamp. Pixel
        /// results from CM or Inch are truncated whole pixels, at least 1 unless allow0. CM or Inch
        /// results from pixels stay fractional and ignore allow0.
        /// </summary>
        public static float getSize(int from, int to,
            float size, int resolution, bool allow0)
        {
            if (from == to)
            {
                return size;
            }
            float ret;
            if (from == UnitOfMeasure_CM)
            {
                // sizeCM is the source
                if (to == UnitOfMeasure_Inch)
                {
                    ret = (size / 2.54f);
                }
                else
                {
                    ret = getSizePixelfromCM(resolution, size, allow0);
                }
            }
            else if (from == UnitOfMeasure_Inch)
            {
                // sizeInch is the source
                if (to == UnitOfMeasure_CM)
                {
                    ret = (size * 2.54f);
                }
                else
                {
                    ret = getSizePixelfromInch(resolution, size, allow0);
                }
            }
            else
            {
                // sizePixel is the source
                float ppc = convertDPI2PPC((float)resolution);
                if (to == UnitOfMeasure_CM)
                {
                    ret = size / ppc;
                }
                else
                {
                    // Pixels divided by dots per inch gives inches, e.g. 600 px at 300 dpi is 2.0.
                    ret = size / resolution;
                }
            }
            return ret;
        }


        public static int getSizePixelfromPixel(float pixel, bool allow0)
        {
            if (!allow0 && pixel < 1)
            {
                return 1;
            }
            return (int)pixel;
        }

        /// <summary>
        /// Truncates rather than rounds, e.g. 0.1 cm at 96 dpi is 3.78 px and becomes 3.
        /// </summary>
        public static int getSizePixelfromCM(int resolution, float sizeCM, bool allow0)
        {
            float ppc = convertDPI2PPC((float)resolution);
            int ret = (int)(sizeCM * ppc);
            if (!allow0 && ret < 1)
            {
                ret = 1;
            }
            return ret;
        }

        public static int getSizePixelfromInch(int resolution, float sizeInch, bool allow0)
        {
            float sizeCM = (float)(2.54 * sizeInch);
            return getSizePixelfromCM(resolution, sizeCM, allow0);
        }

        public static float getSizeCM(int resolution, int sizePixel)
        {
            float ppc = convertDPI2PPC((float)resolution);
            return (float)(sizePixel * 1.0 / ppc);
        }

        public static float getSizeCMfromPixel(int resolution, int sizePixel)
        {
            float ppc = convertDPI2PPC((float)resolution);
            return sizePixel / ppc;
        }

        public static float getSizeInchfromPixel(int resolution, int sizePixel)
        {
            float sizeCM = getSizeCMfromPixel(resolution, sizePixel);
            return sizeCM / 2.54f;
        }

        // Scale the Font Size
        public static Font getScaledFont(Font aFont, int dpi, int uom)
        {
            // Only Inch and CM scale the font. For pixels the same Font instance comes back, so
            // disposing the result also disposes aFont.
            if (uom == UnitOfMeasure_Inch || uom == UnitOfMeasure_CM)
            {
                float size = aFont.SizeInPoints;

                // text size in Inch or CM, point = 1/72 inches
                // dpi is the expected dots per inch
                if (dpi < 72)
                {
                    // text size will never be smaller 
                    // than 72*1 dpi expectation
                    return new Font(aFont.FontFamily, size, aFont.Style);
                }
                // the purpose of +0.5 is simply to get a visual 
                // effect and it is purely heuristical
                double newsize = (double)size * dpi / 72.0 + 0.5;

                // Example: 9 pt at 300 dpi gives 9 * 300 / 72 + 0.5 = 38.0.
                return new Font(aFont.FontFamily, (float)newsize, aFont.Style);
            }

            // otherwise, no effect will take place
            return aFont;
        }
    }
}
