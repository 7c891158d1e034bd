/*
 * Checks QR Code (103) and Micro QR (105) drawn through the engine. It covers decoding round trips
 * in each data mode, choice of version and mask, ECI, GS1 FNC1, structured append, capacity limits
 * at version 40, data that must throw, and pixel comparisons of Micro QR with reference symbols.
 * The local Draw gives each module 4×4 pixels, so a version v symbol is (17 + 4v) × 4 pixels wide.
 * Only the capacity cases set 1 pixel per module.
 */
using System;
using System.Drawing;
using System.Linq;
using Xunit;
using ZXing;

namespace BarcodeLib.Tests
{
    public class QrCodeTests
    {
        const int QrCode = 103;
        const int MicroQrCode = 105;

        // data modes as the engine passes them
        const int Auto = 0, Alphanumeric = 1, Byte = 2, Numeric = 3, Kanji = 4;

        /// <summary>
        /// The setup is called without a null check, so callers must always pass one.
        /// </summary>
        static Bitmap Draw(string data, Action<BarcodeCore.BarcodeRenderer> setup)
        {
            return Render.Draw(QrCode, data, r =>
            {
                r.setBarWidth(4);
                r.setBarHeight(4);
                setup(r);
            });
        }

        static Result Read(Bitmap image)
        {
            return Render.Read(image, BarcodeFormat.QR_CODE);
        }

        [Theory]
        [InlineData(Numeric, "0123456789012345678901234567890123456789", 1, 0, "L")]
        [InlineData(Alphanumeric, "QR CODE $%*+-./: 0123", 5, 1, "M")]
        [InlineData(Byte, "byte mode, lower case & \u00e9\u00e8 Latin-1", 10, 2, "Q")]
        [InlineData(Kanji, "\u935f\ue4aa", 2, 3, "H")]
        [InlineData(Auto, "auto 12345678901234567890 MIXED \u935f DATA", 7, 1, "M")]
        public void EachDataModeDecodesAtTheVersionAndLevelAsked(int mode, string data, int version, int ecl, string level)
        {
            Bitmap image = Draw(data, r => { r.setDataMode(mode); r.setVersion(version); r.setEcl(ecl); });
            Result result = Read(image);
            // kanji values are Shift JIS codes: 0x935F is U+70B9, 0xE4AA is U+8317
            Assert.Equal(data.Replace("\u935f", "\u70b9").Replace("\ue4aa", "\u8317"), result.Text);
            // ECL 0 to 3 come back as L, M, Q and H.
            Assert.Equal(level, result.ResultMetadata[ResultMetadataType.ERROR_CORRECTION_LEVEL].ToString());
            // For example, version 5 is 17 + 20 = 37 modules, or 148 pixels at 4 pixels per
            // module.
            Assert.Equal((17 + 4 * version) * 4, image.Width);
        }

        [Theory]
        [InlineData(0, 41, 1)]
        [InlineData(0, 42, 2)]
        [InlineData(3, 17, 1)]
        [InlineData(3, 18, 2)]
        [InlineData(1, 2544, 26)]
        [InlineData(1, 2545, 27)]
        public void TheSmallestVersionThatHoldsTheDataIsUsed(int ecl, int digits, int version)
        {
            // The version is left unset, and at 1 pixel per module the width gives the version
            // chosen. For example, 41 digits fit version 1-L, but 42 need version 2 (25 pixels).
            Bitmap image = Draw(new string('7', digits), r => { r.setDataMode(Numeric); r.setEcl(ecl); r.setBarWidth(1); r.setBarHeight(1); });
            Assert.Equal(17 + 4 * version, image.Width);
        }

