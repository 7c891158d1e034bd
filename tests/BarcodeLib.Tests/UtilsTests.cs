/*
 * Tests that the library's text parsers and converters map input to the right value and fall back
 * to the caller's default when input is missing, unknown or out of range. EnumUtil parsers accept
 * a member name or its number, while BarcodeUtils reads query-string parameters, image format
 * names, font strings, sizes in pixels, centimetres or inches, and text as byte or char codes. One
 * test also checks that BarcodeRenderer reports whether it wrote an image file. Only that test
 * touches disk, and it works in a fresh temporary folder that it deletes.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BarcodeLib.Barcode;
using Xunit;

namespace BarcodeLib.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void EnumUtilParsesNamesAndNumbersOrKeepsTheDefault()
        {
            // The barcode type parser takes no default. 41 is accepted, while 42, a negative
            // number, an unknown name and null all come back as CODE128.
            Assert.Equal(BarcodeType.GS1_DataBarExpandedOmniDirectional, EnumUtil.parseBarcodeType("41"));
            Assert.Equal(BarcodeType.CODE128, EnumUtil.parseBarcodeType("42"));
            Assert.Equal(BarcodeType.CODE128, EnumUtil.parseBarcodeType("-1"));
            Assert.Equal(BarcodeType.CODE128, EnumUtil.parseBarcodeType("code"));
            Assert.Equal(BarcodeType.CODE128, EnumUtil.parseBarcodeType(null));

            // Names match regardless of case ("cm") and numbers select members ("2" is INCH). The
            // unknown and null cases pass the expected value as the default, so they only show
            // that nothing else is produced.
            Assert.Equal(UnitOfMeasure.CM, EnumUtil.parseUnitOfMeasure("cm", UnitOfMeasure.PIXEL));
            Assert.Equal(UnitOfMeasure.INCH, EnumUtil.parseUnitOfMeasure("2", UnitOfMeasure.PIXEL));
            Assert.Equal(UnitOfMeasure.INCH, EnumUtil.parseUnitOfMeasure("mile", UnitOfMeasure.INCH));
            Assert.Equal(UnitOfMeasure.CM, EnumUtil.parseUnitOfMeasure(null, UnitOfMeasure.CM));

            // "3" selects by number. For "90" and "" the expected value is also the default, so
            // those lines only check that no other member results.
            Assert.Equal(RotateOrientation.BottomFacingLeft, EnumUtil.parseRotate("3", RotateOrientation.BottomFacingDown));
            Assert.Equal(RotateOrientation.BottomFacingUp, EnumUtil.parseRotate("90", RotateOrientation.BottomFacingUp));
            Assert.Equal(BearerBar.TopBottom, EnumUtil.parseBearerBars("2", BearerBar.None));
            Assert.Equal(BearerBar.Frame, EnumUtil.parseBearerBars("", BearerBar.Frame));
            Assert.Equal(QRCodeFNC1Mode.SecondPostion, EnumUtil.parseFNC1("2", QRCodeFNC1Mode.NotSupported));
            Assert.Equal(DataMatrixFNC1Mode.FirstPosition, EnumUtil.parseDataMatrixFNC1("1", DataMatrixFNC1Mode.NotSupported));
            Assert.Equal(DataMatrixFNC1Mode.NotSupported, EnumUtil.parseDataMatrixFNC1("x", DataMatrixFNC1Mode.NotSupported));
            // "d" matches the D member. "E" names no start/stop character here, so the default B
            // is returned.
            Assert.Equal(CodabarStartStopChar.D, EnumUtil.parseCodabarStartStop("d", CodabarStartStopChar.A));
            Assert.Equal(CodabarStartStopChar.B, EnumUtil.parseCodabarStartStop("E", CodabarStartStopChar.B));
        }

        /// <summary>
        /// Both data mode parsers share one range. "5" passes through and "8" falls back to default
        /// 0. A negative number, non-numeric text and null all give default 1.
        /// </summary>
        [Theory]
        [InlineData("5", 0, 5)]
        [InlineData("8", 0, 0)]
        [InlineData("-1", 1, 1)]
        [InlineData("five", 1, 1)]
        [InlineData(null, 1, 1)]
        public void EnumUtilNumericModesStayInTheirRange(string value, int defaultValue, int expected)
        {
            // The integer default is cast to each enum, and the result is cast back to compare one
            // expected number against both parsers.
            Assert.Equal(expected, (int)EnumUtil.parseDataMatrixDataMode(value, (DataMatrixEncoding)defaultValue));
            Assert.Equal(expected, (int)EnumUtil.parseQRCodeDataMode(value, (QRCodeEncoding)defaultValue));
        }

        [Fact]
        public void EnumUtilRangesOfEachEnum()
        {
            // Each pair checks the highest number that passes through (29, 4, 8, 3, 40) and that a
            // number just outside the range ("30", "5", "9", "4", "0") does not come back as
            // itself.
            Assert.Equal(DataMatrixFormat.Format_16X48, EnumUtil.parseDataMatrixFormatMode("29", DataMatrixFormat.Format_10X10));
            Assert.Equal(DataMatrixFormat.Format_10X10, EnumUtil.parseDataMatrixFormatMode("30", DataMatrixFormat.Format_10X10));
            Assert.Equal(4, (int)EnumUtil.parsePDF417DataMode("4", 0));
            Assert.Equal(0, (int)EnumUtil.parsePDF417DataMode("5", 0));
            Assert.Equal(8, (int)EnumUtil.parsePDF417ECL("8", 0));
            Assert.Equal(2, (int)EnumUtil.parsePDF417ECL("9", (PDF417ErrorCorrectionLevel)2));
            Assert.Equal(3, (int)EnumUtil.parseQRCodeECL("3", 0));
            Assert.Equal(1, (int)EnumUtil.parseQRCodeECL("4", (QRCodeErrorCorrectionLevel)1));
            Assert.Equal(40, (int)EnumUtil.parseQRCodeVersion("40", (QRCodeVersion)1));
            Assert.Equal(1, (int)EnumUtil.parseQRCodeVersion("0", (QRCodeVersion)1));
        }

        [Fact]
        public void QueryStringParametersTakeTheFirstNameGivenOrTheDefault()
        {
            // One query backs every parameter check. "empty" has a present but empty value, used
            // to show that blanks count as missing.
            var query = new NameValueCollection { { "d", "data" }, { "sum", "Yes" }, { "w", "3" }, { "h", "1.5" }, { "b", "200" }, { "fmt", "JPEG" }, { "empty", "" } };
            // Names are tried in array order. "data" is absent, so the value under "d" is used.
            // With an empty name list the default is returned.
            Assert.Equal("data", BarcodeUtils.parseParamterString(query, new[] { "data", "d" }, "none"));
            Assert.Equal("none", BarcodeUtils.parseParamterString(query, new[] { "missing" }, "none"));
            Assert.Equal("none", BarcodeUtils.parseParamterString(query, new string[0], "none"));
            // "Yes" reads as true. "d" holds "data", which gives false even though the default is
            // true, so a present value overrides the default.
            Assert.True(BarcodeUtils.parseParamterBool(query, new[] { "sum" }, false));
            Assert.False(BarcodeUtils.parseParamterBool(query, new[] { "d" }, true));
            Assert.True(BarcodeUtils.parseParamterBool(query, new[] { "missing" }, true));
            Assert.Equal(3, BarcodeUtils.parseParamterInt(query, new[] { "w" }, 1));
            Assert.Equal(7, BarcodeUtils.parseParamterInt(query, new[] { "missing" }, 7));
            Assert.Equal(1.5f, BarcodeUtils.parseParamterFloat(query, new[] { "h" }, 1f));
            Assert.Equal(2.5f, BarcodeUtils.parseParamterFloat(query, new[] { "missing" }, 2.5f));
            // The byte reader accepts 200, which is above the signed byte range but inside a
            // byte's 0 to 255.
            Assert.Equal(200, BarcodeUtils.parseParamterByte(query, new[] { "b" }, 1));
            Assert.Equal(9, BarcodeUtils.parseParamterByte(query, new[] { "missing" }, 9));
            Assert.Equal(ImageFormat.Jpeg, BarcodeUtils.parseParamterImageFormat(query, new[] { "fmt" }, ImageFormat.Png));
            Assert.Equal(ImageFormat.Gif, BarcodeUtils.parseParamterImageFormat(query, new[] { "missing" }, ImageFormat.Gif));
            Assert.Equal(ImageFormat.Bmp, BarcodeUtils.parseParamterImageFormat(query, new[] { "empty" }, ImageFormat.Bmp));
        }

        [Fact]
        public void ImageFormatNamesConvertBothWays()
        {
            // Upper-case "TIF" maps to Tiff, and the unsupported "webp" gives the default. In
            // reverse, Jpeg is named "jpg", and Emf has no name, so it yields an empty string.
            Assert.Equal(ImageFormat.Tiff, BarcodeUtils.convertString2ImageFormat("TIF", ImageFormat.Png));
            Assert.Equal(ImageFormat.Png, BarcodeUtils.convertString2ImageFormat("webp", ImageFormat.Png));
            Assert.Equal("jpg", BarcodeUtils.convertImageFormat2String(ImageFormat.Jpeg));
            Assert.Equal("tif", BarcodeUtils.convertImageFormat2String(ImageFormat.Tiff));
            Assert.Equal("", BarcodeUtils.convertImageFormat2String(ImageFormat.Emf));
        }

        [Fact]
        public void RenderingToAFileReportsWhetherTheFileWasWritten()
        {
            // the default exception mode embeds the message instead of throwing
            var renderer = new BarcodeCore.BarcodeRenderer();
            // Type 22 is passed as a raw engine number, not through the BarcodeType enum.
            renderer.setType(22);
            renderer.setData("ABC");
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                // The path overload returns a bool rather than an image. A true result must come
                // with a non-empty file on disk.
                Assert.True(renderer.renderBarcode(Path.Combine(folder, "written.png")));
                Assert.True(new FileInfo(Path.Combine(folder, "written.png")).Length > 0);
                // The "missing" subfolder is never created, so the write fails. The call reports
                // that as false rather than throwing.
                Assert.False(renderer.renderBarcode(Path.Combine(folder, "missing", "unwritten.png")));
            }
            finally
            {
                // The recursive delete sits in finally so that the temp folder is removed even
                // when an assert fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FontStringsGiveSizeAndStyleOrTheDefaultFont()
        {
            var defaultFont = new Font("Arial", 9f, FontStyle.Underline);
            // Font strings are "name|size|style", and the style text is parsed as comma-separated
            // FontStyle flags.
            Font font = BarcodeUtils.parseFont("Arial|10.5|Bold, Italic", defaultFont);
            Assert.Equal(10.5f, font.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, font.Style);
            // An empty name and an empty style still build a font from the size. The style comes
            // from the default font, hence Underline.
            font = BarcodeUtils.parseFont("|12|", defaultFont);
            Assert.Equal(12f, font.Size);
            Assert.Equal(FontStyle.Underline, font.Style);
            // Assert.Same requires the very default instance back when the style field is absent,
            // the size is not a number, or the string is empty.
            Assert.Same(defaultFont, BarcodeUtils.parseFont("Arial|12", defaultFont));
            Assert.Same(defaultFont, BarcodeUtils.parseFont("Arial|big|Bold", defaultFont));
            Assert.Same(defaultFont, BarcodeUtils.parseFont("", defaultFont));
        }

        [Fact]
        public void SizesConvertBetweenUnits()
        {
            // 254 dpi is 100 pixels per centimetre
            Assert.Equal(100, BarcodeUtils.convertDPI2PPC(254));
            // At 72 dpi there are 72 / 2.54 = 28.3465 pixels per centimetre.
            Assert.Equal(28.3465, BarcodeUtils.convertDPI2PPC(72), 4);
            // At 254 dpi (100 px per cm): 200 px is 2 cm, 127 px is 0.5 inch and 1.5 cm is 150 px.
            Assert.Equal(2f, BarcodeUtils.getSize(UnitOfMeasure.PIXEL, UnitOfMeasure.CM, 200, 254, true));
            Assert.Equal(0.5f, BarcodeUtils.getSize(UnitOfMeasure.PIXEL, UnitOfMeasure.INCH, 127, 254, true));
            Assert.Equal(150f, BarcodeUtils.getSize(UnitOfMeasure.CM, UnitOfMeasure.PIXEL, 1.5f, 254, true));
            Assert.Equal(254f, BarcodeUtils.getSize(UnitOfMeasure.INCH, UnitOfMeasure.PIXEL, 1f, 254, true));
            Assert.Equal(2.54f, BarcodeUtils.getSize(UnitOfMeasure.INCH, UnitOfMeasure.CM, 1f, 254, true), 4);
            Assert.Equal(1f, BarcodeUtils.getSize(UnitOfMeasure.CM, UnitOfMeasure.INCH, 2.54f, 254, true), 4);
            Assert.Equal(7f, BarcodeUtils.getSize(UnitOfMeasure.CM, UnitOfMeasure.CM, 7f, 254, true));

            // The last flag controls sub-pixel results. 0.001 cm is 0.1 px, which gives 0 when the
            // flag is true and is raised to 1 when it is false.
            Assert.Equal(0f, BarcodeUtils.getSize(UnitOfMeasure.CM, UnitOfMeasure.PIXEL, 0.001f, 254, true));
            Assert.Equal(1f, BarcodeUtils.getSize(UnitOfMeasure.CM, UnitOfMeasure.PIXEL, 0.001f, 254, false));
            // 3.7 gives 3 even with the flag false, so values are truncated. The minimum of 1 only
            // lifts results that fall below 1.
            Assert.Equal(0, BarcodeUtils.getSizePixelfromPixel(0.5f, true));
            Assert.Equal(1, BarcodeUtils.getSizePixelfromPixel(0.5f, false));
            Assert.Equal(3, BarcodeUtils.getSizePixelfromPixel(3.7f, false));
            // 50 px at 254 dpi is 50 / 100 = 0.5 cm.
            Assert.Equal(0.5f, BarcodeUtils.getSizeCM(254, 50));

            // A PIXEL default is returned unchanged, while a CM default converts 200 px at 254 dpi
            // to 2 cm.
            Assert.Equal(3f, BarcodeUtils.getDefaultSetting(3f, 72, UnitOfMeasure.PIXEL));
            Assert.Equal(2f, BarcodeUtils.getDefaultSetting(200f, 254, UnitOfMeasure.CM));
        }

        /// <summary>
        /// At 96 dpi there are 37.795 px per cm, so 10 cm is 377.95 px, truncated to 377, and 378
        /// px is 10.001 cm. A whole-number 38 px per cm would give 380 and 9.947 instead.
        /// </summary>
        [Theory]
        [InlineData(UnitOfMeasure.INCH, UnitOfMeasure.PIXEL, 1f, 96, 96f)]
        [InlineData(UnitOfMeasure.CM, UnitOfMeasure.PIXEL, 10f, 96, 377f)]
        [InlineData(UnitOfMeasure.PIXEL, UnitOfMeasure.CM, 378f, 96, 10.001f)]
        public void PixelsPerCentimetreKeepTheirFraction(UnitOfMeasure from, UnitOfMeasure to, float size, int dpi, float expected)
        {
            Assert.Equal(expected, BarcodeUtils.getSize(from, to, size, dpi, true), 3);
        }

        [Fact]
        public void UnitAndRotationMapToTheEngineValues()
        {
            // Unit and rotation enums map to engine numbers. An undefined value such as 9 maps to
            // 0 in both cases.
            Assert.Equal(0, BarcodeUtils.getBarcodeInnerUOM(UnitOfMeasure.PIXEL));
            Assert.Equal(1, BarcodeUtils.getBarcodeInnerUOM(UnitOfMeasure.CM));
            Assert.Equal(2, BarcodeUtils.getBarcodeInnerUOM(UnitOfMeasure.INCH));
            Assert.Equal(0, BarcodeUtils.getBarcodeInnerUOM((UnitOfMeasure)9));
            Assert.Equal(1, BarcodeUtils.getBarcodeInnerRotate(RotateOrientation.BottomFacingRight));
            Assert.Equal(3, BarcodeUtils.getBarcodeInnerRotate(RotateOrientation.BottomFacingLeft));
            Assert.Equal(0, BarcodeUtils.getBarcodeInnerRotate((RotateOrientation)9));
        }

        [Fact]
        public void StringsConvertToBytesAndBack()
        {
            // Conversion goes by character code: 'A' is 65, 'a' is 97 and '0' is 48. Null input
            // gives an empty array or an empty string.
            Assert.Equal(new byte[] { 65, 66 }, BarcodeUtils.StringToByteArray("AB"));
            Assert.Empty(BarcodeUtils.StringToByteArray(null));
            Assert.Equal(new[] { 97, 48 }, BarcodeUtils.StringToIntArray("a0"));
            Assert.Equal("AB", BarcodeUtils.ByteArrayToString(new byte[] { 65, 66 }));
            Assert.Equal("", BarcodeUtils.ByteArrayToString(null));
        }
    }
}
