/*
 * Derives pixel sizes for a font from GDI+ measurements: the measured height of "A" sets the pixel
 * scale, and the family's regular-style design metrics, scaled by it, give the top margin.
 */
namespace Fonts
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;

    internal class FontMetrics
    {
        /// <summary>
        /// The scale times the line spacing cancels back to the measured height, so this returns
        /// that height rounded up: 18.4 becomes 19.
        /// </summary>
        public static int GetFontHeight(Font font)
        {
            float fontPixelHeight = GetFontPixelHeight(font);
            FontFamily fontFamily = font.FontFamily;
            FontStyle regular = FontStyle.Regular;
            double scale = fontPixelHeight / ((double) fontFamily.GetLineSpacing(regular));
            return (int) Math.Ceiling(scale * fontFamily.GetLineSpacing(regular));
        }

        /// <summary>
        /// The top margin is line spacing minus em height in design units, scaled to pixels and
        /// rounded up. Metrics come from the regular style whatever the font's own style.
        /// </summary>
        public static int GetFontTopMargin(Font font)
        {
            float fontPixelHeight = GetFontPixelHeight(font);
            FontFamily fontFamily = font.FontFamily;
            FontStyle regular = FontStyle.Regular;
            double scale = fontPixelHeight / ((double) fontFamily.GetLineSpacing(regular));
            double topMargin = fontFamily.GetLineSpacing(regular) - fontFamily.GetEmHeight(regular);
            return (int) Math.Ceiling(scale * topMargin);
        }

        /// <summary>
        /// Measures on a temporary 100 by 100 bitmap, so no screen or form is needed.
        /// </summary>
        private static float GetFontPixelHeight(Font font)
        {
            Image image = new Bitmap(100, 100, PixelFormat.Format32bppArgb);
            Graphics graphics = Graphics.FromImage(image);
            SizeF size = graphics.MeasureString("A", font);
            graphics.Dispose();
            image.Dispose();
            return size.Height;
        }
    }
}