        [Fact]
        public void MaskIsTheOneAskedOrTheOneOfLeastPenalty()
        {
            for (int mask = 0; mask < 8; mask++)
            {
                // Each mask 0 to 7 that is asked for must come back in the reader's metadata.
                Result result = Read(Draw("HELLO WORLD", r => { r.setVersion(2); r.setEcl(1); r.setMaskPattern(mask); }));
                Assert.Equal("HELLO WORLD", result.Text);
                Assert.Equal(mask, result.ResultMetadata[ResultMetadataType.QR_MASK_PATTERN]);
            }
            // zint chooses mask 3 for this symbol too
            Result chosen = Read(Draw("HELLO WORLD", r => { r.setVersion(2); r.setEcl(1); }));
            // When no mask is asked for, the engine must choose mask 3 for this symbol.
            Assert.Equal(3, chosen.ResultMetadata[ResultMetadataType.QR_MASK_PATTERN]);
        }

        [Fact]
        public void EciDesignatorSelectsTheCharacterSet()
        {
            // 0xC3 0xA9 is "é" in UTF-8 (ECI 26)
            Result result = Read(Draw("caf\u00c3\u00a9", r => { r.setDataMode(Byte); r.setEci(26); }));
            Assert.Equal("caf\u00e9", result.Text);
        }

        [Fact]
        public void EciInsideTheDataIsWrittenOnceWhereTheModeChanges()
        {
            // "AB", ECI 26 header and 13 bytes fill 48 + 104 of the 152 bits of version 1-L
            Bitmap image = Draw("AB~7000026caf\u00c3\u00a9 au lait", r => { r.setDataMode(Auto); r.setEcl(0); r.setProcessTilde(true); });
            Assert.Equal(21 * 4, image.Width);
            Assert.Equal("ABcaf\u00e9 au lait", Read(image).Text);
        }

        [Theory]
        [InlineData(Auto)]
        [InlineData(Alphanumeric)]
        [InlineData(Byte)]
        public void Gs1DataGetsFnc1AndSeparators(int mode)
        {
            // FNC1 mode 1 marks the data as GS1, so the reader reports "]Q3" and the parentheses
            // are dropped. A GS follows the variable-length (10) field because (21) comes after
            // it. In alphanumeric mode with FNC1, '%' also codes the separator, so "AB%C" shows
            // that a literal percent sign survives.
            Result result = Read(Draw("(01)12345678901231(10)AB%C(21)XYZ", r => { r.setDataMode(mode); r.setFnc1Mode(1); }));
            Assert.Equal("]Q3", result.ResultMetadata[ResultMetadataType.SYMBOLOGY_IDENTIFIER]);
            Assert.Equal("0112345678901231" + "10AB%C\u001d" + "21XYZ", result.Text);
        }

        [Fact]
        public void StructuredAppendHeaderCarriesIndexAndCount()
        {
            Result result = Read(Draw("PART", r => { r.setStructuredAppend(true); r.setSymbolIndex(1); r.setSymbolCount(3); }));
            Assert.Equal("PART", result.Text);
            // The sequence value is (index << 4) | (count − 1): 16 | 2 = 18.
            Assert.Equal((1 << 4) | (3 - 1), result.ResultMetadata[ResultMetadataType.STRUCTURED_APPEND_SEQUENCE]);
        }

        [Theory]
        [InlineData(0, 7089, true)]
        [InlineData(0, 7090, false)]
        [InlineData(3, 3057, true)]
        [InlineData(3, 3058, false)]
        public void DataTooLongForVersion40GivesTheErrorPath(int ecl, int digits, bool fits)
        {
            // Draws without setup. A fitting case must be exactly version 40, which is 17 + 4 × 40
            // = 177 modules wide.
            Func<Bitmap> draw = () => Render.Draw(QrCode, new string('1', digits), r => { r.setDataMode(Numeric); r.setEcl(ecl); });
            if (fits)
            {
                // 7089 digits at L and 3057 at H are the largest numeric inputs that fit, and one
                // more digit throws.
                Assert.Equal(177, draw().Width);
            }
            else
            {
                Assert.Throws<BarcodeCore.BarcodeException>(() => draw());
            }
        }

