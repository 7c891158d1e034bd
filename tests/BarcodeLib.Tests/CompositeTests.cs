using System;
using System.Drawing;
using System.Linq;
using Xunit;
using ZXing;

namespace BarcodeLib.Tests
{
    public class CompositeTests
    {
        const string Gtin = "(01)03312345678903";

        /// <summary>
        /// Draws a composite symbol. The type picks CC-A (201), CC-B (202) or CC-C (203) as the
        /// cases below use them, and linear picks the linear part. The size arguments default to 0,
        /// which for the CC-B version means the smallest size that holds the data.
        /// </summary>
        static Bitmap Draw(int type, int linear, string data, string ccData, int barWidth, int barHeight,
            int ccbVersion = 0, int cccRows = 0, int cccColumns = 0, int cccEcl = 0)
        {
            return Render.Draw(type, data, r =>
            {
                r.setShowText(false);
                r.setBarWidth(barWidth);
                r.setBarHeight(barHeight);
                r.setLinearType(linear);
                r.setCCData(ccData);
                // the composite types leave the check character of the linear symbol to the caller
                r.setAddCheckSum(true);
                r.setCCBVersion(ccbVersion);
                r.setCCCRowCount(cccRows);
                r.setCCCColumnCount(cccColumns);
                r.setCCCECL(cccEcl);
            });
        }

        // zint 2.11.1 --dump: -b 131 --mode=1, 2, 3 --primary=[01]03312345678903; -b 130 --primary=331234567890
        // (2D part and separator rows); -b 133 and 138 --primary=0331234567890; all with -d [99]1234-abcd
        [Theory]
        [InlineData(201, 26, Gtin, 0, 0, 0, 0,
            "000006DDCDDE8A044E9DAC0CC846C50000000|000006D9C4ECF88B4C90D7ED7106450000000|000006D1177ECE474CD03ACBC487450000000|" +
            "2C6144C9B6727224513BD3242D9C509BD38A0|D39EBB36498D8DDBAEC42CDBD263AF642C758")]
        // default version 0: the smallest 4-column size that holds the data (4 x 6)
        [InlineData(202, 26, Gtin, 0, 0, 0, 0,
            "00000645DF74C71A59D9260C2C76450000000|0000074547CCFDD149D9BC4D0717450000000|000007653D40BC414DD7DD8B18F7650000000|" +
            "000006651CE2E46F45D1420E4CF6650000000|000006E537C4A3C144DF650E0B16E50000000|000006F5233EB10E46D6C1EC72E6F50000000|" +
            "2C6144C9B6727224513BD3242D9C509BD38A0|D39EBB36498D8DDBAEC42CDBD263AF642C758")]
        [InlineData(203, 26, Gtin, 0, 4, 5, 2,
            "FF547ABC35B81DF748211649830B1DEA78FE8A4|FF547D4628F99FBA2CDE253F73AF39FAB8FE8A4|FF54753F259F129E0BEEC541E3EBCDA8F8FE8A4|" +
            "FF54579E38E29DA18DCD04CF731909F5FAFE8A4|0058C289936CE4E448A277A6485B3A1122E7140|01A73D766C931B1BB75D8859B7A4C5EEDD18EB0")]
        [InlineData(201, 10, "331234567890", 0, 0, 0, 0,
            "DBB9BBD14089D3B5819908D8A|DB389D9F1169921AFDAE20C8A|DA22EFD9C8E99A07597890E8A|" +
            "1000000000000000000000004|2000000000000000000000002|1000000000000000000000004")]
        // DataBar Limited with its linkage flag
        [InlineData(201, 51, "0331234567890", 0, 0, 0, 0,
            "487A298ECE168723A680|5C0B2B8BD085E40BAE80|61A42B0AFBE58C13AC80|6279A909F17711DBA880|0F2FA62AAE4B9B5F2C00|50D059D551B464A0D140")]
        // DataBar Stacked Omnidirectional (linkage digit 1 first): 2 x 6, as 65 data bits do not fit 2 x 5
        [InlineData(201, 50, "10331234567890", 0, 0, 0, 0,
            "645CDDE8A0472D|745A1C8FC5762D|7657A10BC81629|6658690AFBE669|6E5C9CCC4F36E9|6F503ACBC486C9|" +
            "0233A15496F800|4DCC4E01690680|0233A15496F800|05555555555400|0D0EA02AC2F000|A2F15FC13D0D40")]
        public void SymbolMatchesTheReference(int type, int linear, string data, int ccbVersion, int cccRows, int cccColumns, int cccEcl, string expected)
        {
            // With one pixel per module, each image row is one module row of the symbol.
            string[] rows = Render.ModuleRows(Draw(type, linear, data, "(99)1234-abcd", 1, 1, ccbVersion, cccRows, cccColumns, cccEcl));
            string[] reference = Render.DumpRows(expected);
            // Only as many rows as the reference holds are compared, and any rows drawn after them
            // go unchecked.
            Assert.Equal(reference, rows.Take(reference.Length));
        }

