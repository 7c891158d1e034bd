/*
 * Turns string settings into barcode enum values, returning a fallback whenever the text is null,
 * unrecognised or out of range. Most methods take the fallback from the caller; parseBarcodeType
 * uses a fixed fallback of CODE128 instead. Name-based parsers compare the text against fixed
 * names or digit strings. Numeric parsers run Int32.Parse, check the number against a fixed range
 * and cast it, and they catch parse exceptions instead of letting them propagate.
 */
using System;

namespace BarcodeLib.Barcode
{
    /// <summary>
    /// parse barcode string parameter to barcode enum type with default value.
    /// </summary>
    public class EnumUtil
    {
        /// <summary>
        /// convert string to BarcodeType enum type, CODE128 if invalid
        /// </summary>
        public static BarcodeType parseBarcodeType(string strType)
        {
            // Int32.Parse throws on null, empty, non-numeric or overflowing text, and the catch
            // below turns each of those cases into CODE128.
            try
            {
                int type = Int32.Parse(strType);
                // Keeps the cast between 0 and the numeric value of
                // GS1_DataBarExpandedOmniDirectional; for example, "-1" or any larger number gives
                // CODE128 instead of being cast.
                if (type < 0 || type > (int)Barcode.BarcodeType.GS1_DataBarExpandedOmniDirectional)
                    return Barcode.BarcodeType.CODE128;

                return (Barcode.BarcodeType)type;
            }
            catch (Exception)
            {
                // There is no caller-supplied default here, so "abc" and "" both come back as
                // CODE128.
                return Barcode.BarcodeType.CODE128;
            }
        }

        /// <summary>
        /// convert string to UnitOfMeasure enum type
        /// </summary>
        public static UnitOfMeasure parseUnitOfMeasure(string strUOM, UnitOfMeasure defaultUOM)
        {
            // The null check has to come first because the ToUpper calls below would throw on
            // null.
            if (strUOM == null) return defaultUOM;

            // Names match without regard to case through ToUpper, but digits must match exactly:
            // "pixel", "Pixel" and "0" all give PIXEL, while " 0" with a leading space falls
            // through to the default.
            if (strUOM.ToUpper().Equals("PIXEL") || strUOM.Equals("0")) return Barcode.UnitOfMeasure.PIXEL;
            if (strUOM.ToUpper().Equals("CM") || strUOM.Equals("1")) return Barcode.UnitOfMeasure.CM;
            if (strUOM.ToUpper().Equals("INCH") || strUOM.Equals("2")) return Barcode.UnitOfMeasure.INCH;

            return defaultUOM;
        }

        /// <summary>
        /// convert string to RotateOrientation enum type
        /// </summary>
        public static RotateOrientation parseRotate(string strRotate, RotateOrientation defaultRotate)
        {
            if (strRotate == null) return defaultRotate;

            // Only the exact strings "0" to "3" are recognised; BarcodeUtils.getBarcodeInnerRotate
            // later maps these orientations to ANGLE_0 through ANGLE_270, and text such as "90" or
            // "00" returns the default.
            if (strRotate.Equals("0")) return Barcode.RotateOrientation.BottomFacingDown;
            if (strRotate.Equals("1")) return Barcode.RotateOrientation.BottomFacingRight;
            if (strRotate.Equals("2")) return Barcode.RotateOrientation.BottomFacingUp;
            if (strRotate.Equals("3")) return Barcode.RotateOrientation.BottomFacingLeft;

            return defaultRotate;
        }

        /// <summary>
        /// convert string to BearerBar enum type
        /// </summary>
        public static BearerBar parseBearerBars(string strBearerBars, BearerBar defaultBearerBars)
        {
            if (strBearerBars == null) return defaultBearerBars;

            // Only digit strings are accepted here, so a name such as "Frame" returns the default
            // instead of BearerBar.Frame.
            if (strBearerBars.Equals("0")) return Barcode.BearerBar.None;
            if (strBearerBars.Equals("1")) return Barcode.BearerBar.Frame;
            if (strBearerBars.Equals("2")) return Barcode.BearerBar.TopBottom;

            return defaultBearerBars;
        }

        /// <summary>
        /// convert string to QRCodeFNC1Mode enum type
        /// </summary>
        public static QRCodeFNC1Mode parseFNC1(string strFNC1, QRCodeFNC1Mode defaultFNC1)
        {
            if (strFNC1 == null) return defaultFNC1;

            // Same exact-digit matching as parseRotate: "0", "1" and "2" select the three modes,
            // and anything else returns the default.
            if (strFNC1.Equals("0")) return Barcode.QRCodeFNC1Mode.NotSupported;
            if (strFNC1.Equals("1")) return Barcode.QRCodeFNC1Mode.FirstPosition;
            if (strFNC1.Equals("2")) return Barcode.QRCodeFNC1Mode.SecondPostion;

            return defaultFNC1;
        }

        /// <summary>
        /// convert string to DataMatrixFNC1Mode enum type
        /// </summary>
        public static DataMatrixFNC1Mode parseDataMatrixFNC1(string strFNC1, DataMatrixFNC1Mode defaultFNC1)
        {
            if (strFNC1 == null) return defaultFNC1;

            // Uses the same digit mapping as parseFNC1, but produces the Data Matrix enum instead
            // of the QR Code one.
            if (strFNC1.Equals("0")) return Barcode.DataMatrixFNC1Mode.NotSupported;
            if (strFNC1.Equals("1")) return Barcode.DataMatrixFNC1Mode.FirstPosition;
            if (strFNC1.Equals("2")) return Barcode.DataMatrixFNC1Mode.SecondPostion;

            return defaultFNC1;
        }

