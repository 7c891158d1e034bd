/*
 * Checks the linear symbologies by drawing each one through BarcodeCore.BarcodeRenderer with the
 * Render helper and then testing the bitmap in one of two ways. One way decodes it with ZXing and
 * compares the decoded text. The other reduces a pixel row to a string of 1s and 0s and compares
 * it with a fixed reference pattern. The local Draw sets bar width 1 before any per-case setup, so
 * one pixel column is one module unless a case overrides it. HumanReadableText reads the printed
 * text out of private fields by reflection, so it depends on the field names barcodeAdapter and
 * textLayer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using Xunit;
using ZXing;

namespace BarcodeLib.Tests
{
    /// <summary>
    /// Linear symbologies drawn through the engine: Codabar, Code 11, 2 of 5 family,
    /// Code 39 (Extended), Code 93, Code 128, GS1-128 and MSI Plessey.
    /// </summary>
    public class LinearTests
    {
        /// <summary>
        /// Runs the defaults first and the caller's setup last, so a setup can override bar width
        /// or height. A null setup keeps the defaults. Bar width 1 is what lets Modules read one
        /// character per module.
        /// </summary>
        static Bitmap Draw(int type, string data, Action<BarcodeCore.BarcodeRenderer> setup = null)
        {
            return Render.Draw(type, data, r =>
            {
                r.setBarWidth(1);
                r.setBarHeight(40);
                setup?.Invoke(r);
            });
        }

        // One pixel row of the bars as 1 (dark) and 0 (light), trimmed of the light margins
        static string Modules(Bitmap image, int y = 0)
        {
            // Only the red channel is compared with 128, so a column counts as dark when its red
            // value is below 128. Trim('0') strips the light margins at both ends but keeps the
            // inner spaces. For example, columns light, dark, light, dark, light give "01010" and
            // then "101". A row with no dark pixel gives an empty string.
            var row = new StringBuilder();
            for (int x = 0; x < image.Width; x++)
            {
                row.Append(image.GetPixel(x, y).R < 128 ? '1' : '0');
            }
            return row.ToString().Trim('0');
        }

        static bool IsDark(Bitmap image, int x, int y)
        {
            // Uses the same red-below-128 threshold as Modules, so both helpers agree on what is
            // dark.
            return image.GetPixel(x, y).R < 128;
        }

        // The text line the painter lays under the bars
        static string HumanReadableText(int type, string data, Action<BarcodeCore.BarcodeRenderer> setup)
        {
            // Exception mode 1 is set before the caller's setup, so a setup could change it.
            var renderer = new BarcodeCore.BarcodeRenderer();
            renderer.setType(type);
            renderer.setData(data);
            renderer.setExceptionMode(1);
            setup(renderer);
            // The private fields are read only after renderBarcode, so they hold the text of this
            // render.
            renderer.renderBarcode();
            const BindingFlags field = BindingFlags.NonPublic | BindingFlags.Instance;
            // If a field is renamed, GetField returns null and the next call throws
            // NullReferenceException instead of failing an assertion.
            object painter = typeof(BarcodeCore.BarcodeRenderer).GetField("barcodeAdapter", field).GetValue(renderer);
            var layer = (Barcodes.TextLayer)typeof(Barcodes.BarcodeRenderer).GetField("textLayer", field).GetValue(painter);
            // Only the first text string of the layer is returned.
            return layer.textStrs[0].textStr;
        }

        /// <summary>
        /// In the last case, 13 digits drawn as type 18 decode as 14 digits ending in 1, which fits
        /// the GS1 mod-10 check. Weighting the digits 3,1,3… from the right gives a sum of 109, and
        /// (10 − 109 mod 10) mod 10 = 1.
        /// </summary>
        [Theory]
        [InlineData(0, "123456", BarcodeFormat.CODABAR, "123456")]
        [InlineData(3, "CODE 39-$/+%.", BarcodeFormat.CODE_39, "CODE 39-$/+%.")]
        [InlineData(5, "Code 93 full ascii!", BarcodeFormat.CODE_93, "Code 93 full ascii!")]
        [InlineData(22, "Auto 128 0123456789", BarcodeFormat.CODE_128, "Auto 128 0123456789")]
        [InlineData(23, "SET A\t128", BarcodeFormat.CODE_128, "SET A\t128")]
        [InlineData(24, "Set b {128}", BarcodeFormat.CODE_128, "Set b {128}")]
        [InlineData(25, "12345678", BarcodeFormat.CODE_128, "12345678")]
        [InlineData(19, "123456", BarcodeFormat.ITF, "123456")]
        [InlineData(18, "1234567890123", BarcodeFormat.ITF, "12345678901231")]
        public void DrawsTheDataThatDecodes(int type, string data, BarcodeFormat format, string expected)
        {
            Result result = Render.Read(Draw(type, data), format);
            Assert.NotNull(result);
            Assert.Equal(expected, result.Text);
        }

        /// <summary>
        /// Control characters, CR LF and characters above 127 must come back unchanged from type
        /// 22.
        /// </summary>
        [Theory]
        [InlineData("Set B \u0085 ctrl")]
        [InlineData("Line\r\n\u00e9t\u00e9 \u00e0\u00ff")]
        public void Code128ExtendedCharactersDecodeAsLatin1(string data)
        {
            Result result = Render.Read(Draw(22, data), BarcodeFormat.CODE_128);
            Assert.NotNull(result);
            Assert.Equal(data, result.Text);
        }

        [Theory]
        [InlineData(3, "AB-12", false)]
        [InlineData(3, "AB-12", true)]
        [InlineData(4, "Full ASCII: a~z\t@", false)]
        [InlineData(4, "Full ASCII: a~z\t@", true)]
        public void Code39CheckIsMod43OverTheDrawnCharacters(int type, string data, bool addCheckSum)
        {
            // With the check-digit hint, the reader checks the mod 43 character and strips it, so
            // equal text shows the drawn check was right. For "AB-12" the values are A=10, B=11,
            // -=36, 1 and 2, a sum of 60. Then 60 mod 43 = 17, which is 'H'. For type 4, the check
            // is taken over the Code 39 characters actually drawn, not over the input.
            var hints = new Dictionary<DecodeHintType, object>
            {
                { DecodeHintType.USE_CODE_39_EXTENDED_MODE, type == 4 },
                { DecodeHintType.ASSUME_CODE_39_CHECK_DIGIT, addCheckSum }
            };
            Result result = Render.Read(Draw(type, data, r => r.setAddCheckSum(addCheckSum)), BarcodeFormat.CODE_39, false, hints);
            Assert.NotNull(result);
            Assert.Equal(data, result.Text);
        }

        [Theory]
        [InlineData("(10)ABC123(21)XYZ", "]C110ABC123\u001d21XYZ")]
        [InlineData("(01)12345678901231(10)AB12(17)200101", "]C10112345678901231" + "10AB12\u001d17200101")]
        public void Gs1128StartsWithFnc1AndSeparatesVariableLengthFields(string data, string expected)
        {
            var hints = new Dictionary<DecodeHintType, object> { { DecodeHintType.ASSUME_GS1, true } };
            Result result = Render.Read(Draw(26, data), BarcodeFormat.CODE_128, false, hints);
            Assert.NotNull(result);
            Assert.Equal(expected, result.Text);
            Assert.Equal("]C1", result.ResultMetadata[ResultMetadataType.SYMBOLOGY_IDENTIFIER]);
        }

        [Fact]
        public void Gs1128DrawsTheFnc1MarkerAsCodeword102()
        {
            // The two codeword arrays differ only in the fourth slot. The marked value there must
            // draw exactly the same module widths as codeword 102.
            var encoder = new App.Barcodes.Gs1128Encoder();
            Barcodes.BarElement[] marked = encoder.translate(new[] { 105, 102, 10, 0x1a0120, 12, 50 });
            Barcodes.BarElement[] plain = encoder.translate(new[] { 105, 102, 10, 102, 12, 50 });
            Assert.Equal(plain.Length, marked.Length);
            for (int i = 0; i < plain.Length; i++)
            {
                Assert.Equal(plain[i].getModuleWidth(), marked[i].getModuleWidth());
            }
        }

        [Theory]
        [InlineData('B', 'D', "B123D")]
        [InlineData('E', 'C', "A123C")]
        public void CodabarStartAndStopComeFromTheOptions(char start, char stop, string expected)
        {
            // The hint makes the reader keep the start and stop characters in its text. In the
            // second case, start 'E' comes back as 'A', so a start character the symbology does
            // not accept falls back to 'A'.
            var hints = new Dictionary<DecodeHintType, object> { { DecodeHintType.RETURN_CODABAR_START_END, true } };
            Bitmap image = Draw(0, "123", r => { r.setStartChar(start); r.setStopChar(stop); });
            Assert.Equal(expected, Render.Read(image, BarcodeFormat.CODABAR, false, hints).Text);
        }

        // Expected modules from zint 2.11.1 (--dump): -b 1 --vers=1, -b 1, -b 7, -b 22, -b 21, -b 47 --vers=0/1/3/2/4
        [Theory]
        [InlineData(1, "123-45", 2f, "1011001011010110100101101100101010110101011011011011010110110101011001")]
        [InlineData(1, "0123456789", 2f, "101100101010110110101101001011011001010101101101101101010011010101001101101001011010101010110110010101011001")]
        [InlineData(2, "123456", 3f, "1110111010111010101011101011101010111011101110101010101011101011101110101110101010111011101010111010111")]
        [InlineData(20, "12345123456", 3f, "101011101000101011100011101110100010100011100010111010100010001110001010111010001011100010111010001110111010100011101")]
        [InlineData(21, "1234512312312", 3f, "101011101000101011100011101110100010100011100010111010100010001110001010111011101000101011100011100011101010100010001110100010111011101")]
        [InlineData(31, "1234", 2f, "1101001001001101001001101001001001101101001101001001001")]
        [InlineData(32, "1234", 2f, "1101001001001101001001101001001001101101001101001001001101001001001")]
        [InlineData(33, "12345678", 2f, "1101001001001101001001101001001001101101001101001001001101001101001101101001001101101101101001001001001101001101001")]
        [InlineData(34, "1234", 2f, "1101001001001101001001101001001001101101001101001001001101001001101001001001001")]
        [InlineData(35, "1234", 2f, "1101001001001101001001101001001001101101001101001001001001101101001001001001001")]
        [InlineData(33, "6", 2f, "1101001101101001001001001101001001001001001")]
        [InlineData(35, "6", 2f, "1101001101101001001001001101001001001001001101101001001")]
        public void MatchesTheReferencePattern(int type, string data, float wideNarrowRatio, string expected)
        {
            // With bar width 1, the ratio sets how many pixels a wide element takes. At ratio 3, a
            // wide bar is drawn as "111", which shows up in the type 2 and type 20/21 patterns.
            Assert.Equal(expected, Modules(Draw(type, data, r => r.setWideNarrowRatio(wideNarrowRatio))));
        }

        [Fact]
        public void WideNarrowRatioOutsideTwoToThreeFallsBackToTwo()
        {
            // Ratio 4 must draw the same modules as ratio 2.
            Assert.Equal(Modules(Draw(3, "A", r => r.setWideNarrowRatio(2))), Modules(Draw(3, "A", r => r.setWideNarrowRatio(4))));
        }

        [Fact]
        public void IntervalRatioWidensTheGapBetweenCode39Characters()
        {
            // The four 12-module groups are the start '*', A, B and the stop '*'. At interval
            // ratio 2, each gap between them is two light modules, "00".
            Assert.Equal("100101101101" + "00" + "110101001011" + "00" + "101101001011" + "00" + "100101101101",
                Modules(Draw(3, "AB", r => r.setIntervalWidthRatio(2))));
        }

        /// <summary>
        /// "*ABL*" carries the mod 43 check: A=10 plus B=11 gives 21, which is 'L'. For extended
        /// "ab", each letter is drawn as '+' followed by a capital. That gives 41+10+41+11 = 103,
        /// and 103 mod 43 = 17, which is 'H'. Types 32 and 35 show check digits even when
        /// addCheckSum is false, and only showCheckSum hides them. For 32, "1234" gets 4: doubling
        /// every other digit from the right gives 8+3+4+1 = 16, so the check digit is 4.
        /// </summary>
        [Theory]
        [InlineData(3, "AB", true, true, true, "*ABL*")]
        [InlineData(3, "AB", true, false, false, "AB")]
        [InlineData(3, "AB", false, true, false, "AB")]
        [InlineData(4, "ab", true, true, true, "*abH*")]
        [InlineData(32, "1234", false, true, true, "12344")]
        [InlineData(35, "6", false, true, true, "6106")]
        [InlineData(35, "6", false, false, true, "6")]
        public void TextShowsCheckAndStartStopAsSet(int type, string data, bool addCheckSum, bool showCheckSum, bool showStartStop, string expected)
        {
            Assert.Equal(expected, HumanReadableText(type, data, r =>
            {
                r.setAddCheckSum(addCheckSum);
                r.setShowCheckSumChar(showCheckSum);
                r.setShowStartStopInText(showStartStop);
            }));
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public void Itf14BearerBarsFrameOrTopAndBottom(int bearerBar, bool sides)
        {
            Bitmap image = Draw(18, "1234567890123", r =>
            {
                r.setBearerBar(bearerBar);
                r.setBearerBarHori(5);
                r.setBearerBarVert(4);
            });
            // Modules trims only light columns, so a row equals this string only if every pixel in
            // it is dark.
            string fullRow = new string('1', image.Width);
            // With these settings, row 3 lies in the top bearer and row 44 (4 + bar height 40) in
            // the bottom bearer. Row 4 is the first row of the bars, so it must not be solid.
            Assert.Equal(fullRow, Modules(image, 3));
            Assert.Equal(fullRow, Modules(image, 4 + 40));
            Assert.NotEqual(fullRow, Modules(image, 4));
            // Columns 4 and Width−5 are dark at mid-height only when mode 1 draws side bearers.
            // Mode 2 leaves them light.
            Assert.Equal(sides, IsDark(image, 4, 20) && IsDark(image, image.Width - 5, 20));
            // The bearers must not stop decoding, and the check digit is added as in the decode
            // cases.
            Assert.Equal("12345678901231", Render.Read(image, BarcodeFormat.ITF).Text);
        }

        [Fact]
        public void BarWidthAndHeightSizeTheBarsWithoutText()
        {
            // The reference row uses bar width 1, and the text is hidden in both images so the
            // height counts only the bars.
            string narrow = Modules(Draw(5, "W", r => r.setShowText(false)));
            Bitmap image = Draw(5, "W", r => { r.setShowText(false); r.setBarWidth(2); r.setBarHeight(30); });
            Assert.Equal(30, image.Height);
            // Doubling the bar width doubles every module. Replacing "1" first is safe because
            // "11" adds no zeros, so "101" becomes "110011". Row 29 is the last row of a 30-pixel
            // image.
            Assert.Equal(narrow.Replace("1", "11").Replace("0", "00"), Modules(image, 29));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void RotationTurnsTheImage(int rotate)
        {
            Bitmap upright = Draw(24, "Turn");
            Bitmap image = Draw(24, "Turn", r => r.setRotate(rotate));
            // Quarter turns (1 and 3) swap width and height, while a half turn (2) keeps the
            // width. The turned image must still decode.
            Assert.Equal(rotate == 2 ? upright.Width : upright.Height, image.Width);
            Assert.Equal("Turn", Render.Read(image, BarcodeFormat.CODE_128).Text);
        }

        [Theory]
        [InlineData(0, "A123A")]
        [InlineData(1, "12A")]
        [InlineData(3, "abc")]
        [InlineData(4, "caf\u00e9")]
        [InlineData(25, "12A4")]
        [InlineData(25, "123")]
        [InlineData(18, "123")]
        [InlineData(31, "12a")]
        [InlineData(22, "")]
        public void DataOutsideTheSymbologyTakesTheErrorPath(int type, string data)
        {
            // In the default exception mode, bad data throws BarcodeException.
            Assert.Throws<BarcodeCore.BarcodeException>(() => Draw(type, data));
            // Mode 2 returns an image instead of throwing, and no 1D format may be found in it.
            Bitmap message = Draw(type, data, r => r.setExceptionMode(2));
            Assert.NotNull(message);
            Assert.Null(Render.Read(message, BarcodeFormat.All_1D));
        }
    }
}
