using System;
namespace BarcodeCore
{
	/// <summary>
	/// The exception class which signifies an (semi-)expected error is occurred during a barcode drawing
	/// </summary>
	internal class BarcodeException : Exception
	{
		#region "Constant Variables Declaration"
		/// <summary>
		/// Error message constant which indicates if the barcode encoder receives an invalid data message
		/// </summary>
		public static string ERR_MSG_INVALID_DATA_MESSAGE = "Invalid Data Message";

		/// <summary>
		/// Error message constant which indicates if the barcode encoder receives invalid parameter(s)
		/// </summary>
		public static string ERR_MSG_INVALID_PARAMETERS = "Invalid Parameters";

		/// <summary>
		/// Error message constant which indicates that an unknown exception occurs
		/// </summary>
		public static string ERR_MSG_UNKNOWN = "Unknown";
		#endregion

		#region "Variables Declaration"
		/// <summary>
		/// The error message string.
		/// </summary>
		private string errorMessage;
		#endregion

		#region "Public Methods Declaration"
		/// <summary>
		/// Initializes a new instance of the BarcodeException class and set the error message to "Unknown"
		/// </summary>
		public BarcodeException()
		{
			// The ERR_MSG_ fields are static but not readonly, so this stores whatever text the
			// field holds when the exception is built. Reassigning ERR_MSG_UNKNOWN elsewhere
			// changes the message of every exception created after that point, but not of ones
			// already created. The base Exception is built without a message, so Message returns
			// the framework's default text rather than this one. Callers have to read the text
			// through getError.
			errorMessage = ERR_MSG_UNKNOWN;
		}

		/// <summary>
		/// Initializes a new instance of the BarcodeException class with a error message.
		/// </summary>
		/// <param name="errMessage">The error message that explains the reason for the exception.</param>
		public BarcodeException(string errMessage)
		{
			// The text is stored exactly as given, with no check. A null or empty argument is
			// kept, and getError then returns that same null or empty string. The text is not
			// passed to the base Exception, so Message and ToString do not include it.
			errorMessage = errMessage;
		}

		/// <summary>
		/// Return the error message of this exception.
		/// </summary>
		/// <returns>Error message String.</returns>
		public string getError()
		{
			// Returns the text chosen at construction: the argument of the one-argument
			// constructor, or the value ERR_MSG_UNKNOWN held at that moment for the parameterless
			// one. The field is private and set only in the constructors, so the result never
			// changes for a given instance.
			return errorMessage;
		}
		#endregion
	}

	/// <summary>
	/// An abstraction of all different types of barcodes
	/// </summary>
	internal abstract class BarcodeConstants
	{
		#region "Constants Declaration"
		#region Barcode Type Constants
		/// <summary>
		/// Constant which indicates Codebar barcode type
		/// </summary>
		public const int CODABAR = 0;

		/// <summary>
		/// Constant which indicates Code 11 barcode type
		/// </summary>
		public const int CODE11 = 1;

		/// <summary>
		/// Constant which indicates Code 2 of 5 barcode type
		/// </summary>
		public const int CODE2OF5 = 2;

		/// <summary>
		/// Constant which indicates Code 39 barcode type
		/// </summary>
		public const int CODE39 = 3;

		/// <summary>
		/// Constant which indicates Extended Code 39 barcode type
		/// </summary>
		public const int CODE39EX = 4;

		/// <summary>
		/// Constant which indicates Code 93 barcode type
		/// </summary>
		public const int CODE93 = 5;

		/// <summary>
		/// Constant which indicates EAN-8 barcode type
		/// </summary>
		public const int EAN8 = 7;

		/// <summary>
		/// Constant which indicates EAN-8 with 2 characters add-on barcode type
		/// </summary>
		public const int EAN8_2 = 8;

		/// <summary>
		/// Constant which indicates EAN-8 with 5 characters add-on barcode type
		/// </summary>
		public const int EAN8_5 = 9;

		/// <summary>
		/// Constant which indicates EAN-13 barcode type
		/// </summary>
		public const int EAN13 = 10;

		/// <summary>
		/// Constant which indicates EAN-13 with 2 characters add-on barcode type
		/// </summary>
		public const int EAN13_2 = 11;

		/// <summary>
		/// Constant which indicates EAN-13 with 5 characters add-on barcode type
		/// </summary>
		public const int EAN13_5 = 12;

