/*
 * Configures a barcode renderer subclass in its constructor: trial flag off, then message text,
 * frequency, font, red color and a bottom-centre position constant of 1.
 */
namespace F
{
    internal class TrialWatermark : BarcodeCore.BarcodeRenderer
    {
        public TrialWatermark()
        {
            isTrial(false);
            displayFrequency(3);
            messageContent("Trial");
            messageFontStyle("Arial", 0, System.Drawing.FontStyle.Regular);
            messageColor(System.Drawing.Color.Red);
            messagePosition(messagePositionEnum.BOTTOM_CENTER);
        }
    }

    internal static class messagePositionEnum
    {
        public const int BOTTOM_CENTER = 1;
    }
}
