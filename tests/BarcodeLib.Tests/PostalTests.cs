/*
 * Checks the postal codes (types 36 to 39) by measuring bars in the drawn image rather than
 * decoding them. Spans finds each bar's top and bottom row. Bars labels each bar F, A, D or T by
 * whether it reaches the highest top and the lowest bottom of all bars, and the result is compared
 * with reference strings. The OneCode bar translation and the 128-bit number class are also called
 * directly, and bad inputs must throw BarcodeException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Xunit;

namespace BarcodeLib.Tests
{
    /// <summary>
    /// USPS OneCode (36), PLANET (37), POSTNET (38) and RM4SCC (39) through the engine
    /// </summary>
    public class PostalTests
    {
        /// <summary>
        /// Top and bottom row of each bar, left to right, read off the middle of the drawn image
        /// </summary>
        static List<int[]> Spans(Bitmap image)
        {
            // A bar starts at the first column that has a dark pixel after a column with none. Its
            // span is measured on that first column only. Touching bars would merge into one, so a
            // light column must separate them.
            var spans = new List<int[]>();
            bool inBar = false;
            for (int x = 0; x < image.Width; x++)
            {
                int top = -1, bottom = -1;
                for (int y = 0; y < image.Height; y++)
                {
                    if (image.GetPixel(x, y).GetBrightness() < 0.5f)
                    {
                        if (top < 0) top = y;
                        bottom = y;
                    }
                }
                if (top >= 0 && !inBar) spans.Add(new[] { top, bottom });
                inBar = top >= 0;
            }
            return spans;
        }

        /// <summary>
        /// F full, A ascender, D descender (also the short bar of POSTNET and PLANET), T tracker
        /// </summary>
        static string Bars(Bitmap image)
        {
            List<int[]> spans = Spans(image);
            // A bar that reaches both the highest top and the lowest bottom is F. POSTNET and
            // PLANET short bars sit on the baseline, so they come out as D.
            int top = spans.Min(s => s[0]), bottom = spans.Max(s => s[1]);
            var sb = new StringBuilder();
            foreach (int[] s in spans)
            {
                sb.Append(s[0] == top ? (s[1] == bottom ? 'F' : 'A') : (s[1] == bottom ? 'D' : 'T'));
            }
            return sb.ToString();
        }

        static Bitmap Draw(int type, string data, Action<BarcodeCore.BarcodeRenderer> setup = null)
        {
            return Render.Draw(type, data, r =>
            {
                // The text is turned off because its dark pixels would be counted as bars or
                // stretch the spans.
                r.setBarWidth(3);
                r.setBarHeight(40);
                r.setShowText(false);
                setup?.Invoke(r);
            });
        }

        // Expected bars from zint 2.11.1: zint -b 85 (routing after '-'), -b 82, -b 40, -b 70 --dump
        [Theory]
        [InlineData(36, "01234567094987654321", "ATTFATTDTTADTAATTDTDTATTDAFDDFADFDFTFFFFFTATFAAAATDFFTDAADFTFDTDT")]
        [InlineData(36, "0123456709498765432101234", "DTTAFADDTTFTDTFTFDTDDADADAFADFATDDFTAAAFDTTADFAAATDFDTDFADDDTDFFT")]
        [InlineData(36, "01234567094987654321012345678", "ADFTTAFDTTTTFATTADTAAATFTFTATDAAAFDDADATATDTDTTDFDTDATADADTDFFTFA")]
        [InlineData(36, "0123456709498765432101234567891", "AADTFFDFTDADTAADAATFDTDDAAADDTDTTDAFADADDDTFFFDDTTTADFAAADFTDAADA")]
        [InlineData(37, "01234567890", "FDDFFFFFFDDFFDFDFFDDFFDFFDFDFDFFDDFFDFFFDDFFDFDFDFFDDFFFFDFDFF")]
        [InlineData(38, "12345678901", "FDDDFFDDFDFDDFFDDFDDFDFDFDDFFDDFDDDFFDDFDFDFDDFFDDDDDDFFDFDDFF")]
        [InlineData(39, "SN34RD1A", "AFTFTFDTADTAFDTFAFTADTFADTDAFDADAADDAF")]
        public void EachTypeDrawsTheStandardBars(int type, string data, string expected)
        {
            // The OneCode cases cover tracking data with routing of 0, 5, 9 and 11 digits, and
            // each gives a 65-letter string.
            Assert.Equal(expected, Bars(Draw(type, data)));
        }

        [Fact]
        public void ShortTallRatioSetsTheShortBarHeight()
        {
            List<int[]> spans = Spans(Draw(38, "12345", r => r.setShortTallRatio(0.5f)));
            // Heights count both end rows (bottom − top + 1). Ratio 0.5 of the 40-pixel bar height
            // must give short bars of 20 pixels, and only two distinct heights may appear.
            int[] heights = spans.Select(s => s[1] - s[0] + 1).Distinct().OrderBy(h => h).ToArray();
            Assert.Equal(new[] { 20, 40 }, heights);
        }

        [Fact]
        public void OneCodeLastBarHasNoGapAfterIt()
        {
            // The digits are passed as character codes, so '0' becomes 48.
            int[] digits = "01234567094987654321".Select(c => (int)c).ToArray();
            Barcodes.BarElement[] bars = new Gs1Symbologies.ExpandedStackedSymbol().translate(digits);
            // Of the 65 elements, index 63 must be a gap and index 64, the last, must not be.
            Assert.Equal(65, bars.Length);
            Assert.True(bars[63].isInterval());
            Assert.False(bars[64].isInterval());
        }

        [Fact]
        public void OneCodeNumberCarriesBetweenWords()
        {
            // the 128-bit number behind the OneCode codewords, called directly: no OneCode value reaches these cases
            Assert.Equal("0x00000000000000000000000000010000", new Checksum.FixedBigInteger("65536").toString());
            // 65536 = 0x10000, printed as 32 hex digits. Since 1365 × 48 = 65520, the remainder is
            // 16.
            Assert.Equal(16, Checksum.FixedBigInteger.mod(new Checksum.FixedBigInteger("65536"), 1365));
            Checksum.FixedBigInteger top = new Checksum.FixedBigInteger("1" + new string('0', 28), 2);
            Assert.Equal("0x00020000000000000000000000000000", Checksum.FixedBigInteger.Multiply(top, new Checksum.FixedBigInteger(2L)).toString());
        }

        [Theory]
        [InlineData(36, "012345670949876543210")]
        [InlineData(36, "0123456709498765432A")]
        [InlineData(37, "012345678901")]
        [InlineData(38, "123456")]
        [InlineData(38, "1234A")]
        [InlineData(39, "abc123")]
        [InlineData(39, "AB-123")]
        [InlineData(39, "AB\u00c9123")]
        public void WrongInputTakesTheErrorPath(int type, string data)
        {
            // A 21-digit tracking number, a letter in OneCode, 12 PLANET digits, 6 POSTNET digits,
            // and lower case, '-' or É in RM4SCC must each throw.
            Assert.Throws<BarcodeCore.BarcodeException>(() => Render.Draw(type, data));
        }
    }
}
