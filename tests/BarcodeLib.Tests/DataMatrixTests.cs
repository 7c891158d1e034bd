/*
 * Runs DataMatrix and DataMatrixRDLC end to end: each test sets properties, draws to a Bitmap, a
 * byte array, a file or a Graphics, and reads the symbol back with ZXing through Read. Beyond
 * round trips, the tests check pixel sizes derived from module size, unit, resolution, margins,
 * format and rotation. They also cover colours and the header of the chosen image format, tilde
 * and ECI escapes, and the GS1 marker positions in the message model. The last cases cover the two
 * outcomes of data that cannot be encoded: an unreadable image, or an exception when one is asked
 * for.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using BarcodeLib.Barcode;
using BarcodeLib.Barcode.RDLCReports;
using Xunit;
using ZXing;

namespace BarcodeLib.Tests
{
    public class DataMatrixTests
    {
        static string Read(Bitmap image)
        {
            Result result = Render.Read(image, BarcodeFormat.DATA_MATRIX);
            // Null stands for "no symbol found", and the error tests rely on it to show that an
            // image holds nothing readable.
            return result == null ? null : result.Text;
        }

        [Fact]
        public void DataMatrixDrawsTextThatDecodes()
        {
            var barcode = new DataMatrix { Data = "Hello World 123" };
            Assert.Equal("Hello World 123", Read(barcode.drawBarcode()));
        }

        [Fact]
        public void DataMatrixRDLCDrawsPngBytesThatDecode()
        {
            var barcode = new DataMatrixRDLC { Data = "RDLC report 42" };
            // The bytes are loaded back into a Bitmap before reading, so the test covers the
            // written image format as well as the symbol.
            byte[] png = barcode.drawBarcodeAsBytes();
            using (var image = new Bitmap(new MemoryStream(png)))
            {
                Assert.Equal("RDLC report 42", Read(image));
            }
        }

        [Theory]
        [InlineData(DataMatrixEncoding.AUTO, "Auto mode 0123456789 text")]
        [InlineData(DataMatrixEncoding.ASCII, "ascii 1234567890")]
        [InlineData(DataMatrixEncoding.C40, "C40 UPPER CASE 123")]
        [InlineData(DataMatrixEncoding.TEXT, "text lower case 123")]
        [InlineData(DataMatrixEncoding.X12, "X12 DATA 0123*>")]
        [InlineData(DataMatrixEncoding.EDIFACT, "EDIFACT DATA 12")]
        [InlineData(DataMatrixEncoding.EDIFACT, "EDIFACT 16 CHARS")]
        [InlineData(DataMatrixEncoding.EDIFACT, "EDIFACT DATA OF 24 CHARS")]
        [InlineData(DataMatrixEncoding.BASE256, "base 256 \u00e9\u00e8 bytes")]
        public void EachEncodingDecodesBackToTheData(DataMatrixEncoding encoding, string data)
        {
            // Each mode is forced rather than chosen. The EDIFACT data has 15, 16 and 24
            // characters, so it ends both inside and at the end of a four-character EDIFACT group.
            // BASE256 carries the non-ASCII é and è.
            var barcode = new DataMatrix { Data = data, Encoding = encoding };
            Assert.Equal(data, Read(barcode.drawBarcode()));
        }

        [Theory]
        // the symbol sizes the look-ahead of ISO/IEC 16022 gives (zint --fast)
        [InlineData("abc1234567890", 14)]
        [InlineData("ORDER*12345*ITEM*678*BOX*9*/12 handle with care", 24)]
        [InlineData("12345678PO*123*EA>REF*ABC*QTY*500*/20240101 fragile", 24)]
        public void AutoEncodingLooksAheadFromTheCurrentCharacter(string data, int modules)
        {
            // Three pixels per module and no margin make the width exactly three times the module
            // count, for example 14 modules give 42 pixels.
            var barcode = new DataMatrix { Data = data, Encoding = DataMatrixEncoding.AUTO, ModuleSize = 3 };
            Bitmap image = barcode.drawBarcode();
            Assert.Equal(modules * 3, image.Width);
            Assert.Equal(data, Read(image));
        }

        [Theory]
        [InlineData("\u00fcQTY*BOX*PO*")]
        [InlineData("a*>ABC*>ITEM*EA>XYZ>")]
        // EDIFACT ends two codewords before the end of the symbol
        [InlineData("?.=,;.=!!,!#a")]
        public void AutoEncodingDecodesAcrossModeChanges(string data)
        {
            // IsThrowException turns an encoding failure into an exception, so a bad mode switch
            // fails here instead of yielding an unreadable image.
            var barcode = new DataMatrix { Data = data, Encoding = DataMatrixEncoding.AUTO, IsThrowException = true };
            Assert.Equal(data, Read(barcode.drawBarcode()));
        }

        [Fact]
        public void RectangularFormatKeepsItsShape()
        {
            // Format_8X32 fixes the size: at 4 pixels per module the image is 32 x 4 = 128 wide
            // and 8 x 4 = 32 high, so the rectangle is not replaced by a square.
            var barcode = new DataMatrix { Data = "RECT", Format = DataMatrixFormat.Format_8X32, ModuleSize = 4 };
            Bitmap image = barcode.drawBarcode();
            Assert.Equal(32 * 4, image.Width);
            Assert.Equal(8 * 4, image.Height);
            Assert.Equal("RECT", Read(image));
        }

        [Fact]
        public void TildeEscapesAreProcessedOnlyWhenAsked()
        {
            // Tilde processing is on by default: ~066 stands for the character of code 66, which
            // is B, giving ABC. With ProcessTilde false the same text is encoded literally.
            var barcode = new DataMatrix { Data = "A~066C" };
            Assert.Equal("ABC", Read(barcode.drawBarcode()));
            barcode.ProcessTilde = false;
            Assert.Equal("A~066C", Read(barcode.drawBarcode()));
        }

        [Theory]
        // ~7000007 is ECI 7, ISO/IEC 8859-5, where 0xC0 is the Cyrillic letter Er
        [InlineData(DataMatrixEncoding.ASCII, "1~70000072\u00c0", "12\u0420")]
        [InlineData(DataMatrixEncoding.C40, "~7000007ABCD\u00c0", "ABCD\u0420")]
        [InlineData(DataMatrixEncoding.TEXT, "~7000007abc\u00c0", "abc\u0420")]
        public void EciTakesEffectWhereItStands(DataMatrixEncoding encoding, string data, string expected)
        {
            // In the ASCII case, the escape splits the digits 1 and 2, which that encodation would
            // otherwise pack into one codeword. In the C40 and TEXT cases, it comes before the
            // letters of those modes.
            var barcode = new DataMatrix { Data = data, Encoding = encoding };
            Assert.Equal(expected, Read(barcode.drawBarcode()));
        }

        [Fact]
        public void Fnc1FirstPositionEncodesGs1Data()
        {
            // The reader's ]d2 identifier marks GS1 Data Matrix, and the AIs come back without
            // brackets, with a group separator after the variable-length (10) value.
            var barcode = new DataMatrix { Data = "(01)12345678901231(10)ABC(21)XYZ", FNC1Mode = DataMatrixFNC1Mode.FirstPosition };
            Result result = Render.Read(barcode.drawBarcode(), BarcodeFormat.DATA_MATRIX);
            Assert.Equal("]d2", result.ResultMetadata[ResultMetadataType.SYMBOLOGY_IDENTIFIER]);
            // ZXing.Net reads the leading FNC1 as a group separator too
            Assert.Equal("\u001d0112345678901231" + "10ABC\u001d21XYZ", result.Text);
        }

        [Fact]
        public void BracketedIdentifiersAreMarkedAtTheirSequencePositions()
        {
            var message = new Barcodes3.BarcodeMessage();
            message.getFeatureSupport().setFNC1In1stPos(true);
            // FNC1 in first position is switched on before SetMessage, which then turns the
            // bracketed identifiers into markers in the value sequence.
            message.SetMessage("(01)12345678901231(10)ABC(1)X", "", "");
            // the marker of (10) follows the marker of (01), its two digits and fourteen data digits
            var items = message.getCtrlFuncMgr().getCtrlItems(Barcodes3.BarcodeMessage.AiMarker2);
            // The count is 0 for the first marker, plus 1 for the marker itself, 2 identifier
            // digits and 14 data digits, which gives 17 for the (10) marker.
            Assert.Equal(new[] { 0, 17 }, items.Select(item => item.getPos()));
            // The marker value itself sits at position 17 in the sequence, not only in an item
            // pointing there.
            Assert.Equal(Barcodes3.BarcodeMessage.AiMarker2, message.getMsgValSeq()[17]);
            // (1) is no identifier and gets no item
            Assert.Empty(message.getCtrlFuncMgr().getCtrlItems(0));
        }

        [Fact]
        public void RotationTurnsARectangularSymbol()
        {
            // BottomFacingRight swaps the axes: an 8 x 18 format at 2 pixels per module gives an
            // image 16 wide and 36 high, and it still decodes.
            var barcode = new DataMatrix { Data = "TURN", Format = DataMatrixFormat.Format_8X18, ModuleSize = 2, Rotate = RotateOrientation.BottomFacingRight };
            Bitmap image = barcode.drawBarcode();
            Assert.Equal(8 * 2, image.Width);
            Assert.Equal(18 * 2, image.Height);
            Assert.Equal("TURN", Read(image));
        }

        [Fact]
        public void SizesFollowUnitOfMeasureResolutionAndMargins()
        {
            // 254 dpi is 254 / 2.54 = 100 pixels per cm. So 0.1 cm modules are 10 pixels, and the
            // margins are 0.5 cm = 50 and 0.2 cm = 20 pixels, each added on one side only.
            var barcode = new DataMatrix { Data = "CM", UOM = UnitOfMeasure.CM, Resolution = 254, ModuleSize = 0.1f, LeftMargin = 0.5f, TopMargin = 0.2f };
            Bitmap image = barcode.drawBarcode();
            // 10x10 modules of 10 pixels (0.1 cm at 100 pixels per cm), plus 50 and 20 pixels of margin
            Assert.Equal(100 + 50, image.Width);
            Assert.Equal(100 + 20, image.Height);
            // The bitmap's DPI metadata carries the Resolution that was set.
            Assert.Equal(254, (int)image.HorizontalResolution);
            Assert.Equal("CM", Read(image));
        }

        [Fact]
        public void ColoursAndImageFormatsAreApplied()
        {
            var barcode = new DataMatrix { Data = "COLOUR", ModuleColor = Color.Navy, BackgroundColor = Color.Yellow, ImageFormat = ImageFormat.Bmp };
            Bitmap image = barcode.drawBarcode();
            // With no margin, the corner pixels are symbol modules: the top-left one is expected
            // dark and the top-right one light, so each colour is checked on a module of its kind.
            Assert.Equal(Color.Navy.ToArgb(), image.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), image.GetPixel(image.Width - 1, 0).ToArgb());
            // The byte output follows ImageFormat: a BMP stream begins with the characters B and
            // M.
            byte[] bytes = barcode.drawBarcodeAsBytes();
            Assert.Equal((byte)'B', bytes[0]);
            Assert.Equal((byte)'M', bytes[1]);
        }

        [Fact]
        public void FileGraphicsAndStreamOutputsHoldTheSymbol()
        {
            var barcode = new DataMatrix { Data = "OUTPUTS" };
            // GetTempFileName creates an empty file that drawBarcode(string) then overwrites.
            string file = Path.GetTempFileName();
            barcode.drawBarcode(file);
            using (var fromFile = new Bitmap(file))
            {
                Assert.Equal("OUTPUTS", Read(fromFile));
            }
            // The Bitmap loaded from the file is disposed first, because GDI+ keeps that file
            // locked while the Bitmap is alive.
            File.Delete(file);

            // the reader looks for the symbol from the middle of the image, so the canvas is the symbol's size
            using (var canvas = new Bitmap(barcode.getGeneratedImageWidthInPixel(), barcode.getGeneratedImageHeightInPixel()))
            {
                canvas.SetResolution(72, 72);
                using (Graphics g = Graphics.FromImage(canvas))
                {
                    // A new Bitmap starts transparent, so the white fill supplies the light
                    // background the reader needs around the drawn modules.
                    g.Clear(Color.White);
                    barcode.drawBarcode(g);
                }
                Assert.Equal("OUTPUTS", Read(canvas));
            }
        }

        [Fact]
        public void InvalidDataGivesMessageImageOrException()
        {
            // lower case letters cannot be encoded in X12
            var barcode = new DataMatrix { Data = "lower", Encoding = DataMatrixEncoding.X12 };
            // Without IsThrowException, the failure still returns a Bitmap, but one the reader
            // cannot decode. Setting the flag makes the same call throw BarcodeException.
            Bitmap image = barcode.drawBarcode();
            Assert.NotNull(image);
            Assert.Null(Read(image));

            barcode.IsThrowException = true;
            Assert.Throws<BarcodeCore.BarcodeException>(() => barcode.drawBarcode());
        }

        [Fact]
        public void DataTooLongForTheLargestSquareIsInvalid()
        {
            // 3200 digits exceed the 3116 that the largest square of ISO/IEC 16022 holds. No
            // exception is expected because IsThrowException is not set, so the image is simply
            // unreadable.
            var barcode = new DataMatrixRDLC { Data = new string('9', 3200) };
            Assert.Null(Read(barcode.drawBarcode()));
        }

        [Fact]
        public void RDLCUnitChangeConvertsSizes()
        {
            // The values in the initializer are taken in the starting unit, read here as pixels.
            // At 254 dpi, the switch to CM turns 10 pixels into 10 / 100 = 0.1 cm and 100 pixels
            // into 1 cm, which is why Resolution must be set first.
            var barcode = new DataMatrixRDLC { ModuleSize = 10, LeftMargin = 100, Resolution = 254 };
            barcode.UOM = UnitOfMeasure.CM;
            Assert.Equal(0.1f, barcode.ModuleSize, 3);
            Assert.Equal(1f, barcode.LeftMargin, 3);
        }
    }
}
