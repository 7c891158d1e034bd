namespace Barcodes2
{
    /// <summary>
    /// Code 39 Extended (type 4)
    /// </summary>
    class Symbology4 : Code39Writer
    {
        public Symbology4()
        {
            encodingType = 4;
        }
    }
}