        /// <summary>
        /// convert string to CodabarStartStopChar enum type
        /// </summary>
        public static CodabarStartStopChar parseCodabarStartStop(string text, CodabarStartStopChar defaultValue)
        {
            if (text == null) return defaultValue;

            // ToUpper makes "a" and "A" both give A; text of more than one character, such as
            // "AB", returns the default.
            if (text.ToUpper().Equals("A")) return Barcode.CodabarStartStopChar.A;
            if (text.ToUpper().Equals("B")) return Barcode.CodabarStartStopChar.B;
            if (text.ToUpper().Equals("C")) return Barcode.CodabarStartStopChar.C;
            if (text.ToUpper().Equals("D")) return Barcode.CodabarStartStopChar.D;

            return defaultValue;
        }

        /// <summary>
        /// convert string to DataMatrixEncoding enum type
        /// </summary>
        public static DataMatrixEncoding parseDataMatrixDataMode(string strValue, DataMatrixEncoding defaultValue)
        {
            // Returning here on null avoids sending null into Int32.Parse, which would throw
            // ArgumentNullException that the catch would then have to map to the same default.
            if (strValue == null)
                return defaultValue;

            try
            {
                // With its default number style, Int32.Parse accepts surrounding whitespace and a
                // sign, so " 3 " parses to 3 and "+3" is accepted too.
                int intValue = Int32.Parse(strValue);
                // Accepts 0 through 7 inclusive, which is eight values; "8" or "-1" returns the
                // default.
                if (intValue < 0 || intValue > 7)
                    return defaultValue;

                // The cast yields whichever enum value has this underlying number, so the range
                // check above is the only thing limiting the result.
                return (DataMatrixEncoding)intValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// convert string to DataMatrixFormat enum type
        /// </summary>
        public static DataMatrixFormat parseDataMatrixFormatMode(string strValue, DataMatrixFormat defaultValue)
        {
            if (strValue == null)
                return defaultValue;

            try
            {
                int intValue = Int32.Parse(strValue);
                // Accepts 0 through 29, which is thirty values: "29" is cast, while "30" returns
                // the default.
                if (intValue < 0 || intValue > 29)
                    return defaultValue;

                return (DataMatrixFormat)intValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// convert string to PDF417Encoding enum type
        /// </summary>
        public static PDF417Encoding parsePDF417DataMode(string strValue, PDF417Encoding defaultValue)
        {
            if (strValue == null)
                return defaultValue;

            try
            {
                int intValue = Int32.Parse(strValue);
                // Accepts 0 through 4 inclusive; anything outside that range returns the default.
                if (intValue < 0 || intValue > 4)
                    return defaultValue;

                return (PDF417Encoding)intValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// convert string to PDF417ErrorCorrectionLevel enum type
        /// </summary>
        public static PDF417ErrorCorrectionLevel parsePDF417ECL(string strValue, PDF417ErrorCorrectionLevel defaultValue)
        {
            if (strValue == null)
                return defaultValue;

            try
            {
                int intValue = Int32.Parse(strValue);
                // Accepts 0 through 8, which is nine values; for example, "9" returns the default.
                if (intValue < 0 || intValue > 8)
                    return defaultValue;

                return (PDF417ErrorCorrectionLevel)intValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// convert string to QRCodeEncoding enum type
        /// </summary>
        public static QRCodeEncoding parseQRCodeDataMode(string strValue, QRCodeEncoding defaultValue)
        {
            if (strValue == null)
                return defaultValue;

            try
            {
                int intValue = Int32.Parse(strValue);
                // Accepts 0 through 5 inclusive; for example, "6" returns the default.
                if (intValue < 0 || intValue > 5)
                    return defaultValue;

                return (QRCodeEncoding)intValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// convert string to QRCodeErrorCorrectionLevel enum type
        /// </summary>
        public static QRCodeErrorCorrectionLevel parseQRCodeECL(string strValue, QRCodeErrorCorrectionLevel defaultValue)
        {
            if (strValue == null)
                return defaultValue;

            try
            {
                int intValue = Int32.Parse(strValue);
                // Accepts 0 through 3, which is four values; for example, "4" returns the default.
                if (intValue < 0 || intValue > 3)
                    return defaultValue;

                return (QRCodeErrorCorrectionLevel)intValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// convert string to QRCodeVersion enum type
        /// </summary>
        public static QRCodeVersion parseQRCodeVersion(string strValue, QRCodeVersion defaultValue)
        {
            if (strValue == null)
                return defaultValue;

            try
            {
                int intValue = Int32.Parse(strValue);
                // Unlike the other numeric parsers, the lower bound here is 1, so "0" returns the
                // default while "1" and "40" are cast.
                if (intValue < 1 || intValue > 40)
                    return defaultValue;

                return (QRCodeVersion)intValue;
            }
            catch (Exception)
            {
                // Text such as "v5" or "4.0" makes Int32.Parse throw FormatException, which lands
                // here and returns the default.
                return defaultValue;
            }
        }
    }
}
