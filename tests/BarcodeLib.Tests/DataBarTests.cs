/*
 * Draws the engine's DataBar symbols through the shared Render helpers, set up in one of two ways.
 * ModuleRows draws one pixel per module without text, so the rows can be compared with reference
 * dumps. Read draws a larger symbol and decodes it with ZXing. The module comparison and the
 * decode checks use these two helpers, while the encoder comparison and the error checks call the
 * encoders and the engine directly.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Xunit;
using ZXing;

namespace BarcodeLib.Tests
{
    public class DataBarTests
    {
        /// <summary>
        /// Module rows of a symbol drawn one pixel per module, without text: one bit string per row
        /// </summary>
        static string[] ModuleRows(int type, string data, int segmentWidth, bool composite)
        {
            // Bars one pixel wide and one high, with text switched off, give the one pixel per
            // module that the summary states, so each image row can stand against a dump row.
            Bitmap image = Render.Draw(type, data, r =>
            {
                r.setShowText(false);
                r.setBarWidth(1);
                r.setBarHeight(1);
                // In these cases the segment width only matters for type 53: widths 4 and 6 give
                // five rows and 8 gives one row. The composite flag changes the row for the same
                // type 51 data.
                r.setSegmentWidth(segmentWidth);
                r.setCompositeSymbol(composite);
            });
            return Render.ModuleRows(image);
        }

        static string Read(int type, string data, BarcodeFormat format)
        {
            // Three pixels per module and 60 pixels of height give the reader a symbol it can
            // find, and the default text settings are kept.
            Result result = Render.Read(Render.Draw(type, data, r => { r.setBarWidth(3); r.setBarHeight(60); }), format);
            // When the reader finds no symbol, the result is null, so the assertion reports a
            // mismatch rather than a NullReferenceException.
            return result == null ? null : result.Text;
        }

        [Fact]
        public void OmnidirectionalDecodesAsGtin()
        {
            // linkage digit 0, then 13 digits; the reader adds the check digit
            Assert.Equal("01234567890128", Read(48, "00123456789012", BarcodeFormat.RSS_14));
        }

        [Theory]
        [InlineData(52, "(01)98898765432106(3202)012345(15)991231")]
        [InlineData(52, "(01)90012345678908(3103)001750")]
        [InlineData(52, "(01)90012345678908(3102)123456(11)010203")]
        [InlineData(52, "(01)00012345678905(10)ABC123")]
        [InlineData(52, "(90)1")]
        [InlineData(53, "(01)98898765432106(3202)012345(15)991231")]
        public void ExpandedDecodesBackToTheData(int type, string data)
        {
            // The assertion expects the decoded text to equal the input with its bracketed AIs, so
            // the round trip compares the string as written, the lone (90) case included.
            Assert.Equal(data, Read(type, data, BarcodeFormat.RSS_EXPANDED));
        }

        // expected rows: zint 2.11 --dump (-b 79, 80, 30, 29, 133 last row, 31 --gs1, 81 --gs1 --cols=segments/2)
        [Theory]
        [InlineData(49, "00123456789012", 2, false, "51 10 5C 01 77 3A 8|0A AB A2 BA A9 94 0|A6 EE 5F C7 1A 67 4")]
        [InlineData(50, "00123456789012", 2, false, "51 10 5C 01 77 3A 8|0E EF A2 AA 88 C4 0|05 55 55 55 55 54 0|09 11 A0 28 E5 98 0|A6 EE 5F C7 1A 67 4")]
        [InlineData(51, "0123456789012", 2, false, "50 39 42 94 AD 34 73 55 E1 40")]
        [InlineData(51, "0123456789012", 2, true, "54 12 C7 94 AD 34 73 55 E1 40")]
        // checksum 88, the last check character
        [InlineData(51, "0000123457370", 2, false, "55 4E 04 12 A9 B4 98 75 9B 40")]
        // the last digit carries into the second 16-bit word of the number
        [InlineData(48, "01234567888896", 2, false, "5D 20 4F E1 42 FA 89 9D 7F 05 99 C5")]
        // linkage digit 1: zint -b 132 linear row, less its 4-module offset
        [InlineData(48, "10123456789012", 2, false, "4E D8 47 01 76 BC F4 E9 60 1C 64 2D")]
        [InlineData(52, "(21)ABC(90)XYZ", 2, false, "49 83 6F F0 AA 03 17 E7 AB F0 E7 3E 55 EF 78 FC 28 EC 26 F3 8A FF 3A")]
        [InlineData(52, "(21)abc(90)XYZ", 2, false, "45 C3 2F F0 A0 84 D6 FC EB F0 E4 17 76 26 78 FC 2B BC 46 90 F2 FF 38 D0 ED")]
        // an amount of variable length ends with FNC1 when more data follows
        [InlineData(52, "(01)98898765432106(3922)123(10)AB", 2, false, "44 D0 EF F0 B0 6C 9A 06 2B E0 69 C0 94 FB 98 FC 2A 1B E6 27 DA FF 39 EB DD 88 2E 3C 0A")]
        [InlineData(53, "(01)90012345678908(3103)001750", 4, false,
            "5C 82 6F F0 B8 4C 57 B9 8B C0 E5 C7 74|03 7D 90 0A 47 B3 A8 46 74 2A 1A 38 80|05 55 55 55 55 55 55 55 55 55 55 55 40|"
            + "00 A1 CA 05 29 EC 00 00 00 00 00 00 00|2F 5E 31 F8 56 13 E8 00 00 00 00 00 00")]
        [InlineData(53, "(01)98898765432106(3202)012345(15)991231", 6, false,
            "48 63 6F F0 B8 65 1A 06 2B F0 E9 C0 94 FB 98 FC 2E C1 24|07 9C 90 0A 47 9A E5 F9 D4 0A 16 3F 6B 04 65 02 91 3E C0|"
            + "05 55 55 55 55 55 55 55 55 55 55 55 55 55 55 55 55 55 40|0C 34 E8 04 39 0B 80 00 00 00 00 00 00 00 00 00 00 00 00|"
            + "A3 CB 17 F9 C6 F4 28 00 00 00 00 00 00 00 00 00 00 00 00")]
        [InlineData(53, "(01)98898765432106(3202)012345(15)991231", 8, false,
            "48 63 6F F0 B8 65 1A 06 2B F0 E9 C0 94 FB 98 FC 2E C1 24 79 62 FF 38 DE 85")]
        public void ModulesMatchTheStandard(int type, string data, int segmentWidth, bool composite, string zintDump)
        {
            // Equal compares whole arrays, so the image must have exactly the reference's row
            // count as well as matching modules.
            Assert.Equal(Render.DumpRows(zintDump), ModuleRows(type, data, segmentWidth, composite));
        }

        // the element string encoder without caller gives the data characters of the one the engine uses
        [Theory]
        [InlineData("(21)ABC(90)XYZ")]
        [InlineData("(21)abc(90)XYZ")]
        public void ElementStringEncoderEndsFnc1LikeTheExpandedEncoder(string data)
        {
            // Both encoders get the same parsed message, so any difference between their data
            // characters comes from the encoders alone.
            var message = Gs1Messages.Gs1MessageParser.parseStringToGS1Message(data);
            // The encoder runs on a worker task, so an encoder that never finishes fails after ten
            // seconds instead of hanging the test run.
            var encoding = Task.Run(() => new Gs1Encoding.ElementStringEncoder(message, false).getDataCharacters());
            Assert.True(encoding.Wait(TimeSpan.FromSeconds(10)), "the encoder does not finish");
            // Result is read only after Wait has returned true, so reading it does not block.
            Assert.Equal(new ElementLayout.ExpandedMessageEncoder(message, false).getDataCharacters(), encoding.Result);
        }

        [Theory]
        [InlineData(48, "0012345678901A")]
        [InlineData(51, "2123456789012")]
        [InlineData(52, "(01)123")]
        [InlineData(52, "(01")]
        public void WrongInputGivesTheEngineError(int type, string data)
        {
            // Draw without a setup callback keeps the default settings. The cases are a letter
            // among digits, a (01) of three digits, an unclosed bracket and 2123456789012 for type
            // 51, and each must raise BarcodeException.
            Assert.Throws<BarcodeCore.BarcodeException>(() => Render.Draw(type, data));
        }
    }
}
