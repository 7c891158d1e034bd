namespace Barcodes
{
    /// <summary>
    /// A recorder designed for recording process information  
    /// for analysis purpose.
    /// </summary>
    /// 
    internal abstract class DebugRecorder
    {
        /// <summary>
        /// Kind ids passed as the first argument of Record.
        /// </summary>
        internal static int RecordSpec = 1;
        internal static int RecordCodewords = 2;
        internal static int RecordBars = 3;
        internal static int RecordBars2D = 4;

        public DebugRecorder()
        {
        }

        /// <summary>
        /// Record an object of a particular type
        /// </summary>
        /// <param name="type">type of data object being recorded</param>
        /// <param name="data">data object being recorded</param>
        public abstract void Record(int type, object data);

        /// <summary>
        /// Call this function to Pack all recorded data objects into one   
        /// binary object
        /// </summary>
        public abstract PackedRecord Pack();
    }
}
