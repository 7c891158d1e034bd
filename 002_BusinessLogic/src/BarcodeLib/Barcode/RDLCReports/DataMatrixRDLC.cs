using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace BarcodeLib.Barcode.RDLCReports
{
    /// <summary>
    /// Data Matrix barcode generator for using in RDLC reports.
    /// </summary>
    public class DataMatrixRDLC
    {
        /// <summary>
        /// Replaced on every draw by ApplySettings, so it holds the settings of the most recent
        /// draw. The generated-size getters read from it.
        /// </summary>
        private F.TrialWatermark dataMatrix;

        /// <summary>
        /// These static defaults are read only by the constructor. Changing one affects instances
        /// created afterwards, not existing ones.
        /// </summary>
        public static string DefaultData = "Data Matrix";
        public static bool DefaultProcessTilde = true;
        public static DataMatrixEncoding DefaultEncoding = DataMatrixEncoding.ASCII;
        public static DataMatrixFormat DefaultFormat = DataMatrixFormat.Format_10X10;

        public static Color DefaultModuleColor = Color.Black;
        public static Color DefaultBackgroundColor = Color.White;

        public static ImageFormat DefaultImageFormat = ImageFormat.Png;
        public static bool DefaultResizeImage = false;
        public static UnitOfMeasure DefaultUOM = UnitOfMeasure.PIXEL;

        public static float DefaultModuleSize = 3;
        public static float DefaultLeftMargin = 0;
        public static float DefaultRightMargin = 0;
        public static float DefaultTopMargin = 0;
        public static float DefaultBottomMargin = 0;
        public static int DefaultResolution = 72;
        public static RotateOrientation DefaultRotate = RotateOrientation.BottomFacingDown;
        public static float DefaultImageWidth = 0;
        public static float DefaultImageHeight = 0;

        // Extension
        public static DataMatrixFNC1Mode DefaultFNC1Mode = DataMatrixFNC1Mode.NotSupported;

        string data;
        bool processTilde; // default is true
        DataMatrixEncoding encoding;
        DataMatrixFormat format;
        ImageFormat imageFormat = DefaultImageFormat;
        bool resizeImage;
        UnitOfMeasure uom;

        float moduleSize;
        float leftMargin;
        float rightMargin;
        float topMargin;
        float bottomMargin;
        int resolution;
        RotateOrientation rotate;
        float imageWidth;
        float imageHeight;
        Color backgroundColor;
        Color moduleColor;

        // Extension
        DataMatrixFNC1Mode fnc1Mode;

        /// <summary>
        /// Construct DataMatrixRDLC
        /// </summary>
        public DataMatrixRDLC()
        {
            this.data = DefaultData;
            this.processTilde = DefaultProcessTilde;
            this.encoding = DefaultEncoding;
            this.format = DefaultFormat;
            this.imageFormat = DefaultImageFormat;
            this.resizeImage = DefaultResizeImage;
            this.uom = DefaultUOM;

            this.moduleSize = DefaultModuleSize;
            this.leftMargin = DefaultLeftMargin;
            this.rightMargin = DefaultRightMargin;
            this.topMargin = DefaultTopMargin;
            this.bottomMargin = DefaultBottomMargin;
            this.resolution = DefaultResolution;
            this.rotate = DefaultRotate;
            this.imageWidth = DefaultImageWidth;
            this.imageHeight = DefaultImageHeight;
            this.backgroundColor = DefaultBackgroundColor;
            this.moduleColor = DefaultModuleColor;
            this.fnc1Mode = DefaultFNC1Mode;

            // Until the first draw, this unconfigured instance is what the generated-size getters
            // query.
            this.dataMatrix = new F.TrialWatermark();
        }

        /// <summary>
        /// create barcode base with current parameters
        /// </summary>
        internal void ApplySettings()
        {
            // Every draw overload calls this first. It builds a fresh object each time, so nothing
            // set for a previous draw carries over.
            this.dataMatrix = new F.TrialWatermark();
            this.dataMatrix.setType(BarcodeCore.BarcodeConstants.DATAMATRIX);
            this.dataMatrix.setData(this.data);
            this.dataMatrix.setProcessTilde(this.processTilde);
            this.dataMatrix.setDataMode((int)this.encoding);
            this.dataMatrix.setFormatMode((int)this.format);
            this.dataMatrix.setAutoResizing(this.resizeImage);
            this.dataMatrix.setUOM(BarcodeUtils.getBarcodeInnerUOM(this.uom));
            this.dataMatrix.setBarWidth(this.moduleSize);
            // Data Matrix modules are square, so the one module size is used for both bar width
            // and bar height.
            this.dataMatrix.setBarHeight(this.moduleSize); //square
            this.dataMatrix.setLeftMargin(this.leftMargin);
            this.dataMatrix.setRightMargin(this.rightMargin);
            this.dataMatrix.setTopMargin(this.topMargin);
            this.dataMatrix.setBottomMargin(this.bottomMargin);
            this.dataMatrix.setResolution(this.resolution);
            this.dataMatrix.setRotate(BarcodeUtils.getBarcodeInnerRotate(this.rotate));
            this.dataMatrix.setBarcodeWidth(this.imageWidth);
            this.dataMatrix.setBarcodeHeight(this.imageHeight);
            this.dataMatrix.setForeColor(this.moduleColor);
            this.dataMatrix.setBackgroundColor(this.backgroundColor);
            this.dataMatrix.setFnc1Mode((int)this.fnc1Mode);
        }

        /// <summary>
        /// Draw barcode to memory, and return the bytes of image
        /// </summary>
        public byte[] drawBarcodeAsBytes()
        {
            // Any exception while drawing, including one caused by an invalid setting, is
            // swallowed and reported as a null result.
            try
            {
                MemoryStream imageStream = new System.IO.MemoryStream();
                this.drawBarcode(imageStream);
                return imageStream.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Draw barcode to specified graphics
        /// </summary>
        /// <param name="graphics"></param>
        public void drawBarcode(Graphics graphics)
        {
            ApplySettings();

            // ImageFormat is not used by the Graphics or Bitmap overloads. Only the file and
            // stream overloads read it.
            dataMatrix.renderBarcode(graphics);
        }

        /// <summary>
        /// Draw barcode to a new bitmap object
        /// </summary>
        public Bitmap drawBarcode()
        {
            ApplySettings();

            return dataMatrix.renderBarcode();
        }

        /// <summary>
        /// Draw barcode to file
        /// </summary>
        public void drawBarcode(string filename)
        {
            ApplySettings();

            // The file overload sets the format on the object, while the stream overload passes it
            // with the call.
            this.dataMatrix.setImageFormat(this.imageFormat);
            this.dataMatrix.renderBarcode(filename);
        }

        /// <summary>
        /// Draw barcode to stream
        /// </summary>
        public void drawBarcode(Stream fileStream)
        {
            ApplySettings();

            this.dataMatrix.renderBarcode(fileStream, this.imageFormat);
        }

        /// <summary>
        /// Source data to encode
        /// </summary>
        public string Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        /// <summary>
        /// Recognize tilde sign '~'
        /// </summary>
        public bool ProcessTilde
        {
            get { return this.processTilde; }
            set { this.processTilde = value; }
        }

        /// <summary>
        /// Data encoding type
        /// </summary>
        public DataMatrixEncoding Encoding
        {
            get { return this.encoding; }
            set { this.encoding = value; }
        }

        /// <summary>
        /// Output barcode size format, suggest using 'Format_10X10'
        /// </summary>
        public DataMatrixFormat Format
        {
            get { return this.format; }
            set { this.format = value; }
        }

        /// <summary>
        /// Resize barcode to reach a reasonable size for the Data input, suggest turn off this switch
        /// </summary>
        public bool ResizeImage
        {
            get { return this.resizeImage; }
            set { this.resizeImage = value; }
        }

        /// <summary>
        /// Unit of measure
        /// </summary>
        public UnitOfMeasure UOM
        {
            get { return this.uom; }
            set
            {
                // Existing sizes are converted from the old unit before the new unit is stored, so
                // they keep their physical size. Setting the same unit leaves the values
                // untouched. Conversion uses the current Resolution, so set Resolution before
                // changing UOM.
                if (this.uom != value)
                    Convert(this.uom, value); //convert first

                this.uom = value;
            }
        }

        /// <summary>
        /// The modulesize or barsize of the barcode
        /// </summary>
        public float ModuleSize
        {
            get { return this.moduleSize; }
            set { this.moduleSize = value; }
        }

        /// <summary>
        /// Left margin of barcode, usually set 0
        /// </summary>
        public float LeftMargin
        {
            get { return this.leftMargin; }
            set { this.leftMargin = value; }
        }

        /// <summary>
        /// Right margin of barcode, usually set 0
        /// </summary>
        public float RightMargin
        {
            get { return this.rightMargin; }
            set { this.rightMargin = value; }
        }

        /// <summary>
        /// Top margin of barcode, usually set 0
        /// </summary>
        public float TopMargin
        {
            get { return this.topMargin; }
            set { this.topMargin = value; }
        }

        /// <summary>
        /// Bottom margin of barcode, usually set 0
        /// </summary>
        public float BottomMargin
        {
            get { return this.bottomMargin; }
            set { this.bottomMargin = value; }
        }

        /// <summary>
        /// Resolution value, set 72 for screen usage
        /// </summary>
        public int Resolution
        {
            // Changing this later does not rescale sizes already converted by a UOM change.
            get { return this.resolution; }
            set { this.resolution = value; }
        }

        /// <summary>
        /// Rotate orientation of the barcode, clockwise
        /// </summary>
        public RotateOrientation Rotate
        {
            get { return this.rotate; }
            set { this.rotate = value; }
        }

        /// <summary>
        /// Width of the barcode image
        /// </summary>
        public float ImageWidth
        {
            get { return this.imageWidth; }
            set { this.imageWidth = value; }
        }

        /// <summary>
        /// Height of the barcode image
        /// </summary>
        public float ImageHeight
        {
            get { return this.imageHeight; }
            set { this.imageHeight = value; }
        }

        /// <summary>
        /// Color of the background of the barcode image
        /// </summary>
        public Color BackgroundColor
        {
            get { return this.backgroundColor; }
            set { this.backgroundColor = value; }
        }

        /// <summary>
        /// Color of the module of the barcode
        /// </summary>
        public Color ModuleColor
        {
            get { return this.moduleColor; }
            set { this.moduleColor = value; }
        }

        /// <summary>
        /// Image format of outputted barcode image
        /// </summary>
        public System.Drawing.Imaging.ImageFormat ImageFormat
        {
            get { return this.imageFormat; }
            set { this.imageFormat = value; }
        }

        /// <summary>
        /// FNC1Mode
        /// </summary>
        public DataMatrixFNC1Mode FNC1Mode
        {
            get { return this.fnc1Mode; }
            set { this.fnc1Mode = value; }
        }

        /// <summary>
        /// Width in pixels of the last generated barcode image
        /// </summary>
        public int getGeneratedImageWidthInPixel()
        {
            // Reflects the most recent draw. Before any draw, it reads the object made in the
            // constructor.
            return this.dataMatrix.getGeneratedBarcodeImageWidthInPixel();
        }

        /// <summary>
        /// Height in pixels of the last generated barcode image
        /// </summary>
        public int getGeneratedImageHeightInPixel()
        {
            return this.dataMatrix.getGeneratedBarcodeImageHeightInPixel();
        }

        /// <summary>
        /// Rescales every length setting at the current resolution. ModuleSize passes false as the
        /// last getSize argument, while margins and image sizes pass true. A new length field must
        /// be added here with the matching flag.
        /// </summary>
        void Convert(UnitOfMeasure from, UnitOfMeasure to)
        {
            //start convert
            this.moduleSize = BarcodeUtils.getSize(from, to, this.moduleSize, this.resolution, false);
            this.leftMargin = BarcodeUtils.getSize(from, to, this.leftMargin, this.resolution, true);
            this.rightMargin = BarcodeUtils.getSize(from, to, this.rightMargin, this.resolution, true);
            this.topMargin = BarcodeUtils.getSize(from, to, this.topMargin, this.resolution, true);
            this.bottomMargin = BarcodeUtils.getSize(from, to, this.bottomMargin, this.resolution, true);
            this.imageWidth = BarcodeUtils.getSize(from, to, this.imageWidth, this.resolution, true);
            this.imageHeight = BarcodeUtils.getSize(from, to, this.imageHeight, this.resolution, true);
        }
    }
}
