using BarcodeLib.Barcode;

// Draws a Data Matrix PNG of the text given on the command line: Example.exe <text> [file]
class Program
{
    static void Main(string[] args)
    {
        DataMatrix barcode = new DataMatrix();
        barcode.Data = args.Length > 0 ? args[0] : "Data Matrix";
        barcode.drawBarcode(args.Length > 1 ? args[1] : "datamatrix.png");
    }
}
