/*
 * Draws each EAN, UPC, ISBN and ISSN style type number with 2-pixel bars, 80-pixel height and an
 * optional 2- or 5-digit add-on. It reads each image back with ZXing and compares the text, with
 * the add-on joined after a plus sign. Other tests measure the add-on's gap and height from the
 * longest dark run in each pixel column. They also compare image heights with the text parts
 * switched off, call the encoders directly for the top text and for validation, and expect
 * BarcodeException with the invalid-data message for bad input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;
using ZXing;

namespace BarcodeLib.Tests
{
    public class EanUpcTests
    {
        /// <summary>
        /// The main bars and guards are exactly this many pixels tall, which lets the add-on test
        /// find the guards' end and lets the text-off image height be checked.
        /// </summary>
        const int BarHeight = 80;

        static Bitmap Draw(int type, string data, string addOn = null, Action<BarcodeCore.BarcodeRenderer> setup = null)
        {
            return Render.Draw(type, data, r =>
            {
                r.setBarWidth(2);
                r.setBarHeight(BarHeight);
                // This default 18-pixel gap before the add-on can be overridden by a test through
                // setup.
                r.setSupSpace(18);
                if (addOn != null)
                    r.setSData(addOn);
                // The setup callback runs after the defaults, so a test's own settings take
                // precedence over them.
                setup?.Invoke(r);
            });
        }

        /// <summary>
        /// The decoded text, with "+add-on" when ZXing reads one
        /// </summary>
        static string Read(Bitmap image, BarcodeFormat format)
        {
            // The hint lists the add-on lengths 2 and 5, the only two used in these cases.
            var hints = new Dictionary<DecodeHintType, object> { { DecodeHintType.ALLOWED_EAN_EXTENSIONS, new[] { 2, 5 } } };
            Result result = Render.Read(image, format, false, hints);
            if (result == null)
                return null;
            object addOn;
            // ZXing returns the add-on in the result metadata, not in Text, so it is joined with a
            // plus sign to match the expected strings.
            if (result.ResultMetadata != null && result.ResultMetadata.TryGetValue(ResultMetadataType.UPC_EAN_EXTENSION, out addOn))
                return result.Text + "+" + addOn;
            return result.Text;
        }

        [Theory]
        [InlineData(7, "1234567", null, BarcodeFormat.EAN_8, "12345670")]
        [InlineData(8, "1234567", "12", BarcodeFormat.EAN_8, "12345670+12")]
        [InlineData(9, "1234567", "12345", BarcodeFormat.EAN_8, "12345670+12345")]
        [InlineData(10, "123456789012", null, BarcodeFormat.EAN_13, "1234567890128")]
        [InlineData(11, "123456789012", "34", BarcodeFormat.EAN_13, "1234567890128+34")]
        [InlineData(12, "123456789012", "51234", BarcodeFormat.EAN_13, "1234567890128+51234")]
        [InlineData(13, "978030640615", null, BarcodeFormat.EAN_13, "9780306406157")]
        [InlineData(46, "978030640615", "12", BarcodeFormat.EAN_13, "9780306406157+12")]
        [InlineData(14, "979123456789", "90000", BarcodeFormat.EAN_13, "9791234567896+90000")]
        [InlineData(15, "030640615", null, BarcodeFormat.EAN_13, "9770306406158")]
        [InlineData(16, "030640615", "07", BarcodeFormat.EAN_13, "9770306406158+07")]
        [InlineData(47, "030640615", "12345", BarcodeFormat.EAN_13, "9770306406158+12345")]
        [InlineData(40, "03600029145", null, BarcodeFormat.UPC_A, "036000291452")]
        [InlineData(41, "03600029145", "99", BarcodeFormat.UPC_A, "036000291452+99")]
        [InlineData(42, "03600029145", "24680", BarcodeFormat.UPC_A, "036000291452+24680")]
        [InlineData(43, "123456", null, BarcodeFormat.UPC_E, "01234565")]
        [InlineData(44, "123456", "12", BarcodeFormat.UPC_E, "01234565+12")]
        [InlineData(45, "123456", "12345", BarcodeFormat.UPC_E, "01234565+12345")]
        public void EachTypeDrawsWhatDecodesBack(int type, string data, string addOn, BarcodeFormat format, string expected)
        {
            Assert.Equal(expected, Read(Draw(type, data, addOn), format));
        }

        [Fact]
        public void FiveDigitAddOnTakesEachParityRow()
        {
            // 0000d has the add-on check digit 3d mod 10: d = 0..9 reaches every parity row
            for (int d = 0; d <= 9; d++)
            {
                // As d runs from 0 to 9, 3d mod 10 gives 0, 3, 6, 9, 2, 5, 8, 1, 4 and 7. Each
                // check digit occurs once, because 3 and 10 share no factor.
                string addOn = "0000" + d;
                Assert.Equal("1234567890128+" + addOn, Read(Draw(12, "123456789012", addOn), BarcodeFormat.EAN_13));
            }
        }

        [Theory]
        [InlineData("654320", 0, "06543208")]
        [InlineData("654333", 0, "06543333")]
        [InlineData("654344", 0, "06543444")]
        [InlineData("654379", 0, "06543792")]
        [InlineData("123456", 1, "11234562")]
        [InlineData("654321", 1, "16543214")]
        public void UpcENumberSystemAndExpansionGiveTheCheckDigit(string data, int numberSystem, string expected)
        {
            // The number system gives the leading 0 or 1. For example, 654320 ends in 0, so it
            // expands to 0 65000 00432. Weighting the odd positions by 3 gives 33 + 9 = 42, so the
            // check digit is 8, and the text reads 06543208.
            Assert.Equal(expected, Read(Draw(43, data, null, r => r.setUpceNumberSystem(numberSystem)), BarcodeFormat.UPC_E));
        }

        [Fact]
        public void CheckDigitIsAddedEvenWhenNotAskedFor()
        {
            // Both checksum switches are off, yet the decoded text still ends in the check digit
            // 8.
            Bitmap image = Draw(10, "123456789012", null, r => { r.setAddCheckSum(false); r.setShowCheckSumChar(false); });
            Assert.Equal("1234567890128", Read(image, BarcodeFormat.EAN_13));
        }

        /// <summary>
        /// Longest dark run of each column
        /// </summary>
        static int[] DarkRuns(Bitmap image)
        {
            var runs = new int[image.Width];
            for (int x = 0; x < image.Width; x++)
            {
                int run = 0;
                for (int y = 0; y < image.Height; y++)
                {
                    // A light pixel resets the run, so runs[x] ends as the tallest unbroken dark
                    // stretch in column x. A brightness below 0.5 counts as dark.
                    run = image.GetPixel(x, y).GetBrightness() < 0.5f ? run + 1 : 0;
                    runs[x] = Math.Max(runs[x], run);
                }
            }
            return runs;
        }

        [Theory]
        [InlineData(0.5f, 14, 40)]
        [InlineData(0.8f, 20, 64)]
        [InlineData(1.5f, 16, 64)]
        public void AddOnHeightRatioAndSpaceTakeEffect(float supHeight, int supSpace, int addOnHeight)
        {
            Bitmap image = Draw(12, "123456789012", "12345", r => { r.setSupHeight(supHeight); r.setSupSpace(supSpace); r.setShowText(false); });
            int[] runs = DarkRuns(image);
            // Text is off and the add-on is shorter than 80 pixels in every case, so the last
            // full-height column is the end of the main symbol's right guard.
            int guardEnd = Array.FindLastIndex(runs, run => run == BarHeight);
            // The first dark column after the guard starts the add-on, so the light columns
            // between them measure the gap set by setSupSpace.
            int addOnStart = Array.FindIndex(runs, guardEnd + 1, run => run > 0);
            Assert.Equal(supSpace, addOnStart - guardEnd - 1);
            // The add-on height is the ratio times 80: 0.5 gives 40 and 0.8 gives 64. A ratio of
            // 1.5 also gives 64, so the add-on does not grow past that.
            Assert.Equal(addOnHeight, runs.Skip(addOnStart).Max());
        }

        [Theory]
        [InlineData(13, "978030640615", "9780306406157")]
        [InlineData(15, "030640615", "9770306406158")]
        public void TopTextAndTextCanBeSwitchedOff(int type, string data, string expected)
        {
            Bitmap full = Draw(type, data);
            Bitmap noTopText = Draw(type, data, null, r => r.setShowTopText(false));
            Bitmap noText = Draw(type, data, null, r => r.setShowText(false));
            // Switching off only the top text removes rows above the bars, while switching off all
            // text leaves just the 80-pixel bars, and each version must still decode.
            Assert.True(noTopText.Height < full.Height);
            Assert.Equal(BarHeight, noText.Height);
            foreach (Bitmap image in new[] { full, noTopText, noText })
                Assert.Equal(expected, Read(image, BarcodeFormat.EAN_13));
        }

        [Theory]
        [InlineData(13, "978030640615", "ISBN 978-0-306406-15-7")]
        [InlineData(15, "030640615", "ISSN 0306-4069")]
        [InlineData(15, "243456100", "ISSN 2434-561X")]
        public void TopTextShowsTheNumberWithItsOwnCheckCharacter(int type, string data, string topText)
        {
            Barcodes4.BarcodeEncoder encoder = Barcodes4.BarcodeEncoderFactory.GetBarcodeEncode(type);
            int[] valid = encoder.validate(data.Select(c => (int)c).ToArray());
            // The top text, element 3 of convertToHRI's result, carries its own check character,
            // which differs from the EAN digit: ISSN 0306-4069 against 9770306406158, and X for
            // 243456100.
            Assert.Equal(topText, encoder.convertToHRI(valid, true)[3].textStr);
        }

        [Theory]
        [InlineData(7, "123456", null)]
        [InlineData(10, "1234567890128", null)]
        [InlineData(10, "12345678901A", null)]
        [InlineData(40, "0360002914", null)]
        [InlineData(43, "0123456", null)]
        [InlineData(15, "03064061", null)]
        [InlineData(13, "977030640615", null)]
        [InlineData(46, "977030640615", "12")]
        [InlineData(8, "1234567", null)]
        [InlineData(11, "123456789012", "12345")]
        [InlineData(12, "123456789012", "1234A")]
        [InlineData(45, "123456", "1234")]
        public void WrongInputTakesTheEngineErrorPath(int type, string data, string addOn)
        {
            // Every cause, whether a wrong length, a letter, a 977 prefix for types 13 and 46, or
            // a bad add-on, must give the same invalid-data message.
            var e = Assert.Throws<BarcodeCore.BarcodeException>(() => Draw(type, data, addOn));
            Assert.Equal(BarcodeCore.BarcodeException.ERR_MSG_INVALID_DATA_MESSAGE, e.getError());
        }

        [Fact]
        public void EncodersRefuseANonDigitOfTheRightLength()
        {
            // the engine checks each character first; translate relies on the encoder's own check
            Func<Barcodes4.BarcodeEncoder, string, int[]> validate = (encoder, data) => encoder.validate(data.Select(c => (int)c).ToArray());
            Assert.Null(validate(Barcodes4.BarcodeEncoderFactory.GetBarcodeEncode(7), "123A567"));
            Assert.Null(validate(Barcodes4.BarcodeEncoderFactory.GetBarcodeEncode(40), "0360A029145"));
            Assert.Null(validate(Barcodes4.BarcodeEncoderFactory.GetBarcodeEncode(43), "12A456"));
            Assert.Null(validate(Barcodes4.BarcodeEncoderFactory.GetBarcodeEncode(13), "97803064A615"));
            Assert.Null(validate(Barcodes4.BarcodeEncoderFactory.GetBarcodeEncode(15), "0306A0615"));
            // UpcAEncoder2 is created directly rather than through the factory. Its NotNull case
            // shows that twelve digits pass, so the null result comes from the letter and not from
            // the length.
            Assert.Null(validate(new App.Barcodes.UpcAEncoder2(), "A23456789012"));
            Assert.NotNull(validate(new App.Barcodes.UpcAEncoder2(), "123456789012"));
        }
    }
}