        [Theory]
        [InlineData(QrCode, Alphanumeric, "lower")]
        [InlineData(QrCode, Numeric, "12A")]
        [InlineData(QrCode, Auto, "\u4e2d")]
        [InlineData(QrCode, Auto, "A~F2B")]
        [InlineData(MicroQrCode, Numeric, "12A")]
        [InlineData(MicroQrCode, Auto, "1~F3")]
        public void DataOutsideTheModeGivesTheErrorPath(int type, int mode, string data)
        {
            // Tilde processing is on for every case, so data with a tilde must throw too.
            Assert.Throws<BarcodeCore.BarcodeException>(() => Render.Draw(type, data, r => { r.setDataMode(mode); r.setProcessTilde(true); }));
        }

        /// <summary>
        /// Reference symbols from `zint -b 97 --vers=N --secure=L --dump -d DATA`, rows in hex.
        /// Versions as the engine passes them: 0 M1, 1 M2-L, 2 M2-M, 3 M3-L, 4 M3-M, 5 M4-L, 6 M4-M, 7 M4-Q
        /// </summary>
        [Theory]
        [InlineData(0, Numeric, "12345", "FEA 82C BA8 BA0 BAE 826 FE8 006 CE6 518 F06")]
        [InlineData(1, Alphanumeric, "AC-42", "FEA8 8240 BA70 BA28 BA60 8228 FE60 0098 DFE0 69B0 D7D8 0DC8 B300")]
        [InlineData(2, Numeric, "8675309", "FEA8 82D0 BAF0 BA20 BA78 82B8 FE48 0040 E7E0 1408 9200 2458 E738")]
        [InlineData(3, Numeric, "31415926535897932384626", "FEAA 8224 BACA BAFC BA5A 82D4 FE36 0032 FC4A 75D6 BC08 43A2 91D0 5CA4 FBDC")]
        [InlineData(4, Byte, "hello", "FEAA 82C8 BA22 BA7C BA92 824A FEC2 009C 83F6 6014 9572 5DF4 A3EA 7CAA BE92")]
        [InlineData(5, Alphanumeric, "MICRO QR CODE 2", "FEAA8 82808 BA7C0 BA870 BA6C0 82E40 FEDF0 00720 97658 7B068 C5AA0 52178 F7AE8 16F78 A25E0 02F08 CAFB8")]
        [InlineData(6, Kanji, "\u935f\ue4aa\u8abf\u8e9a", "FEAA8 820F0 BAB08 BAA58 BA020 824F8 FED80 00F98 AF680 5B2F8 FCE38 19B18 A9200 710A0 E7ED0 1E8A0 D67A0")]
        [InlineData(7, Byte, "microqr", "FEAA8 82A58 BAD98 BA208 BA448 82450 FEDD0 00EE8 B4C88 0A850 B6F80 62808 CDBA8 61058 C0788 58400 E31C8")]
        public void MicroQrMatchesTheReferenceSymbol(int version, int mode, string data, string expected)
        {
            Bitmap image = Render.Draw(MicroQrCode, data, r => { r.setVersion(version); r.setDataMode(mode); });
            // The symbol is square, so the number of hex rows is both the side length and the
            // expected image width in pixels.
            string[] rows = expected.Split(' ');
            int size = rows.Length;
            Assert.Equal(size, image.Width);
            for (int y = 0; y < size; y++)
            {
                // Each hex digit is widened to 4 bits, most significant first. The extra padding
                // bits are cut off: for M1, "FEA" gives 111111101010, and its first 11 bits are
                // compared.
                string bits = string.Concat(rows[y].Select(c => Convert.ToString(Convert.ToInt32(c.ToString(), 16), 2).PadLeft(4, '0')));
                string drawn = string.Concat(Enumerable.Range(0, size).Select(x => image.GetPixel(x, y).R < 128 ? '1' : '0'));
                Assert.Equal(bits.Substring(0, size), drawn);
            }
        }

        [Theory]
        [InlineData(0, "123456")]
        [InlineData(3, "123456789012345678901234")]
        public void MicroQrDataPastTheSymbolGivesTheErrorPath(int version, string data)
        {
            // M1 holds the 5 digits of the reference case but not 6. M3-L holds 23 digits but not
            // 24.
            Assert.Throws<BarcodeCore.BarcodeException>(() => Render.Draw(MicroQrCode, data, r => { r.setVersion(version); r.setDataMode(Numeric); }));
        }
    }
}
