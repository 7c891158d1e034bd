namespace BarcodeLib.Barcode
{
    /// <summary>
    /// Barcode type, parsed by EnumUtil from 0 to GS1_DataBarExpandedOmniDirectional.
    /// </summary>
    public enum BarcodeType
    {
        /// <summary>
        /// The explicit numbers fix each name to a value, and the summary gives the accepted range
        /// as 0 to 41. Keep existing numbers unchanged when adding members.
        /// </summary>
        CODE128 = 22,
        GS1_DataBarExpandedOmniDirectional = 41
    }

    /// <summary>
    /// Unit of measure, the engine's UOM value.
    /// </summary>
    public enum UnitOfMeasure
    {
        /// <summary>
        /// These go to the engine only through getBarcodeInnerUOM. That method maps any undefined
        /// value to pixels.
        /// </summary>
        PIXEL = 0,
        CM = 1,
        INCH = 2
    }

    /// <summary>
    /// Rotate orientation of the barcode, clockwise, the engine's rotate value.
    /// </summary>
    public enum RotateOrientation
    {
        /// <summary>
        /// The value times 90 gives the clockwise angle. For example, 3 maps to 270 degrees in
        /// getBarcodeInnerRotate.
        /// </summary>
        BottomFacingDown = 0,
        BottomFacingRight = 1,
        BottomFacingUp = 2,
        BottomFacingLeft = 3
    }

    /// <summary>
    /// Bearer bars around the barcode, the engine's bearer bar value.
    /// </summary>
    public enum BearerBar
    {
        None = 0,
        Frame = 1,
        TopBottom = 2
    }

    /// <summary>
    /// QR Code FNC1 mode, the engine's FNC1 mode value.
    /// </summary>
    public enum QRCodeFNC1Mode
    {
        /// <summary>
        /// The numbers match the Data Matrix FNC1 enum one for one, but the two types stay
        /// separate. Change them together only if both engine values change.
        /// </summary>
        NotSupported = 0,
        FirstPosition = 1,
        SecondPostion = 2
    }

    /// <summary>
    /// Data Matrix FNC1 mode, the engine's FNC1 mode value.
    /// </summary>
    public enum DataMatrixFNC1Mode
    {
        NotSupported = 0,
        FirstPosition = 1,
        SecondPostion = 2
    }

    /// <summary>
    /// Codabar start and stop character.
    /// </summary>
    public enum CodabarStartStopChar
    {
        /// <summary>
        /// There are no explicit values, so A to D are 0 to 3. Reordering or inserting members
        /// changes those numbers.
        /// </summary>
        A,
        B,
        C,
        D
    }

    /// <summary>
    /// Data Matrix data mode, the encoder's MODE_ value.
    /// </summary>
    public enum DataMatrixEncoding
    {
        /// <summary>
        /// Each member equals the encoder constant, so a plain cast passes the mode straight to the
        /// encoder.
        /// </summary>
        AUTO = DataMatrix2.DataMatrixEncoder.MODE_AUTO,
        ASCII = DataMatrix2.DataMatrixEncoder.MODE_ASCII,
        C40 = DataMatrix2.DataMatrixEncoder.MODE_C40,
        TEXT = DataMatrix2.DataMatrixEncoder.MODE_TEXT,
        X12 = DataMatrix2.DataMatrixEncoder.MODE_X12,
        EDIFACT = DataMatrix2.DataMatrixEncoder.MODE_EDIFACT,
        BASE256 = DataMatrix2.DataMatrixEncoder.MODE_BASE256,
        CUSTOMER = DataMatrix2.DataMatrixEncoder.MODE_CUSTOMER
    }

    /// <summary>
    /// Data Matrix symbol size, the encoder's FORMAT_ value (rows X columns).
    /// </summary>
    public enum DataMatrixFormat
    {
        /// <summary>
        /// The square sizes run from 10X10 to 144X144, then the rectangular ones follow. Each value
        /// is the encoder's constant, so the order here does not decide the number.
        /// </summary>
        Format_10X10 = DataMatrix2.DataMatrixEncoder.FORMAT_10X10,
        Format_12X12 = DataMatrix2.DataMatrixEncoder.FORMAT_12X12,
        Format_14X14 = DataMatrix2.DataMatrixEncoder.FORMAT_14X14,
        Format_16X16 = DataMatrix2.DataMatrixEncoder.FORMAT_16X16,
        Format_18X18 = DataMatrix2.DataMatrixEncoder.FORMAT_18X18,
        Format_20X20 = DataMatrix2.DataMatrixEncoder.FORMAT_20X20,
        Format_22X22 = DataMatrix2.DataMatrixEncoder.FORMAT_22X22,
        Format_24X24 = DataMatrix2.DataMatrixEncoder.FORMAT_24X24,
        Format_26X26 = DataMatrix2.DataMatrixEncoder.FORMAT_26X26,
        Format_32X32 = DataMatrix2.DataMatrixEncoder.FORMAT_32X32,
        Format_36X36 = DataMatrix2.DataMatrixEncoder.FORMAT_36X36,
        Format_40X40 = DataMatrix2.DataMatrixEncoder.FORMAT_40X40,
        Format_44X44 = DataMatrix2.DataMatrixEncoder.FORMAT_44X44,
        Format_48X48 = DataMatrix2.DataMatrixEncoder.FORMAT_48X48,
        Format_52X52 = DataMatrix2.DataMatrixEncoder.FORMAT_52X52,
        Format_64X64 = DataMatrix2.DataMatrixEncoder.FORMAT_64X64,
        Format_72X72 = DataMatrix2.DataMatrixEncoder.FORMAT_72X72,
        Format_80X80 = DataMatrix2.DataMatrixEncoder.FORMAT_80X80,
        Format_88X88 = DataMatrix2.DataMatrixEncoder.FORMAT_88X88,
        Format_96X96 = DataMatrix2.DataMatrixEncoder.FORMAT_96X96,
        Format_104X104 = DataMatrix2.DataMatrixEncoder.FORMAT_104X104,
        Format_120X120 = DataMatrix2.DataMatrixEncoder.FORMAT_120X120,
        Format_132X132 = DataMatrix2.DataMatrixEncoder.FORMAT_132X132,
        Format_144X144 = DataMatrix2.DataMatrixEncoder.FORMAT_144X144,
        Format_8X18 = DataMatrix2.DataMatrixEncoder.FORMAT_8X18,
        Format_8X32 = DataMatrix2.DataMatrixEncoder.FORMAT_8X32,
        Format_12X26 = DataMatrix2.DataMatrixEncoder.FORMAT_12X26,
        Format_12X36 = DataMatrix2.DataMatrixEncoder.FORMAT_12X36,
        Format_16X36 = DataMatrix2.DataMatrixEncoder.FORMAT_16X36,
        Format_16X48 = DataMatrix2.DataMatrixEncoder.FORMAT_16X48
    }

    /// <summary>
    /// PDF417 data mode, the engine's data mode value from 0 to 4.
    /// </summary>
    public enum PDF417Encoding
    {
    }

    /// <summary>
    /// PDF417 error correction level, from 0 to 8.
    /// </summary>
    public enum PDF417ErrorCorrectionLevel
    {
    }

    /// <summary>
    /// QR Code data mode, the engine's data mode value from 0 to 5.
    /// </summary>
    public enum QRCodeEncoding
    {
    }

    /// <summary>
    /// QR Code error correction level, from 0 to 3.
    /// </summary>
    public enum QRCodeErrorCorrectionLevel
    {
    }

    /// <summary>
    /// QR Code version, from 1 to 40.
    /// </summary>
    public enum QRCodeVersion
    {
    }
}
