/*
 * Empty abstract base for the result a recorder's Pack returns.
 */
namespace Barcodes
{
    internal abstract class PackedRecord
    {
        public PackedRecord()
        {
        }
    }
}
