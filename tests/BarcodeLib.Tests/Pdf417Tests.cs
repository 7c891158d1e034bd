/*
 * Checks PDF417 (type 101) and MicroPDF417 (type 104) drawn through the engine. It covers decoding
 * round trips with ZXing, image size from rows and columns, pixel-exact comparison with reference
 * symbols written as hex rows, macro metadata, and settings or data that must throw
 * BarcodeException. DrawPdf417 passes every size and mode option on, so each case states them. Its
 * extra action runs last, which lets the reference cases shrink modules to one pixel. Every PDF417
 * read goes through the time-limited Read.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using ZXing;
using ZXing.PDF417;

namespace BarcodeLib.Tests
{
    public class Pdf417Tests
    {
        const int Pdf417 = 101;
        const int MicroPdf417 = 104;

        /// <summary>
        /// By default each module is 2 pixels wide and each row 6 pixels tall. The size cases
        /// multiply by these values.
        /// </summary>
        static Bitmap DrawPdf417(string data, int mode, int ecl, int rows, int columns, bool truncated, Action<BarcodeCore.BarcodeRenderer> more = null)
        {
            return Render.Draw(Pdf417, data, r =>
            {
                r.setBarWidth(2);
                r.setBarHeight(6);
                r.setDataMode(mode);
                r.setEcl(ecl);
                r.setRowCount(rows);
                r.setColumnCount(columns);
                r.setTruncated(truncated);
                more?.Invoke(r);
            });
        }

        /// <summary>
        /// Read a PDF417 symbol; the reader can loop forever on some malformed symbols, so it gets a time limit
        /// </summary>
        static Result Read(Bitmap image)
        {
            var reading = Task.Run(() => Render.Read(image, BarcodeFormat.PDF_417));
            // When Wait returns false, the assertion fails the case while the reading task keeps
            // running.
            Assert.True(reading.Wait(TimeSpan.FromSeconds(30)), "the reader did not finish");
            // If Render.Read threw, Result throws an AggregateException that wraps the error.
            return reading.Result;
        }

        /// <summary>
        /// Drawn with one pixel a module and a row, each row as hex digits of 4 modules (dark = 1), rows split by spaces
        /// </summary>
        static string Modules(Bitmap image)
        {
            // Bits go into each nibble most significant first, and columns past the image width
            // count as light. For example, columns dark, dark, light, dark give 1101, which is
            // 'D'. A width of 13 gives four hex digits, and the last one holds only column 12 in
            // its top bit.
            var text = new StringBuilder();
            for (int y = 0; y < image.Height; y++)
            {
                text.Append(y > 0 ? " " : "");
                for (int x = 0; x < image.Width; x += 4)
                {
                    int nibble = 0;
                    for (int i = x; i < x + 4; i++)
                    {
                        nibble = nibble * 2 + (i < image.Width && image.GetPixel(i, y).GetBrightness() < 0.5f ? 1 : 0);
                    }
                    text.Append("0123456789ABCDEF"[nibble]);
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// The four data strings suit modes 1, 3, 2 and 0 in turn, at error levels 2, 0, 5 and 8.
        /// The byte case is drawn truncated, and all cases ask for 3 rows.
        /// </summary>
        [Theory]
        [InlineData("PDF417 in text mode, level 2", 1, 2, 5, false)]
        [InlineData("1234567890123456789012345678901", 3, 0, 2, false)]
        [InlineData("Bytes \u00e9\u00e8\u00ff\u0001", 2, 5, 4, true)]
        [InlineData("Auto ABCDEFG 12345678901234567 \u00e9", 0, 8, 12, false)]
        public void DataDecodesBackInEachModeAndLevel(string data, int mode, int ecl, int columns, bool truncated)
        {
            Result result = Read(DrawPdf417(data, mode, ecl, 3, columns, truncated));
            Assert.Equal(data, result?.Text);
        }

        [Theory]
        [InlineData(3, 5, false, "ABC", 5 * 17 + 69, 3)]
        [InlineData(10, 2, false, "ABC", 2 * 17 + 69, 10)]
        [InlineData(3, 5, true, "ABC", 5 * 17 + 35, 3)]
        // 900, 13 text codewords, the length descriptor and 8 ECC codewords need 23 rows of 1 column
        [InlineData(3, 1, false, "ABCDEFGHIJKLMNOPQRSTUVWXYZ", 1 * 17 + 69, 23)]
        public void RowsAndColumnsSetTheSizeAndRowsGrowForTheData(int rows, int columns, bool truncated, string data, int modules, int symbolRows)
        {
            // The width in modules is 17 × columns + 69, where 69 = start 17 + two row indicators
            // of 17 + stop 18. A truncated symbol keeps only start, left indicator and a 1-module
            // stop, which is 35. For 5 columns that is 154 modules, or 308 pixels at bar width 2.
            // The height is rows × 6 pixels, and the row count grows past the one asked for when
            // the data need it.
            Bitmap image = DrawPdf417(data, 1, 2, rows, columns, truncated);
            Assert.Equal(modules * 2, image.Width);
            Assert.Equal(symbolRows * 6, image.Height);
            Assert.Equal(data, Read(image)?.Text);
        }

        // references from zint 2.11.1: -b 55 --cols=3 --secure=2 and -b 56 --cols=1 --secure=0 --dump
        [Theory]
        [InlineData("12345678901234567890", 2, 3, false,
            "FF547ABC350613DE893307D5F3FA29 FF547A84391A1F666C9D07EAE3FA29 FF5454F0242791C16B63C543C3FA29 " +
            "FF54579E218C9B0889EF46BCFBFA29 FF546B823E859D9C2F2C375CC3FA29 FF547D7B2F1419F6CBE647AFB3FA29")]
        [InlineData("1234567890123", 0, 1, true,
            "FF547D5F3A8E1 FF547A902FD31 FF546AF83F589 FF546BCFB4219 FF547AE73F1D5 FF547D70A3C89 FF5474EFA4E71 FF5457EE3C485 FF54537C3BEB1")]
        public void Pdf417MatchesTheReferenceSymbol(string data, int ecl, int columns, bool truncated, string expected)
        {
            // Uses numeric mode at 1×1 pixels, so each pixel is one module of one row, as Modules
            // expects.
            Bitmap image = DrawPdf417(data, 3, ecl, 3, columns, truncated, r => { r.setBarWidth(1); r.setBarHeight(1); });
            Assert.Equal(expected, Modules(image));
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(2, true)]
        public void MacroSegmentAndFileIdReachTheReader(int segmentIndex, bool lastSegment)
        {
            // Asks for segment 0 or 2 out of 3 with file index 7. Only index 2 is the last
            // segment.
            Bitmap image = DrawPdf417("Macro segment", 1, 2, 3, 3, false, r =>
            {
                r.setMacro(true);
                r.setMacroSegmentIndex(segmentIndex);
                r.setMacroSegmentCount(3);
                r.setMacroFileIndex(7);
            });
            Result result = Read(image);
            Assert.Equal("Macro segment", result?.Text);
            var macro = (PDF417ResultMetadata) result.ResultMetadata[ResultMetadataType.PDF417_EXTRA_METADATA];
            Assert.Equal(segmentIndex, macro.SegmentIndex);
            // The reader reports file index 7 as "007".
            Assert.Equal("007", macro.FileId);
            Assert.Equal(lastSegment, macro.IsLastSegment);
        }

        [Theory]
        [InlineData("ECL 9", 1, 9, 5)]
        [InlineData("ECL -1", 1, -1, 5)]
        [InlineData("31 columns", 1, 2, 31)]
        // 300 digits need about 100 codewords: more than 90 rows of 1 column
        [InlineData(null, 3, 2, 1)]
        [InlineData("text mode \u00e9", 1, 2, 5)]
        [InlineData("12345A", 3, 2, 5)]
        public void Pdf417InvalidSettingsOrDataGiveTheErrorPath(string data, int mode, int ecl, int columns)
        {
            // The null case draws 300 digits in numeric mode at one column.
            data = data ?? new string('7', 300);
            // Out-of-range error levels, 31 columns, too many rows, é in text mode, and a letter
            // in numeric mode must each throw.
            Assert.Throws<BarcodeCore.BarcodeException>(() => DrawPdf417(data, mode, ecl, 3, columns, false));
        }

        // references from zint 2.11.1: -b 84 --cols=1, 2, 3, 4 --dump
        [Theory]
        [InlineData(0, 1, "ABC",
            "C8A18C9CD4 E8BF571ED4 ECA89E1E54 CCA18C9C54 DCB8985854 DEB0E5D8D4 CEBEEB9894 EEBC151C94 E6BF2EDE94 F6A3BD9EB4 F2A7EB1EA4")]
        [InlineData(6, 0, "1234567890123",
            "C8A7BD1EB3EC8A E8A9E11F8EAE8A ECA3C89B2F0ECA CCA18C90C64CCA DCBDB99A7CEDCA DEAE8C17B9CDEA CEA20A18258CEA EEA9F61C5EEEEA")]
        [InlineData(13, 2, "\u00e9\u00e8\u00e7\u00e6\u00e5\u00e4",
            "C8B1C6967668831CC5914 E8A279127487DA9E21D14 ECA35C13767C524EFDD94 CCA1B11177311A46C1994 DCBAE191364F63D409B94 DEA82791B5027B62F1BD4")]
        [InlineData(23, 1, "abc",
            "D3AFD6182E49DBD7397EB0D22 D331F258F929D31F258F92D62 D130DDD8E32993BD854C30D72 D1AC7D1F31299B1705BBE2D7A")]
        public void MicroPdf417MatchesTheReferenceSymbol(int version, int mode, string data, string expected)
        {
            // The version fixes the symbol size. Each space-separated group in the expected string
            // is one row, so the row count is fixed too.
            Bitmap image = Render.Draw(MicroPdf417, data, r =>
            {
                r.setBarWidth(1);
                r.setBarHeight(1);
                r.setDataMode(mode);
                r.setVersion(version);
            });
            Assert.Equal(expected, Modules(image));
        }

        [Theory]
        // 4 columns by 4 rows hold 8 data codewords: 900 and 10 text codewords do not fit
        [InlineData(23, "ABCDEFGHIJKLMNOPQRST")]
        [InlineData(34, "ABC")]
        public void MicroPdf417DataTooLongForTheSizeGivesTheErrorPath(int version, string data)
        {
            // When the data do not fit the fixed size of the version, drawing throws instead of
            // picking a larger size.
            Assert.Throws<BarcodeCore.BarcodeException>(() => Render.Draw(MicroPdf417, data, r =>
            {
                r.setBarWidth(1);
                r.setBarHeight(1);
                r.setDataMode(1);
                r.setVersion(version);
            }));
        }
    }
}
