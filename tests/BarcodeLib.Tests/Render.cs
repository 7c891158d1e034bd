using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using ZXing;

// libgdiplus is not safe for drawing text from several threads at once
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BarcodeLib.Tests
{
    /// <summary>
    /// Draws symbols through the engine and reads them back with ZXing.Net
    /// </summary>
    static class Render
    {
        /// <summary>
        /// Draw data of the engine's type number, with the options set by setup
        /// </summary>
        public static Bitmap Draw(int type, string data, Action<BarcodeCore.BarcodeRenderer> setup = null)
        {
            var renderer = new BarcodeCore.BarcodeRenderer();
            renderer.setType(type);
            renderer.setData(data);
            // Leaves the default exception mode, which embeds the error message in the image
            // instead of throwing.
            renderer.setExceptionMode(1);
            // Setup runs after type and data are set, so it can override either.
            setup?.Invoke(renderer);
            return renderer.renderBarcode();
        }

        /// <summary>
        /// Read the symbol on a white border, or null when none is found
        /// </summary>
        public static Result Read(Bitmap image, BarcodeFormat format, bool pureBarcode = false, IDictionary<DecodeHintType, object> hints = null)
        {
            // A 20-pixel white margin on every side (40 per dimension) gives the reader a quiet
            // zone even when the symbol is drawn without one.
            using (var padded = new Bitmap(image.Width + 40, image.Height + 40))
            {
                using (Graphics g = Graphics.FromImage(padded))
                {
                    g.Clear(Color.White);
                    g.DrawImage(image, 20, 20, image.Width, image.Height);
                }
                // AutoRotate lets rotated renderings decode too.
                var reader = new BarcodeReader { AutoRotate = true };
                // Only the expected format is tried, so a read as some other symbology counts as a
                // failure.
                reader.Options.PossibleFormats = new[] { format };
                reader.Options.TryHarder = true;
                reader.Options.PureBarcode = pureBarcode;
                if (hints != null)
                {
                    foreach (var hint in hints)
                    {
                        // The indexer overwrites any earlier value for the same hint.
                        reader.Options.Hints[hint.Key] = hint.Value;
                    }
                }
                return reader.Decode(padded);
            }
        }

        /// <summary>
        /// Module rows of a symbol drawn one pixel a module, as bit strings without trailing light modules
        /// </summary>
        public static string[] ModuleRows(Bitmap image)
        {
            var rows = new string[image.Height];
            for (int y = 0; y < image.Height; y++)
            {
                var bits = new StringBuilder();
                for (int x = 0; x < image.Width; x++)
                {
                    // Brightness below 0.5 counts as a dark module ('1').
                    bits.Append(image.GetPixel(x, y).GetBrightness() < 0.5f ? '1' : '0');
                }
                // Trimming makes rows comparable whatever the image width. An all-light row
                // becomes an empty string.
                rows[y] = bits.ToString().TrimEnd('0');
            }
            return rows;
        }

        /// <summary>
        /// Rows as zint --dump prints them (hex, rows split by '|'), as bit strings without trailing light modules
        /// </summary>
        public static string[] DumpRows(string dump)
        {
            // Spaces are dropped and each hex digit becomes four bits: "C0" gives "11000000",
            // trimmed to "11" to match ModuleRows.
            return dump.Split('|').Select(row => string.Concat(row.Replace(" ", "")
                .Select(h => Convert.ToString(Convert.ToInt32(h.ToString(), 16), 2).PadLeft(4, '0'))).TrimEnd('0')).ToArray();
        }
    }
}