		/// <summary>
		/// Constant which indicates ISBN (EAN-13 with 978 country code) barcode type
		/// </summary>
		public const int ISBN = 13;

		/// <summary>
		/// Constant which indicates ISBN with 5 characters add-on barcode type
		/// </summary>
		public const int ISBN_5 = 14;

		/// <summary>
		/// Constant which indicates ISSN (EAN-13 with 977 country code) barcode type
		/// </summary>
		public const int ISSN = 15;

		/// <summary>
		/// Constant which indicates ISSN with 2 characters add-on barcode type
		/// </summary>
		public const int ISSN_2 = 16;

		/// <summary>
		/// Constant which indicates ITF-14 barcode type
		/// </summary>
		public const int ITF14 = 18;

		/// <summary>
		/// Constant which indicates Interleaved 2 of 5 barcode type
		/// </summary>
		public const int INTERLEAVED25 = 19;

		/// <summary>
		/// Constant which indicates Identcode (Deutsche Post Version of Interleaved 2 of 5) barcode type
		/// </summary>
		public const int IDENTCODE = 20;

		/// <summary>
		/// Constant which indicates Leitcode (Deutsche Post Version of Interleaved 2 of 5) barcode type
		/// </summary>
		public const int LEITCODE = 21;

		/// <summary>
		/// Constant which indicates Code 128 barcode type
		/// </summary>
		public const int CODE128 = 22;

		/// <summary>
		/// Constant which indicates Code 128 A barcode type
		/// </summary>
		public const int CODE128A = 23;

		/// <summary>
		/// Constant which indicates Code 128 B barcode type
		/// </summary>
		public const int CODE128B = 24;

		/// <summary>
		/// Constant which indicates Code 128 C barcode type
		/// </summary>
		public const int CODE128C = 25;

		/// <summary>
		/// Constant which indicates EAN-128 barcode type
		/// </summary>
		public const int EAN128 = 26;

		/// <summary>
		/// Constant which indicates SSCC-18 barcode type
		/// </summary>
		public const int SSCC18 = 30;

		/// <summary>
		/// Constant which indicates MSI Plessey barcode type
		/// </summary>
		public const int MSI = 31;

		/// <summary>
		/// Constant which indicates MSI Plessey with Mod 10 check digit barecode type
		/// </summary>
		public const int MSI10 = 32;

		/// <summary>
		/// Constant which indicates MSI Plessey with Mod 11 check digit barcode type
		/// </summary>
		public const int MSI11 = 33;

		/// <summary>
		/// Constant which indicates MSI Plessey with double Mod 10 check digits barcode type
		/// </summary>
		public const int MSI1010 = 34;

		/// <summary>
		/// Constant which indicates MSI Plessey with Mod 11 and Mod 10 check digits barcode type
		/// </summary>
		public const int MSI1110 = 35;

		/// <summary>
		/// Constant which indicates Onecode barcode type
		/// </summary>
		public const int ONECODE = 36;

		/// <summary>
		/// Constant which indicates Planet Code barcode type
		/// </summary>
		public const int PLANET = 37;

		/// <summary>
		/// Constant which indicates Postnet barcode type
		/// </summary>
		public const int POSTNET = 38;

		/// <summary>
		/// Constant which indicates RM4SCC barcode type
		/// </summary>
		public const int RM4SCC = 39;

		/// <summary>
		/// Constant which indicates UPC-A barcode type
		/// </summary>
		public const int UPCA = 40;

		/// <summary>
		/// Constant which indicates UPC-A with 2 characters add-on barcode type
		/// </summary>
		public const int UPCA_2 = 41;

		/// <summary>
		/// Constant which indicates UPC-A with 5 characters add-on barcode type
		/// </summary>
		public const int UPCA_5 = 42;

		/// <summary>
		/// Constant which indicates UPC-E barcode type
		/// </summary>
		public const int UPCE = 43;

		/// <summary>
		/// Constant which indicates UPC-E with 2 characters add-on barcode type
		/// </summary>
		public const int UPCE_2 = 44;

		/// <summary>
		/// Constant which indicates UPC-E with 5 characters add-on barcode type
		/// </summary>
		public const int UPCE_5 = 45;

