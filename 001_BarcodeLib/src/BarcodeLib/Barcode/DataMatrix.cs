/*
 * Configures and draws a Data Matrix barcode by keeping every setting in fields and copying them
 * into a fresh BarcodeRenderer each time a draw method runs. Static Default* fields seed a new
 * instance. Size, margin and image-dimension settings start as NaN, and their getters resolve the
 * default through BarcodeUtils at read time. Each drawBarcode overload calls BuildRenderer and
 * then renders to a Graphics, a Bitmap, a file or a stream, and drawBarcodeAsBytes wraps the
 * stream overload. The generated-size getters read whichever renderer the latest draw left behind,
 * so they belong after a draw.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BarcodeLib.Barcode;
using BarcodeCore;

namespace BarcodeLib.Barcode
{
    /// <summary>
    /// Property setters store values without checking them, so any rejection comes from the
    /// renderer during BuildRenderer or drawing.
    /// </summary>
    public class DataMatrix
    {
        /// <summary>
        /// The constructor copies these statics into instance fields, so changing them later leaves
        /// existing instances alone. The exception is the NaN-backed float settings, whose defaults
        /// are looked up on every read.
        /// </summary>
        public static string DefaultData = "Data Matrix";
        public static bool DefaultProcessTilde = true;
        public static DataMatrixEncoding DefaultEncoding = DataMatrixEncoding.ASCII;
        public static DataMatrixFormat DefaultFormat = DataMatrixFormat.Format_10X10;
        public static Color DefaultModuleColor = Color.Black;
        public static Color DefaultBackgroundColor = Color.White;
        public static bool DefaultResizeImage = false;
        public static UnitOfMeasure DefaultUOM = UnitOfMeasure.PIXEL;
        public static float DefaultModuleSize = 3f;
        public static float DefaultLeftMargin = 0F;
        public static float DefaultRightMargin = 0F;
        public static float DefaultTopMargin = 0F;
        public static float DefaultBottomMargin = 0F;
        public static int DefaultResolution = 72;
        public static RotateOrientation DefaultRotate = RotateOrientation.BottomFacingDown;
        public static float DefaultImageWidth = 0F;
        public static float DefaultImageHeight = 0F;
        public static bool DefaultBWRRatioMode = true;
        /// <summary>
        /// Unlike the other float settings, the constructor copies this value directly instead of
        /// storing NaN, so the getter returns it as stored unless NaN is assigned.
        /// </summary>
        public static float DefaultBWRFactor = 0F;
        public static DataMatrixFNC1Mode DefaultFNC1Mode = DataMatrixFNC1Mode.NotSupported;
        public static System.Drawing.Imaging.ImageFormat DefaultImageFormat = System.Drawing.Imaging.ImageFormat.Png;
        public static bool DefaultIsThrowException = false;

        /// <summary>
        /// NaN marks a float setting as not set by the caller. It must be tested with float.IsNaN,
        /// because NaN never compares equal to itself.
        /// </summary>
        private const float INVALID_FLOAT = float.NaN;
        private string _strData;
        private bool _bProcessTilde;
        private DataMatrixEncoding _dataMatrixEncoding;
        private DataMatrixFormat _dataMatrixFormat;
        private bool _bResizeImage;
        private UnitOfMeasure _uom;
        private float _fModuleSize;
        private float _fLeftMargin;
        private float _fRightMargin;
        private float _fTopMargin;
        private float _fBottomMargin;
        private int _iResolution;
        private RotateOrientation _rotate;
        private float _fImageWidth;
        private float _fImageHeight;
        private bool _bBWRRatioMode;
        private float _fBWRFactor;
        private Color _backgroundColor;
        private Color _moduleColor;
        private DataMatrixFNC1Mode _fnc1Mode;
        private System.Drawing.Imaging.ImageFormat _imageFormat;
        private bool _bIsThrowException;

        /// <summary>
        /// BuildRenderer replaces this on each draw. The constructor's instance matters only to the
        /// generated-size getters before the first draw.
        /// </summary>
        private BarcodeRenderer _renderer;

        /// <summary>
        /// Returns a caller-set value unchanged. For NaN, it asks BarcodeUtils for the default
        /// using DefaultResolution (the static, not this instance's Resolution) and the current
        /// unit of measure. Assigning NaN to a property therefore restores its default.
        /// </summary>
        private float _getModuleSetting(float settingValue, float defaultSettingValue)
        {
            if (!float.IsNaN(settingValue))
            {
                return settingValue;
            }
            else
            {
                return BarcodeUtils.getDefaultSetting(defaultSettingValue, DefaultResolution, _uom);
            }
        }


        public DataMatrix()
        {
            _strData = DefaultData;
            _bProcessTilde = DefaultProcessTilde;
            _dataMatrixEncoding = DefaultEncoding;
            _dataMatrixFormat = DefaultFormat;
            _bResizeImage = DefaultResizeImage;
            _uom = DefaultUOM;
            // These are stored as NaN rather than as defaults, so a unit of measure chosen after
            // construction still applies when the getter resolves the default.
            _fModuleSize = INVALID_FLOAT;
            _fLeftMargin = INVALID_FLOAT;
            _fRightMargin = INVALID_FLOAT;
            _fTopMargin = INVALID_FLOAT;
            _fBottomMargin = INVALID_FLOAT;
            _iResolution = DefaultResolution;
            _rotate = DefaultRotate;
            _fImageWidth = INVALID_FLOAT;
            _fImageHeight = INVALID_FLOAT;
            _bBWRRatioMode = DefaultBWRRatioMode;
            _fBWRFactor = DefaultBWRFactor;
            _moduleColor = DefaultModuleColor;
            _backgroundColor = DefaultBackgroundColor;
            _fnc1Mode = DefaultFNC1Mode;

            _imageFormat = DefaultImageFormat;
            _bIsThrowException = DefaultIsThrowException;

            _renderer = new BarcodeRenderer();
        }

        /// <summary>
        /// Configures a new local renderer and only then assigns it to _renderer, so a
        /// half-configured renderer is never kept. If any setter throws, the exception is swallowed
        /// and an unconfigured BarcodeRenderer is kept instead. Drawing then uses the renderer's
        /// own defaults rather than this object's settings.
        /// </summary>
        internal void BuildRenderer()
        {
            BarcodeRenderer barcoder = new BarcodeRenderer();
            try
            {
                barcoder.setType(102);
                barcoder.setData(this._strData);
                barcoder.setProcessTilde(_bProcessTilde);

                // Enum values are passed as their underlying integers, so renumbering the enum
                // members changes what the renderer receives.
                barcoder.setDataMode((int)_dataMatrixEncoding);
                barcoder.setFormatMode((int)_dataMatrixFormat);

                barcoder.setAutoResizing(_bResizeImage);
                barcoder.setUOM(BarcodeUtils.getBarcodeInnerUOM(_uom));
                // Both bar width and bar height receive the module size. The property getters are
                // used here rather than the fields, so NaN is replaced by the resolved default
                // before it reaches the renderer.
                barcoder.setBarWidth(this.ModuleSize);
                barcoder.setBarHeight(this.ModuleSize);

                barcoder.setLeftMargin(this.LeftMargin);
                barcoder.setRightMargin(this.RightMargin);
                barcoder.setTopMargin(this.TopMargin);
                barcoder.setBottomMargin(this.BottomMargin);
                barcoder.setResolution(_iResolution);
                barcoder.setRotate(BarcodeUtils.getBarcodeInnerRotate(_rotate));
                barcoder.setBarcodeWidth(this.ImageWidth);
                barcoder.setBarcodeHeight(this.ImageHeight);
                barcoder.setBWRMode(_bBWRRatioMode ? 1 : 0);
                // The raw field is passed here, not the BWRFactor getter. If NaN is assigned, the
                // renderer receives NaN while the property reports the resolved default.
                barcoder.setBWRFactor(_fBWRFactor);
                barcoder.setForeColor(_moduleColor);
                barcoder.setBackgroundColor(_backgroundColor);

                barcoder.setFnc1Mode((int)_fnc1Mode);


                // Exception mode is 1 when IsThrowException is true and 2 otherwise. It is paired
                // with a fixed message and position 0.
                barcoder.setExceptionMode(_bIsThrowException ? 1 : 2);
                barcoder.setExceptionMessage("Invalid Settings");
                barcoder.setExceptionPosition(0);
            }
            catch (Exception)
            {
                barcoder = new BarcodeRenderer();
            }
            _renderer = barcoder;
        }

        /// <summary>
        /// Renders into a MemoryStream in ImageFormat and returns its bytes. Any exception from
        /// building or rendering yields null instead of propagating, even when IsThrowException is
        /// true.
        /// </summary>
        public byte[] drawBarcodeAsBytes()
        {
            try
            {
                System.IO.MemoryStream outStream = new System.IO.MemoryStream();
                this.drawBarcode((System.IO.Stream)outStream);
                return outStream.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Each overload rebuilds the renderer first, so settings changed since the last draw take
        /// effect.
        /// </summary>
        public void drawBarcode(System.Drawing.Graphics graphics)
        {
            this.BuildRenderer();
            _renderer.renderBarcode(graphics);
        }

        public System.Drawing.Bitmap drawBarcode()
        {
            this.BuildRenderer();
            return _renderer.renderBarcode();
        }

        /// <summary>
        /// This overload sets the image format on the renderer before rendering to the named file,
        /// while the stream overload passes the format as an argument.
        /// </summary>
        public void drawBarcode(String filename)
        {
            this.BuildRenderer();
            _renderer.setImageFormat(_imageFormat);
            _renderer.renderBarcode(filename);
        }

        public void drawBarcode(System.IO.Stream fileStream)
        {
            this.BuildRenderer();
            _renderer.renderBarcode(fileStream, _imageFormat);
        }

        /// <summary>
        /// Reports the pixel size from the renderer of the most recent draw. Before any draw, it
        /// queries the renderer created in the constructor.
        /// </summary>
        public int getGeneratedImageWidthInPixel()
        {
            return _renderer.getGeneratedBarcodeImageWidthInPixel();
        }

        public int getGeneratedImageHeightInPixel()
        {
            return _renderer.getGeneratedBarcodeImageHeightInPixel();
        }

        public string Data
        {
            get { return _strData; }
            set { _strData = value; }
        }

        public bool ProcessTilde
        {
            get { return _bProcessTilde; }
            set { _bProcessTilde = value; }
        }

        public DataMatrixEncoding Encoding
        {
            get { return _dataMatrixEncoding; }
            set { _dataMatrixEncoding = value; }
        }

        public DataMatrixFormat Format
        {
            get { return _dataMatrixFormat; }
            set { _dataMatrixFormat = value; }
        }

        public bool ResizeImage
        {
            get { return _bResizeImage; }
            set { _bResizeImage = value; }
        }

        public UnitOfMeasure UOM
        {
            get { return _uom; }
            set { _uom = value; }
        }

        /// <summary>
        /// Assigning NaN clears the value, so the getter falls back to DefaultModuleSize converted
        /// for the current unit. Any other value, including zero or a negative one, is stored as
        /// given.
        /// </summary>
        public float ModuleSize
        {
            get { return _getModuleSetting(_fModuleSize, DefaultModuleSize); }
            set { _fModuleSize = value; }
        }

        public float LeftMargin
        {
            get { return _getModuleSetting(_fLeftMargin, DefaultLeftMargin); }
            set { _fLeftMargin = value; }
        }

        public float RightMargin
        {
            get { return _getModuleSetting(_fRightMargin, DefaultRightMargin); }
            set { _fRightMargin = value; }
        }

        public float TopMargin
        {
            get { return _getModuleSetting(_fTopMargin, DefaultTopMargin); }
            set { _fTopMargin = value; }
        }

        public float BottomMargin
        {
            get { return _getModuleSetting(_fBottomMargin, DefaultBottomMargin); }
            set { _fBottomMargin = value; }
        }

        /// <summary>
        /// This value goes to the renderer but is not used when resolving NaN-backed defaults,
        /// which use DefaultResolution instead.
        /// </summary>
        public int Resolution
        {
            get { return _iResolution; }
            set { _iResolution = value; }
        }

        public RotateOrientation Rotate
        {
            get { return _rotate; }
            set { _rotate = value; }
        }

        /// <summary>
        /// An unset width resolves from DefaultImageWidth, which is 0 unless the static is changed.
        /// </summary>
        public float ImageWidth
        {
            get { return _getModuleSetting(_fImageWidth, DefaultImageWidth); }
            set { _fImageWidth = value; }
        }

        public float ImageHeight
        {
            get { return _getModuleSetting(_fImageHeight, DefaultImageHeight); }
            set { _fImageHeight = value; }
        }

        public bool BWRRatioMode
        {
            get { return _bBWRRatioMode; }
            set { _bBWRRatioMode = value; }
        }

        /// <summary>
        /// The getter resolves NaN like the other float settings, but BuildRenderer reads the field
        /// directly.
        /// </summary>
        public float BWRFactor
        {
            get { return _getModuleSetting(_fBWRFactor, DefaultBWRFactor); }
            set { _fBWRFactor = value; }
        }

        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public Color ModuleColor
        {
            get { return _moduleColor; }
            set { _moduleColor = value; }
        }

        public DataMatrixFNC1Mode FNC1Mode
        {
            get { return _fnc1Mode; }
            set { _fnc1Mode = value; }
        }

        public System.Drawing.Imaging.ImageFormat ImageFormat
        {
            get { return _imageFormat; }
            set { _imageFormat = value; }
        }

        /// <summary>
        /// Read only when the renderer is built, so a change takes effect at the next draw.
        /// </summary>
        public bool IsThrowException
        {
            get { return _bIsThrowException; }
            set { _bIsThrowException = value; }
        }
    }
}