        // the 2D rows of zint 2.11.1 -b 131 --mode=1 --primary=[01]03312345678903 --dump -d DATA
        [Theory]
        // a lot number ends with FNC1 when more data follows
        [InlineData("(10)AB(99)1234", "000006DD0908B78E4E919A0CE326C50000000|000006D9F682F46C4C9F666D7106450000000|000006D10792C3974CD3C28B8EF7450000000")]
        // a date without lot number: FNC1, then back in numeric encodation for the pad bits
        [InlineData("(17)991231", "000006DDC28E99A04E98642BBCC6C50000000|000006D9E414A3C84C90BEC97E76450000000|000006D1340EDE4C4CD8FB6E8F97450000000")]
        // FNC1 in alphanumeric and in ISO/IEC 646 encodation returns to numeric
        [InlineData("(21)ABC(99)12", "000006DDA106AF3C4E92F78F49E6C50000000|000006D95F0CE33A4C9D3DCFA376450000000|000006D1F5C2F9394CDEBD0943C7450000000")]
        [InlineData("(240)abc(99)12", "000006DDA1DEDEE44E99902B1CC6C50000000|000006D9E442CB814C933F6EB206450000000|000006D1ED7E9EEE4CDDEB8E7A77450000000")]
        // AI 90 of digits only takes the general encodation
        [InlineData("(90)12", "000006DDE6B886C84E94C60EEA06C50000000|000006D9C23284F44C9E442F4A06450000000|000006D17920B11C4CD704CA3BF7450000000")]
        // AI 90 method 11: the rest of the data field in alpha mode (more letters than digits)
        [InlineData("(90)1A2BC", "000006DD9EE29BB04E99B60E89C6C50000000|000006D9F2B0D7C74C9C264D7106450000000|000006D13AC0B8CE4CDF968CF587450000000")]
        [InlineData("(90)1ABC(21)XY", "000006DD1CF6B1C64E92F78E8176C50000000|000006D9CDC2E0BB4C991D097E76450000000|000006D1DA7CB8C74CDDF169E487450000000")]
        // in numeric mode (digits only), an even or odd count of digits, FNC1 before more data
        [InlineData("(90)1A23", "000006DD04D8E3674E9EF1288D86C50000000|000006D991C8A0F44C9E0A8EB206450000000|000006D1F2F6B39F4CD1C2C984E7450000000")]
        [InlineData("(90)1A23(99)12", "000006DD04D8E3674E9EF1284EE6C50000000|000006D91BF6FB144C9FB4697E76450000000|000006D10F66EF964CDE8F2879B7450000000")]
        [InlineData("(90)1A234(99)12", "000006DD04D8E3674E9EF12DC616C50000000|000006D917EEC4E14C9EC6897E76450000000|000006D17DA0A09E4CDCF968E4C7450000000")]
        // in alphanumeric mode, ISO/IEC 646 for the characters alphanumeric encodation lacks
        [InlineData("(90)1Aabc(99)12", "000006DD18C2E82E4E919D8D8506C50000000|000006D970BEE2E64C9A3D8FD4E6450000000|000006D1025EDD074CDB0BCE7E97450000000")]
        public void CompositeDataEncodationMatchesTheReference(string ccData, string expected)
        {
            // The reference holds only the first three rows of the 2D part.
            string[] rows = Render.ModuleRows(Draw(201, 26, Gtin, ccData, 1, 1));
            string[] reference = Render.DumpRows(expected);
            Assert.Equal(reference, rows.Take(reference.Length));
        }