		/// <summary>
		/// Constant which indicates ISBN (EAN-13 with 978 country code) with 2 characters add-on barcode type
		/// </summary>
		public const int ISBN_2 = 46;

		/// <summary>
		/// Constant which indicates ISSN (EAN-13 with 977 country code) with 5 characters add-on barcode type
		/// </summary>
		public const int ISSN_5 = 47;

		/// <summary>
		/// Constant which indicates RSS-14 barcode type
		/// </summary>
		public const int RSS14 = 48;

		/// <summary>
		/// Constant which indicates RSS-14 Stacked barcode type
		/// </summary>
		public const int RSS14STACKED = 49;

		/// <summary>
		/// Constant which indicates RSS-14 Stacked Omnidirectional barcode type
		/// </summary>
		public const int RSS14STACKEDOMNI = 50;

		/// <summary>
		/// Constant which indicates RSS Limited barcode type
		/// </summary>
		public const int RSSLIMITED = 51;

		/// <summary>
		/// Constant which indicates RSS Expanded barcode type
		/// </summary>
		public const int RSSEXPANDED = 52;

		/// <summary>
		/// Constant which indicates RSS Expanded Stacked barcode type
		/// </summary>
		public const int RSSEXPANDEDSTACKED = 53;

		/// <summary>
		/// Constant which indicates PDF417 barcode type
		/// </summary>
		public const int PDF417 = 101;

		/// <summary>
		/// Constant which indicates Data Matrix barcode type
		/// </summary>
		public const int DATAMATRIX = 102;

		/// <summary>
		/// Constant which indicates QR Code barcode type
		/// </summary>
		public const int QRCODE = 103;

		/// <summary>
		/// Constant which indicates Micro PDF417 barcode type
		/// </summary>
		public const int MICROPDF417 = 104;

		/// <summary>
		/// Constant which indicates Micro QR Code barcode type
		/// </summary>
		public const int MICROQRCODE = 105;

		/// <summary>
		/// Constant which indicates Composite CCA barcode type
		/// </summary>
		public const int COMPOSITE_CCA = 201;

		/// <summary>
		/// Constant which indicates Composite CCB barcode type
		/// </summary>
		public const int COMPOSITE_CCB = 202;

		/// <summary>
		/// Constant which indicates Composite CCC barcode type
		/// </summary>
		public const int COMPOSITE_CCC = 203;

		#endregion



		#region W/H/X unit
		/// <summary>
		/// W/H/X represent the dimension in pixel.
		/// </summary>
		public const int UOM_PIXEL = 0;

		/// <summary>
		/// W/H/X represent the dimension in centimetre.
		/// </summary>
		public const int UOM_CM = 1;

		/// <summary>
		/// W/H/X represent the dimension in inch.
		/// </summary>
		public const int UOM_INCH = 2;
		#endregion

		#region Angle
		/// <summary>
		/// No rotation desired. Rotate the barcode symbol in counter clock-wise direction by 0 degree will result in a normal barcode.
		/// </summary>
		public const int ANGLE_0 = 0;

		/// <summary>
		/// Barcode symbol needs to be rotated by 90 degree in counter clock-wise direction.
		/// </summary>
		public const int ANGLE_90 = 1;

		/// <summary>
		/// Barcode symbol needs to be rotated by 180 degree in counter clock-wise direction.
		/// </summary>
		public const int ANGLE_180 = 2;

		/// <summary>
		/// Barcode symbol needs to be rotated by 270 degree in counter clock-wise direction.
		/// </summary>
		public const int ANGLE_270 = 3;

		#endregion

		#region Bearer Bar
		/// <summary>
		/// The bearer bar type is unspecified. The default barcode type will be used.
		/// </summary>
		public const int BEARERBAR_UNSPECIFIED = -1;

		/// <summary>
		/// No bearer bar is desired.
		/// </summary>
		public const int BEARERBAR_NONE = 0;

		/// <summary>
		/// Draw a bounding box surround the entire symbol. The line width could be adjusted by bearerbarWidth.
		/// </summary>
		public const int BEARERBAR_FRAME = 1;

		/// <summary>
		/// Draw the bearer bar at the top and the bottom of the symbol. The line width could be adjusted by bearerbarWidth.
		/// </summary>
		public const int BEARERBAR_TOPBOTTOM = 2;
		#endregion

