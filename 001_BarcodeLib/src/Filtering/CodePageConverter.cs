using System;
using System.Text;

using Filtering;

namespace Filtering
{
	/// <summary>
	/// Use the charset to decode the byte array
	/// and to encode the characters
	/// </summary>
	internal class CodePageConverter
	{
		/// <summary>
		/// Not a valid code page, so passing it to DecodeBytes or EncodeChars makes GetEncoding
		/// throw and the method return null.
		/// </summary>
		internal const int NoCodePage = -1;

		internal const int Ibm437 = 437;
		internal const int ShiftJis = 932;
		internal const int Gb2312 = 936;
		internal const int Big5 = 950;
		internal const int Utf16 = 1200;
		internal const int Utf16BigEndian = 1201;
		internal const int Windows1250 = 1250;
		internal const int Windows1251 = 1251;
		internal const int Windows1252 = 1252;
		internal const int Windows1256 = 1256;

		internal const int Utf32 = 12000;
		internal const int Utf32BigEndian = 12001;

		internal const int Iso88591 = 28591;
		internal const int Iso88592 = 28592;
		internal const int Iso88593 = 28593;
		internal const int Iso88594 = 28594;
		internal const int Iso88595 = 28595;
		internal const int Iso88596 = 28596;
		internal const int Iso88597 = 28597;
		internal const int Iso88598 = 28598;
		internal const int Iso88599 = 28599;
		internal const int Iso885913 = 28603;
		internal const int Iso885915 = 28605;

		internal const int Utf7 = 65000;
		internal const int Utf8 = 65001;

		/// <summary>
		/// Only the constants above have names; any other value, including NoCodePage, yields
		/// "Unknown".
		/// </summary>
		internal static string GetCodePageName(int code)
		{
			switch (code)
			{
				case Ibm437:
					return "IBM437";
				case ShiftJis:
					return "Shift JIS";
				case Gb2312:
					return "GB2312";
				case Big5:
					return "Big5";
				case Utf16:
					return "UTF-16";
				case Utf16BigEndian:
					return "UTF-16 Big-Endian";
				case Windows1250:
					return "Windows1250";
				case Windows1251:
					return "Windows1251";
				case Windows1252:
					return "Windows1252";
				case Windows1256:
					return "Windows1256";
				case Utf32:
					return "UTF-32";
				case Utf32BigEndian:
					return "UTF-32 Big-Endian";
				case Iso88591:
					return "ISO/IEC 8859-1";
				case Iso88592:
					return "ISO/IEC 8859-2";
				case Iso88593:
					return "ISO/IEC 8859-3";
				case Iso88594:
					return "ISO/IEC 8859-4";
				case Iso88595:
					return "ISO/IEC 8859-5";
				case Iso88596:
					return "ISO/IEC 8859-6";
				case Iso88597:
					return "ISO/IEC 8859-7";
				case Iso88598:
					return "ISO/IEC 8859-8";
				case Iso88599:
					return "ISO/IEC 8859-9";
				case Iso885913:
					return "ISO/IEC 8859-13";
				case Iso885915:
					return "ISO/IEC 8859-15";
				case Utf7:
					return "UTF-7";
				case Utf8:
					return "UTF-8";
				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// Decode the byte array into a character array by using the code page
		/// </summary>
		/// <param name="bytes">The byte array to be decoded</param>
		/// <param name="codePage">The code page for decoding</param>
		/// <returns>A string for the byte array, or null if decoding fails</returns>
		internal static string DecodeBytes(byte[] bytes, int codePage)
		{
			// check the parameters
			if (bytes == null)
				throw new ArgumentException("input byte array is null");

			if (bytes.Length == 0)
				throw new ArgumentException("input byte array is empty");

			// The argument checks stay outside the try so that null or empty input still throws to
			// the caller instead of turning into null.
			try
			{
				// load the encoding (may throw ArgumentException)
				Encoding encoding = Encoding.GetEncoding(codePage);

				// Caught just below, so this also ends in a null return.
				if (encoding == null)
					throw new Exception("fail to load codepage: " + codePage);

				// decoding raw bytes to string (may throw ArgumentException)
				return encoding.GetString(bytes);
			}
			catch (Exception)
			{
			}
			// Reached only when loading the encoding or converting fails; every such exception is
			// swallowed, so callers get null rather than an exception and must check for it.
			return null;
		}

		/// <summary>
		/// Encode the string to the byte array with the code page
		/// </summary>
		/// <param name="msg">The message to be encoded</param>
		/// <param name="codePage">The code page for encoding</param>
		/// <returns>A byte array for the string</returns>
		internal static byte[] EncodeString(string msg, int codePage)
		{
			// Empty strings are rejected here as well, so both encode entry points share the same
			// rule.
			if (String.IsNullOrEmpty(msg))
				throw new ArgumentException("input message is null or empty");
			return EncodeChars(msg.ToCharArray(), codePage);
		}

		/// <summary>
		/// Encode the character array to a byte array using the code page
		/// </summary>
		/// <param name="msg">The character array to be encoded</param>
		/// <param name="codePage">The code page for encoding</param>
		/// <returns>A byte array for the character array, or null if encoding fails</returns>
		internal static byte[] EncodeChars(char[] msg, int codePage)
		{
			// check the parameters
			if (msg == null)
				throw new ArgumentException("input char array is null");
			if (msg.Length == 0)
				throw new ArgumentException("input char array is empty");

			// Encoding.GetEncoding(int) uses replacement fallbacks, so characters the code page
			// cannot represent become substitutes instead of failing. Null here mostly means the
			// code page could not be loaded.
			try
			{
				// load the encoding (may throw ArgumentException)
				Encoding encoding = Encoding.GetEncoding(codePage);

				if (encoding == null)
					throw new Exception("fail to load codepage: " + codePage);

				// encode the string to bytes (may throw ArgumentException)
				return encoding.GetBytes(msg);
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