        [Fact]
        public void Ai90DataIsPaddedToTheSize()
        {
            // The encoder takes character codes, not a string.
            int[] data = "(90)1A".Select(c => (int) c).ToArray();
            // method 11, the rest in alphanumeric, no AI 21 or 8004, 1 and A, FNC1, then the pad bits
            string expected = "11" + "0" + "0" + "11111" + "0000000001" + "00000" + "01111" + "0000" + string.Concat(Enumerable.Repeat("00100", 9));
            // 78 is the bit size to fill. The data and FNC1 take 2+1+1+5+10+5+5+4 = 33 bits, and
            // nine 5-bit pad groups add the other 45.
            Assert.Equal(expected, string.Concat(global::Barcode.Gs1BitEncoder.EncodeSymbolBits(data, 78)));
        }

        [Fact]
        public void BitBufferWithoutCapacityGivesItsBits()
        {
            var buffer = new global::Barcode.BitBuffer();
            buffer.addBits("101");
            // A buffer made without a capacity gives just the bits added, one byte per bit.
            Assert.Equal(new byte[] { 1, 0, 1 }, buffer.getBitStream());
        }

        [Theory]
        [InlineData(201, 10, "331234567890", BarcodeFormat.EAN_13, "3312345678903")]
        [InlineData(202, 26, Gtin, BarcodeFormat.CODE_128, "0103312345678903")]
        [InlineData(203, 26, Gtin, BarcodeFormat.CODE_128, "0103312345678903")]
        // the reader takes the linkage digit for a digit of the number
        [InlineData(202, 49, "10331234567890", BarcodeFormat.RSS_14, "0331234567890")]
        [InlineData(201, 52, Gtin, BarcodeFormat.RSS_EXPANDED, Gtin)]
        [InlineData(202, 53, Gtin + "(10)ABC", BarcodeFormat.RSS_EXPANDED, Gtin + "(10)ABC")]
        public void LinearPartDecodes(int type, int linear, string data, BarcodeFormat format, string expected)
        {
            // Modules 3 pixels wide and bars 60 high give the reader enough pixels, and only the
            // linear part is read.
            Result result = Render.Read(Draw(type, linear, data, "(99)1234-abcd", 3, 60), format);
            // result?.Text is null when nothing decodes, which fails the assertion. Contains lets
            // the text hold more than the expected number.
            Assert.Contains(expected, result?.Text);
        }

        [Theory]
        // 30 ISO/IEC 646 characters need more than the 197 bits of CC-A 4 x 7
        [InlineData(201, "(240)abcdefghijklmnopqrstuvwxyzabcd", 0, 0, 0, 0)]
        // 65 bits in CC-B 4 x 4 (version 23), 56 bits
        [InlineData(202, "(99)1234-abcd", 23, 0, 0, 0)]
        // CC-C 3 rows of 4 columns at level 2 hold one byte
        [InlineData(203, "(99)1234-abcd", 0, 3, 4, 2)]
        public void DataTooLongForTheSizeGivesTheErrorPath(int type, string ccData, int ccbVersion, int cccRows, int cccColumns, int cccEcl)
        {
            // Each case holds more data than its size allows, so drawing throws BarcodeException.
            Assert.Throws<BarcodeCore.BarcodeException>(() => Draw(type, 26, Gtin, ccData, 1, 1, ccbVersion, cccRows, cccColumns, cccEcl));
        }
    }
}
