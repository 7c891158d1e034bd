using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;

namespace BarcodeLib.Barcode
{
    /// <summary>
    /// Used to convert barcode paramters to inner type.
    /// </summary>
    public class BarcodeUtils
    {
        /// <summary>
        /// Convert UnitOfMeasure enum to int.
        /// </summary>
        public static int getBarcodeInnerUOM(UnitOfMeasure uom)
        {
            // A value cast from an out-of-range number, such as (UnitOfMeasure)7, falls back to
            // pixels instead of throwing.
            switch (uom)
            {
                case UnitOfMeasure.PIXEL:
                    return BarcodeCore.BarcodeConstants.UOM_PIXEL;

                case UnitOfMeasure.CM:
                    return BarcodeCore.BarcodeConstants.UOM_CM;

                case UnitOfMeasure.INCH:
                    return BarcodeCore.BarcodeConstants.UOM_INCH;

                default:
                    return BarcodeCore.BarcodeConstants.UOM_PIXEL;
            }
        }

        /// <summary>
        /// Convert RotateOrientation enum to int.
        /// </summary>
        public static int getBarcodeInnerRotate(RotateOrientation rotate)
        {
            // An undefined value draws unrotated rather than failing.
            switch (rotate)
            {
                case RotateOrientation.BottomFacingDown:
                    return BarcodeCore.BarcodeConstants.ANGLE_0;

                case RotateOrientation.BottomFacingRight:
                    return BarcodeCore.BarcodeConstants.ANGLE_90;

                case RotateOrientation.BottomFacingUp:
                    return BarcodeCore.BarcodeConstants.ANGLE_180;

                case RotateOrientation.BottomFacingLeft:
                    return BarcodeCore.BarcodeConstants.ANGLE_270;

                default:
                    return BarcodeCore.BarcodeConstants.ANGLE_0;
            }
        }

