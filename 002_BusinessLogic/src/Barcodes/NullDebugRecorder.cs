/*
 * Recorder that discards all data: Record does nothing and Pack returns null, so callers of Pack
 * must accept null.
 */
namespace Barcodes
{
    /// <summary>
    /// Dummy class for void function
    /// </summary>
    internal class NullDebugRecorder : DebugRecorder
    {
        public NullDebugRecorder()
        {
        }

        public override void Record(int type, object data)
        {
            return;
        }

        public override PackedRecord Pack()
        {
            return null;
        }
    }
}
