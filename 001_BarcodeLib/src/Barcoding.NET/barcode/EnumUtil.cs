using System;

namespace BarcodeLib.Barcode
{
    public class EnumUtil
    {
        public static BarcodeType parseBarcodeType(string strType)
        {
            try
            {
                int value = int.Parse(strType);
                if (value < 0 || value > 41)
                {
                    return BarcodeType.CODE128;
                }
                return (BarcodeType)value;
            }
            catch (Exception)
            {
                return BarcodeType.CODE128;
            }
        }

        public static UnitOfMeasure parseUnitOfMeasure(string strUOM, UnitOfMeasure defaultUOM)
        {
            if (strUOM == null)
            {
                return defaultUOM;
            }
            if (strUOM.ToUpper().Equals("PIXEL") || strUOM.Equals("0"))
            {
                return UnitOfMeasure.PIXEL;
            }
            if (strUOM.ToUpper().Equals("CM") || strUOM.Equals("1"))
            {
                return UnitOfMeasure.CM;
            }
            if (strUOM.ToUpper().Equals("INCH") || strUOM.Equals("2"))
            {
                return UnitOfMeasure.INCH;
            }
            return defaultUOM;
        }

        public static RotateOrientation parseRotate(string strRotate, RotateOrientation defaultRotate)
        {
            if (strRotate == null)
            {
                return defaultRotate;
            }
            if (strRotate.Equals("0"))
            {
                return RotateOrientation.BottomFacingDown;
            }
            if (strRotate.Equals("1"))
            {
                return RotateOrientation.BottomFacingRight;
            }
            if (strRotate.Equals("2"))
            {
                return RotateOrientation.BottomFacingUp;
            }
            if (strRotate.Equals("3"))
            {
                return RotateOrientation.BottomFacingLeft;
            }
            return defaultRotate;
        }

        public static BearerBar parseBearerBars(string strBearerBars, BearerBar defaultBearerBars)
        {
            if (strBearerBars == null)
            {
                return defaultBearerBars;
            }
            if (strBearerBars.Equals("0"))
            {
                return BearerBar.None;
            }
            if (strBearerBars.Equals("1"))
            {
                return BearerBar.Frame;
            }
            if (strBearerBars.Equals("2"))
            {
                return BearerBar.TopBottom;
            }
            return defaultBearerBars;
        }

        public static QRCodeFNC1Mode parseFNC1(string strFNC1, QRCodeFNC1Mode defaultFNC1)
        {
            if (strFNC1 == null)
            {
                return defaultFNC1;
            }
            if (strFNC1.Equals("0"))
            {
                return QRCodeFNC1Mode.NotSupported;
            }
            if (strFNC1.Equals("1"))
            {
                return QRCodeFNC1Mode.FirstPosition;
            }
            if (strFNC1.Equals("2"))
            {
                return QRCodeFNC1Mode.SecondPostion;
            }
            return defaultFNC1;
        }

        public static DataMatrixFNC1Mode parseDataMatrixFNC1(string strFNC1, DataMatrixFNC1Mode defaultFNC1)
        {
            if (strFNC1 == null)
            {
                return defaultFNC1;
            }
            if (strFNC1.Equals("0"))
            {
                return DataMatrixFNC1Mode.NotSupported;
            }
            if (strFNC1.Equals("1"))
            {
                return DataMatrixFNC1Mode.FirstPosition;
            }
            if (strFNC1.Equals("2"))
            {
                return DataMatrixFNC1Mode.SecondPostion;
            }
            return defaultFNC1;
        }

        public static CodabarStartStopChar parseCodabarStartStop(string text, CodabarStartStopChar defaultValue)
        {
            if (text == null)
            {
                return defaultValue;
            }
            if (text.ToUpper().Equals("A"))
            {
                return CodabarStartStopChar.A;
            }
            if (text.ToUpper().Equals("B"))
            {
                return CodabarStartStopChar.B;
            }
            if (text.ToUpper().Equals("C"))
            {
                return CodabarStartStopChar.C;
            }
            if (text.ToUpper().Equals("D"))
            {
                return CodabarStartStopChar.D;
            }
            return defaultValue;
        }

        public static DataMatrixEncoding parseDataMatrixDataMode(string strValue, DataMatrixEncoding defaultValue)
        {
            if (strValue == null)
            {
                return defaultValue;
            }
            try
            {
                int iValue = int.Parse(strValue);
                if (iValue >= 0 && iValue <= 7)
                {
                    return (DataMatrixEncoding)iValue;
                }
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static DataMatrixFormat parseDataMatrixFormatMode(string strValue, DataMatrixFormat defaultValue)
        {
            if (strValue == null)
            {
                return defaultValue;
            }
            try
            {
                int iValue = int.Parse(strValue);
                if (iValue >= 0 && iValue <= 29)
                {
                    return (DataMatrixFormat)iValue;
                }
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static PDF417Encoding parsePDF417DataMode(string strValue, PDF417Encoding defaultValue)
        {
            if (strValue == null)
            {
                return defaultValue;
            }
            try
            {
                int iValue = int.Parse(strValue);
                if (iValue >= 0 && iValue <= 4)
                {
                    return (PDF417Encoding)iValue;
                }
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static PDF417ErrorCorrectionLevel parsePDF417ECL(string strValue, PDF417ErrorCorrectionLevel defaultValue)
        {
            if (strValue == null)
            {
                return defaultValue;
            }
            try
            {
                int iValue = int.Parse(strValue);
                if (iValue >= 0 && iValue <= 8)
                {
                    return (PDF417ErrorCorrectionLevel)iValue;
                }
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static QRCodeEncoding parseQRCodeDataMode(string strValue, QRCodeEncoding defaultValue)
        {
            if (strValue == null)
            {
                return defaultValue;
            }
            try
            {
                int iValue = int.Parse(strValue);
                if (iValue >= 0 && iValue <= 5)
                {
                    return (QRCodeEncoding)iValue;
                }
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static QRCodeErrorCorrectionLevel parseQRCodeECL(string strValue, QRCodeErrorCorrectionLevel defaultValue)
        {
            if (strValue == null)
            {
                return defaultValue;
            }
            try
            {
                int iValue = int.Parse(strValue);
                if (iValue >= 0 && iValue <= 3)
                {
                    return (QRCodeErrorCorrectionLevel)iValue;
                }
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public static QRCodeVersion parseQRCodeVersion(string strValue, QRCodeVersion defaultValue)
        {
            if (strValue == null)
            {
                return defaultValue;
            }
            try
            {
                int iValue = int.Parse(strValue);
                if (iValue >= 1 && iValue <= 40)
                {
                    return (QRCodeVersion)iValue;
                }
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
