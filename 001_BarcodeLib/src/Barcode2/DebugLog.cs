namespace Barcode2
{
    /// <summary>
    /// Log sink for debug messages of the painter.
    /// </summary>
    internal class DebugLog
    {
        public static readonly DebugLog Instance = new DebugLog();

        public void debug(string message)
        {
            // Debug.WriteLine output appears only when the calling code is compiled with DEBUG
            // defined.
            System.Diagnostics.Debug.WriteLine(message);
        }
    }
}