        /// <summary>
        /// parse querystring to string with default value
        /// </summary>
        public static string parseParamterString(NameValueCollection queryString, string[] names, string defaultValue)
        {
            // queryString must not be null once at least one name is given.
            if (names == null || names.Length == 0) return defaultValue;

            // Names are tried in order and the first one present wins, even when its value is
            // empty. A key sent twice comes back from Get as both values joined by a comma.
            for (int n = 0; n < names.Length; n++)
            {
                string value = queryString.Get(names[n]);
                if (value != null) return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// parse querystring to bool with default value
        /// </summary>
        public static bool parseParamterBool(NameValueCollection queryString, string[] names, bool defaultValue)
        {
            // The default turns into "True" or "False", and the lowercasing makes it match "true".
            // Any other text, including "1" or "on", reads as false even when the default is true.
            string value = parseParamterString(queryString, names, defaultValue + "");
            value = value.ToLower();
            if (value.Equals("y") || value.Equals("yes") ||
                value.Equals("t") || value.Equals("true"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// parse querystring to integer with default value
        /// </summary>
        public static int parseParamterInt(NameValueCollection queryString, string[] names, int defaultValue)
        {
            string value = parseParamterString(queryString, names, defaultValue + "");
            value = value.ToLower();
            // A value that is present but not a valid integer also yields the default.
            return Int32.TryParse(value, out int result) ? result : defaultValue;
        }

        /// <summary>
        /// parse querystring to float with default value
        /// </summary>
        public static float parseParamterFloat(NameValueCollection queryString, string[] names, float defaultValue)
        {
            string value = parseParamterString(queryString, names, defaultValue + "");
            value = value.ToLower();
            // The default's text form and TryParse both use the current culture, so the default
            // round-trips. A query value must use that culture's decimal separator.
            return float.TryParse(value, out float result) ? result : defaultValue;
        }

        /// <summary>
        /// parse querystring to byte with default value
        /// </summary>
        public static byte parseParamterByte(NameValueCollection queryString, string[] names, byte defaultValue)
        {
            string value = parseParamterString(queryString, names, defaultValue + "");
            value = value.ToLower();
            // Only 0 to 255 parse. For example, "256" or "-1" returns the default.
            return Byte.TryParse(value, out byte result) ? result : defaultValue;
        }

        /// <summary>
        /// parse querystring to barcode image format with default value
        /// </summary>
        public static ImageFormat parseParamterImageFormat(NameValueCollection queryString, string[] names, ImageFormat defaultValue)
        {
            // A default outside the five known formats becomes "". That text matches nothing, so
            // the default still comes back unchanged.
            string value = parseParamterString(queryString, names, convertImageFormat2String(defaultValue));
            return convertString2ImageFormat(value, defaultValue);
        }

        /// <summary>
        /// convert string to barcode image format, or return default value
        /// </summary>
        public static ImageFormat convertString2ImageFormat(string value, ImageFormat defaultValue)
        {
            // value must not be null. Matching ignores case.
            value = value.ToLower();
            if (value.Equals("gif")) return ImageFormat.Gif;
            if (value.Equals("jpg") || value.Equals("jpeg")) return ImageFormat.Jpeg;
            if (value.Equals("png")) return ImageFormat.Png;
            if (value.Equals("bmp")) return ImageFormat.Bmp;
            if (value.Equals("tiff") || value.Equals("tif")) return ImageFormat.Tiff;

            return defaultValue;
        }

        /// <summary>
        /// convert barcode image format to string
        /// </summary>
        public static string convertImageFormat2String(ImageFormat format)
        {
            // == compares references, so only the static ImageFormat instances match. Any other
            // instance returns "", even one with the same Guid.
            if (format == ImageFormat.Gif) return "gif";
            // "jpg" and "tif" are chosen because convertString2ImageFormat accepts both back.
            if (format == ImageFormat.Jpeg) return "jpg";
            if (format == ImageFormat.Png) return "png";
            if (format == ImageFormat.Bmp) return "bmp";
            if (format == ImageFormat.Tiff) return "tif";

            return "";
        }

        /// <summary>
        /// parse querystring to barcode font with default value
        /// 
        /// format: name|size|style
        /// example: Arial|10.5|Bold, Italic, Underline
        /// note: style separator can use ',' or space
        /// </summary>
        public static Font parseFont(string value, Font defaultFont)
        {
            if (value == null || value.Length == 0) return defaultFont;

            try
            {
                string[] attributes = value.Split('|');
                // Split never returns null. Exactly three parts are required, so "Arial|10"
                // returns the default font.
                if (attributes == null || attributes.Length != 3)
                {
                    return defaultFont;
                }

                string name = attributes[0];
                float size = defaultFont.Size;
                FontStyle style = defaultFont.Style;
                Font font = new Font(defaultFont, defaultFont.Style);
                font.Dispose();

                if (name.Trim().Equals(""))
                    name = defaultFont.Name;

                if (attributes[1].Trim().Equals(""))
                    size = defaultFont.Size;
                else
                    size = float.Parse(attributes[1].Trim());

                if (attributes[2].Trim().Equals(""))
                    style = defaultFont.Style;
                else
                    style = parseFontStyle(attributes[2], defaultFont.Style);

                return new Font(name, size, style);
            }
            catch (Exception)
            {
                // Any failure returns the caller's own defaultFont instance. A size of zero or
                // less makes the Font constructor throw and lands here.
                return defaultFont;
            }
        }

        /// <summary>
        /// This produces name|size|style with a trailing comma, e.g. "Arial|10.5|Bold,Italic,".
        /// parseFontStyle ignores the empty last entry. Strikeout is never written, so it does not
        /// survive a round trip.
        /// </summary>
        private static string convertFont2String(Font font)
        {
            if (font == null) return "";

            string sep = "|";
            string value = font.Name + sep;
            value += font.Size + sep;
            bool hasStyle = false;
            if (font.Bold)
            {
                value += "Bold,";
                hasStyle = true;
            }
            if (font.Italic)
            {
                value += "Italic,";
                hasStyle = true;
            }
            if (font.Underline)
            {
                value += "Underline,";
                hasStyle = true;
            }

            if (!hasStyle)
                value += "Regular";

            return value;
        }

        private static FontStyle parseFontStyle(string value, FontStyle defaultStyle)
        {
            FontStyle style = FontStyle.Regular;
            // Splitting on both separators turns "Bold, Italic" into "Bold", "", "Italic". The
            // empty entry and unknown words match no case and are skipped.
            string[] strStyles = value.Split(new char[] { ',', ' ' });
            foreach (string strStyle in strStyles)
            {
                // The lowercasing makes matching case-insensitive.
                switch (strStyle.ToLower())
                {
                    case "bold":
                    case "Bold":
                        style |= FontStyle.Bold;
                        break;

                    case "italic":
                    case "Italic":
                        style |= FontStyle.Italic;
                        break;

                    case "underline":
                    case "Underline":
                        style |= FontStyle.Underline;
                        break;

                    case "strikeout":
                    case "Strikeout":
                        style |= FontStyle.Strikeout;
                        break;

                    case "regular":
                    case "Regular":
                        // This clears the flags gathered so far, so order matters. For example,
                        // "Bold Regular Italic" gives Italic only.
                        style = FontStyle.Regular;
                        break;
                }
            }

            return style;
        }

        /// <summary>
        /// convert string to byte array
        /// </summary>
        public static byte[] StringToByteArray(string str)
        {
            if (str == null || str.Length == 0) return new byte[0];

            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            // ASCII replaces every character above 127 with '?' (63).
            return encoding.GetBytes(str);
        }

        /// <summary>
        /// convert string to integer array
        /// </summary>
        public static int[] StringToIntArray(string str)
        {
            byte[] bytes = StringToByteArray(str);
            // Each byte widens to an int, so every entry is in the range 0 to 127.
            int[] data = new int[bytes.Length];
            for (int n = 0; n < data.Length; n++)
                data[n] = bytes[n];
            return data;
        }

        /// <summary>
        /// convert char bytes to string
        /// </summary>
        public static string ByteArrayToString(byte[] data)
        {
            if (data == null || data.Length == 0) return "";

            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            // Bytes above 127 decode as '?'.
            return encoding.GetString(data);
        }

        /// <summary>
        /// convert DPI to pixel per centimeter
        /// DPI = inch
        /// PPC = centimeter
        /// 1 inch = 2.54 centimeter
        /// </summary>
        public static float convertDPI2PPC(int dpi)
        {
            // For example, 96 dpi / 2.54 gives about 37.795 pixels per cm.
            return (float)(((double)dpi) / 2.54d);
        }

        /// <summary>
        /// Convert between pixels and defined unit of measure
        /// Return real pixel size
        /// </summary>
        /// <param name="from">from unit of measure, the size is input for convertion</param>
        /// <param name="to">to unit of measure</param>
        /// <param name="size">input size</param>
        /// <param name="resolution">DPI, how many pixel for 1 inch</param>
        /// <param name="allow0">return 0 for input 0, otherwise return 1 for input 0</param>
        public static float getSize(UnitOfMeasure from, UnitOfMeasure to, float size, int resolution, bool allow0)
        {
            // Same units return the input unchanged, with no truncation and no allow0 clamp, even
            // for pixels.
            if (from == to)
                return size;

            float outSize;
            if (from == UnitOfMeasure.CM)
            {
                if (to == UnitOfMeasure.INCH)
                    outSize = size / ((float)2.54);
                else
                    //to==PIXEL)
                    outSize = getSizePixelfromCM(resolution, size, allow0);
            }
            else if (from == UnitOfMeasure.INCH)
            {
                if (to == UnitOfMeasure.CM)
                    outSize = size * ((float)2.54);
                else
                    //to==PIXEL)
                    outSize = getSizePixelfromInch(resolution, size, allow0);
            }
            else //from==PIXEL
            {
                // Results in cm or inches stay fractional and ignore allow0. resolution must be
                // positive, because 0 gives infinity or NaN.
                float ppc = convertDPI2PPC(resolution);
                if (to == UnitOfMeasure.CM)
                    outSize = size / ppc;
                else
                    //to==INCH)
                    outSize = size / resolution;
            }

            return outSize;
        }

        /// <summary>
        /// Converts pixel to integer pixel, maybe 0
        /// </summary>
        public static int getSizePixelfromPixel(float pixel, bool allow0)
        {
            // A negative value is lifted to 1 when allow0 is false. Otherwise the cast truncates
            // toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
            if (!allow0 && pixel < 1) return 1;

            return (int)pixel;
        }

        /// <summary>
        /// convert 'centimeter' to 'pixel'
        /// </summary>
        public static int getSizePixelfromCM(int resolution, float sizeCM, bool allow0)
        {
            float ppc = convertDPI2PPC(resolution);
            int sizePixel = (int)(sizeCM * ppc);
            if (!allow0 && sizePixel < 1) sizePixel = 1;

            return sizePixel;
        }

        /// <summary>
        /// convert 'inch' to 'pixel'
        /// </summary>
        public static int getSizePixelfromInch(int resolution, float sizeInch, bool allow0)
        {
            float sizeCM = (float)(2.54 * sizeInch);
            return getSizePixelfromCM(resolution, sizeCM, allow0);
        }

        /// <summary>
        /// convert 'pixel' to 'centimeter'
        /// </summary>
        public static float getSizeCM(int resolution, int sizePixel)
        {
            float ppc = convertDPI2PPC(resolution);
            // For example, 37 pixels at 96 dpi is about 0.979 cm.
            return (float)(sizePixel * 1.0d / ppc);
        }

        /// <summary>
        /// Convert a default setting given in pixels to the unit of measure
        /// </summary>
        public static float getDefaultSetting(float pixelValue, int resolution, UnitOfMeasure uom)
        {
            // allow0 is true, so a 0 default stays 0. With uom PIXEL the value comes back
            // unchanged.
            return getSize(UnitOfMeasure.PIXEL, uom, pixelValue, resolution, true);
        }

        /// <summary>
        /// get system pixel per inch setting
        /// Horizontal       
        /// </summary>
        public static float getSystemResolution()
        {
            // A new GDI+ bitmap reports the display resolution, e.g. 96. The using block disposes
            // it once the value is read.
            using (Bitmap image = new System.Drawing.Bitmap(1000, 1000))
                return image.HorizontalResolution;
        }
    }
}