		#region Quiet Zone
		/// <summary>
		/// The quiet zone type is unspecified. The default barcode type or backward compatible behavior will be used.
		/// </summary>
		public const int QUIETZONE_UNSPECIFIED = -1;

		/// <summary>
		/// No quiet zone will be drawn.
		/// </summary>
		public const int QUIETZONE_NONE = 0;

		/// <summary>
		/// Draw a quiet zone equals to QuietZoneRatio of symbol height around the symbol.
		/// </summary>
		public const int QUIETZONE_ROUND = 1;

		/// <summary>
		/// Draw the quiet zone at the left and the right of the symbol.
		/// </summary>
		public const int QUIETZONE_LEFTRIGHT = 2;
		#endregion

		#region Error Code
		/// <summary>
		/// No error.
		/// </summary>
		public const int ERR_NONE = 0;

		/// <summary>
		/// The input data contain un-acceptable character.
		/// </summary>
		public const int ERR_UNACCEPTABLE_CHARACTER = 0x01;

		/// <summary>
		/// The length of the input data is invalid.
		/// </summary>
		public const int ERR_INVALID_DATA_LENGTH = 0x02;

		/// <summary>
		/// The input data is invalid. This kind of error is more "general" if the error could not be categorized by ERR_UNACCEPTABLE_CHARACTER or ERR_INVALID_DATA_LENGTH.
		/// </summary>
		public const int ERR_INVALID_DATA_INPUT = 0x03;

		/// <summary>
		/// The dimension in the encoder configuration is invalid.
		/// </summary>
		public const int ERR_INVALID_DIMENSION_CFG = 0x10;

		/// <summary>
		/// The barcode size requirement could not be satisfied.
		/// </summary>
		public const int ERR_INVALID_BARCODE_DIMENSION_INPUT = 0x20;

		/// <summary>
		/// The garbage constraint yielded by the data content. Barcode can not be build.
		/// </summary>
		public const int ERR_DATA_ENCODE_FAILED = 0x0100;

		/// <summary>
		/// No valid specification could be fulfilled with the input.
		/// </summary>
		public const int ERR_NO_VALID_SPEC = 0x1000;

		/// <summary>
		/// The desired output image format is unsupported.
		/// </summary>
		public const int ERR_UNSUPPORT_IMAGE_FORMAT = 0x00010000;

		/// <summary>
		/// Failed to output the image to desired output media type.
		/// </summary>
		public const int ERR_PRINT_IMAGE_FAILED = 0x00010001;

		/// <summary>
		/// Undefined error/no error code is set.
		/// </summary>
		public const int ERR_UNDEFINED = 0x3fffFFFF;
		#endregion

		#region ECI status

		/// <summary>
		/// Unspecified ECI
		/// </summary>
		public const int ECI_UNSPECIFIED = -1;

		/// <summary>
		/// Maximum ECI Value
		/// </summary>
		public const int ECI_MAX_VALUE = 999999;

		/// <summary>
		/// Default ECI value
		/// </summary>
		public const int ECI_DEFAULT = 3;

		#endregion

		#region FNC1 status
		/// <summary>
		/// No FNC1 character in the input buffer.
		/// </summary>
		public const int FNC1_NONE = 0;

		/// <summary>
		/// FNC1 character appears at the first position of the input buffer.
		/// </summary>
		public const int FNC1_1ST_POS = 1;

		/// <summary>
		/// FNC1 character appears at the second position of the input buffer.
		/// </summary>
		public const int FNC1_2ND_POS = 2;
		#endregion

		#endregion

		/// <summary>
		/// Every member of this class is const or static, so callers reach them through the class
		/// name and never need an instance. Because the class is abstract, it cannot be created
		/// directly. A derived class can still reach this constructor, which lets it use the
		/// constants without a class prefix. The type codes are not contiguous: 6, 17 and 27 to 29
		/// are unused, and the 2D and composite symbologies start at 101 and 201. Code that stores
		/// these numbers must keep each value as it is, because renumbering changes what a saved
		/// number means.
		/// </summary>
		protected BarcodeConstants()
		{
		}

		/// <summary>
		/// Quiet zone ratio to be compliance with most barcode reader (10% of the symbol length). It does not apply to all type of symbology.
		/// </summary>
		public static int DefaultQuietZoneRatio = 10;
	}
}
