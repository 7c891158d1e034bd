/*
 * Turns a user message into an integer value sequence for the encoders. Ordinary characters keep
 * their char codes, while tilde escapes (when the decode flags enable them) and bracketed
 * application identifiers become control values above the 16-bit character range. SetMessage
 * stores the raw strings and picks the plain or the GS1 path from the FNC1 flag; the GS1 path then
 * runs InsertSeparators over its result. Escape positions are recorded in ctrlFuncMgr against the
 * sequence index they occur at. The encoder later hands its validated sequence back through
 * setValidMsgValSeq, which splits off any supplement whose length was recorded while building.
 */
using System;
using Filtering;

namespace Barcodes3
{
	/// <summary>
	/// Holds the message to be encoded and converts it into a sequence of values,
	/// including control codes for tilde escapes and GS1 application identifiers
	/// </summary>
	internal class BarcodeMessage
	{
		#region Control code values
		/// <summary>
		/// Capacity of the scratch arrays; the builders copy only the filled prefix into msgValSeq.
		/// </summary>
		internal const int MaxBufferSize = 8000;
		internal const int CtrlRangeStart = 1703936;
		internal const int CtrlRangeBase = 1704192;
		/// <summary>
		/// The six identifier markers are consecutive, so the marker for an identifier of n digits
		/// is AiMarker2 + n - 2.
		/// </summary>
		internal const int AiMarker2 = 1704194;
		internal const int AiMarker3 = 1704195;
		internal const int AiMarker4 = 1704196;
		internal const int AiMarker5 = 1704197;
		internal const int AiMarker6 = 1704198;
		internal const int AiMarker7 = 1704199;
		/// <summary>
		/// Each first-position marker equals the matching AiMarker plus 16 (1704194 + 16 =
		/// 1704210), which is how BuildGs1Sequence derives it.
		/// </summary>
		internal const int FirstAiMarker2 = 1704210;
		internal const int FirstAiMarker3 = 1704211;
		internal const int FirstAiMarker4 = 1704212;
		internal const int FirstAiMarker5 = 1704213;
		internal const int FirstAiMarker6 = 1704214;
		internal const int FirstAiMarker7 = 1704215;
		internal const int Gs1Separator = 1704224;
		internal const int Fnc2Ctrl = 1708033;
		internal const int Fnc3Ctrl = 1708034;
		internal const int Fnc4Ctrl = 1708036;
		internal const int ExtCtrlLimit = 1769471;
		/// <summary>
		/// filterFunctionCharacter drops every value at or above this limit, so all constants from
		/// here down count as function characters there; the encoder's IsFunctionCode accepts the
		/// same range.
		/// </summary>
		internal const int FncRangeStart = 2752512;
		internal const int AddOn2Separator = 2752513;
		internal const int AddOn5Separator = 2752514;
		internal const int AddOnOtherSeparator = 2752527;
		internal const int ValueCtrl = 2752768;
		internal const int EciCtrl = 2753024;
		internal const int AddOnCtrl = 2753536;
		internal const int AddOnCtrlAlt = 2753537;
		internal const int AddOnCtrlNext = 2753538;
		internal const int ValueCtrlSecond = 2754560;
		internal const int GroupCtrl = 2756608;
		internal const int GroupCtrlAlt = 2756609;
		internal const int ReaderInitCtrl = 2760704;
		internal const int Macro05Ctrl = 2760705;
		internal const int Macro06Ctrl = 2760706;
		internal const int ParamCtrlLimit = 2768896;
		internal const int ParamCtrlF = 2768897;
		internal const int ParamCtrlFAlt = 2768898;
		internal const int ParamCtrlO = 2768900;
		internal const int ParamCtrlOAlt = 2768904;
		internal const int PadCtrl = 4194304;
		internal const int PadCtrlAlt = 4194560;
		internal const int PadCtrlLimit = 4194815;
		#endregion

		private const int Radix = 10;
		private const char TildeChar = '~';

		/// <summary>
		/// Decides whether tilde escapes are parsed and whether the GS1 path is taken, and carries
		/// the supplement length later read by setValidMsgValSeq.
		/// </summary>
		private DecodeFlags featureSupport;
		private bool fnc1InFirstPos;
		/// <summary>
		/// ParseTilde and its digit helpers read rawMsg directly rather than taking the string as a
		/// parameter, so it must be assigned before a build starts.
		/// </summary>
		private string rawMsg;
		private string rawSMsg;
		private string ccMsg;
		/// <summary>
		/// Result of the last build; null until SetMessage runs, and set back to null when a GS1
		/// sequence does not open with a first-position marker.
		/// </summary>
		private int[] msgValSeq;
		private int[] validPrimeSeq;
		private int[] validSuppSeq;
		/// <summary>
		/// Receives one item per escape or bracketed identifier, keyed by the sequence index at
		/// which it occurred.
		/// </summary>
		private ControlItemList ctrlFuncMgr;

		public BarcodeMessage()
		{
			featureSupport = new DecodeFlags();
			fnc1InFirstPos = false;
			rawMsg = "";
			rawSMsg = "";
			msgValSeq = null;
			validPrimeSeq = null;
			validSuppSeq = null;
			ctrlFuncMgr = new ControlItemList();
		}

		internal bool GetFnc1Flag()
		{
			return fnc1InFirstPos;
		}

		/// <summary>
		/// Check whether the message is made of application identifiers,
		/// written in brackets or as tilde escapes
		/// </summary>
		/// <param name="msg">The message to be checked</param>
		/// <returns>True = the message is valid</returns>
		internal bool IsValidMessage(string msg)
		{
			// Anything shorter than three characters, the length of "(x)", is rejected.
			if (msg.Length < 3)
				return false;

			// Unbalanced or nested brackets give -1 and reject the message; otherwise each closed
			// pair counts as one identifier.
			int aiCount = CountBracketPairs(msg);
			if (aiCount < 0)
				return false;

			if (featureSupport.IsTilde())
			{
				// Each ~ai followed by a digit from 2 to 7 adds one identifier, and ~ai with any
				// other digit rejects the message; the bound i < Length - 3 keeps the fourth
				// character in range.
				for (int i = 0; i < msg.Length; i++)
				{
					if (msg[i] == TildeChar && i < msg.Length - 3 && msg[i + 1] == 'a' && msg[i + 2] == 'i')
					{
						if (msg[i + 3] >= '2' && msg[i + 3] <= '7')
							aiCount++;
						else
							return false;
					}
				}
			}

			if (aiCount <= 0)
				return false;

			// The message must start with an identifier: either a bracket or, when tildes are
			// enabled, an ~ai escape with a valid length digit. So "~ai201..." passes while
			// "x(01)" fails.
			if (msg[0] != '(')
			{
				if (!featureSupport.IsTilde())
					return false;
				if (msg.Length < 4)
					return false;
				if (msg[0] != TildeChar || msg[1] != 'a' || msg[2] != 'i' || msg[3] < '2' || msg[3] > '7')
					return false;
			}
			return true;
		}

		/// <summary>
		/// Count the closed bracket pairs in the message
		/// </summary>
		/// <returns>The number of pairs, or -1 if the brackets are unbalanced or nested</returns>
		private int CountBracketPairs(string msg)
		{
			// Trace for "(01)(1": the first pair counts 1, the second "(" leaves open set at the
			// end, so the result is -1.
			bool open = false;
			int count = 0;
			for (int i = 0; i < msg.Length; i++)
			{
				if (msg[i] == '(')
				{
					if (open)
						return -1;
					open = true;
				}
				else if (msg[i] == ')')
				{
					if (!open)
						return -1;
					open = false;
					count++;
				}
			}
			if (open)
				return -1;
			return count;
		}

		/// <summary>
		/// Set the message, the supplementary message and the composite message,
		/// and build the value sequence
		/// </summary>
		internal void SetMessage(string msg, string sMsg, string ccMsg)
		{
			rawMsg = msg;
			rawSMsg = sMsg;
			this.ccMsg = ccMsg;

			// The FNC1 flag chooses the GS1 path, which treats brackets as identifiers and adds
			// separators; fnc1InFirstPos mirrors that choice for GetFnc1Flag.
			if (featureSupport.isFNC1In1stPos())
			{
				fnc1InFirstPos = true;
				BuildGs1Sequence();
				return;
			}
			fnc1InFirstPos = false;
			BuildSequence();
		}

		/// <summary>
		/// Build the value sequence for a plain message with an optional supplement
		/// </summary>
		private void BuildSequence()
		{
			int[] buffer = new int[MaxBufferSize];
			int count = 0;
			int len = rawMsg.Length;

			for (int i = 0; i < len; i++)
			{
				char ch = rawMsg[i];
				int skip = 0;
				// A fresh array per character: ctrl[0] is the number of items ParseTilde filled (0
				// means no escape), ctrl[1] the control code and ctrl[2] its value.
				int[] ctrl = new int[11];
				if (featureSupport.IsTilde() && ch == TildeChar)
					skip = ParseTilde(ctrl, i, len);

				// A tilde that matches no escape leaves ctrl[0] at 0 and falls to the else branch,
				// so it is kept as a plain character.
				if (ctrl[0] > 0)
				{
					if (skip > 0)
						i += skip;

					// Items are recorded at count, the index the next value will take, so an
					// escape that writes no value still marks the position of the character that
					// follows it.
					switch (ctrl[0])
					{
						case 1:
							ctrlFuncMgr.addCtrlItem(ctrl[1], 0, count);
							break;
						case 2:
							ctrlFuncMgr.addCtrlItem(ctrl[1], ctrl[2], count);
							break;
					}

					// Only numeric escapes and FNC2/FNC3 add a value to the sequence; other
					// escapes exist only as items in ctrlFuncMgr. For instance, ~065 stores 65.
					if (ctrl[1] == ValueCtrl || ctrl[1] == ValueCtrlSecond)
						buffer[count++] = ctrl[2];
					if (ctrl[1] == Fnc2Ctrl || ctrl[1] == Fnc3Ctrl)
						buffer[count++] = ctrl[1];
				}
				else
				{
					buffer[count++] = ch;
				}
			}

			// The supplement follows a separator chosen by its length (2, 5 or any other), and its
			// characters are copied without tilde parsing. The length is stored in featureSupport
			// so setValidMsgValSeq can split the supplement off later.
			if (rawSMsg != null && rawSMsg.Length > 0)
			{
				featureSupport.setSupplementaryLen(rawSMsg.Length);
				if (rawSMsg.Length == 2)
					buffer[count++] = AddOn2Separator;
				else if (rawSMsg.Length == 5)
					buffer[count++] = AddOn5Separator;
				else
					buffer[count++] = AddOnOtherSeparator;

				for (int i = 0; i < rawSMsg.Length; i++)
					buffer[count++] = rawSMsg[i];
			}

			msgValSeq = new int[count];
			Array.Copy(buffer, 0, msgValSeq, 0, count);
		}

		/// <summary>
		/// Build the value sequence for a message with application identifiers
		/// </summary>
		private void BuildGs1Sequence()
		{
			int[] buffer = new int[MaxBufferSize];
			int count = 0;
			int len = rawMsg.Length;

			for (int i = 0; i < len; i++)
			{
				char ch = rawMsg[i];
				int skip = 0;
				int[] ctrl = new int[11];
				if (featureSupport.IsTilde() && ch == TildeChar)
					skip = ParseTilde(ctrl, i, len);

				if (ctrl[0] > 0)
				{
					if (skip > 0)
						i += skip;

					switch (ctrl[0])
					{
						case 1:
							ctrlFuncMgr.addCtrlItem(ctrl[1], 0, count);
							break;
						case 2:
							ctrlFuncMgr.addCtrlItem(ctrl[1], ctrl[2], count);
							break;
					}

					if (ctrl[1] == ValueCtrl || ctrl[1] == ValueCtrlSecond)
						buffer[count++] = ctrl[2];

					// An ~ai escape writes only its marker; the identifier digits after it in the
					// text are copied as plain characters on later iterations.
					if (ctrl[1] >= AiMarker2 && ctrl[1] <= AiMarker7)
					{
						// the first identifier gets the leading marker
						if (count != 0)
							buffer[count++] = ctrl[1];
						else
							buffer[count++] = ctrl[1] + 16;
					}
				}
				else if (ch == '(')
				{
					// Counts characters up to the closing bracket; only lengths 2 to 7 yield a
					// marker, otherwise "(" is kept as a plain character.
					int aiLen = 0;
					int marker = 0;
					try
					{
						for (int j = i + 1; j < len; j++)
						{
							if (rawMsg[j] == ')')
								break;
							aiLen++;
						}

						switch (aiLen)
						{
							case 2:
								marker = AiMarker2;
								break;
							case 3:
								marker = AiMarker3;
								break;
							case 4:
								marker = AiMarker4;
								break;
							case 5:
								marker = AiMarker5;
								break;
							case 6:
								marker = AiMarker6;
								break;
							case 7:
								marker = AiMarker7;
								break;
						}
						if (marker != 0)
							ctrlFuncMgr.addCtrlItem(marker, 0, count);
					}
					catch (Exception)
					{
					}

					// Trace for "(01)123": count is 0, so FirstAiMarker2 is written, then '0' and
					// '1'. Next, i moves to the closing bracket, and the loop increment steps past
					// it to '1'.
					if (marker != 0)
					{
						if (count != 0)
							buffer[count++] = marker;
						else
							buffer[count++] = marker + 16;

						for (int j = 0; j < aiLen; j++)
							buffer[count++] = rawMsg[i + j + 1];

						i += aiLen + 1;
					}
					else
					{
						buffer[count++] = ch;
					}
				}
				else
				{
					buffer[count++] = ch;
				}
			}

			msgValSeq = new int[count];
			Array.Copy(buffer, 0, msgValSeq, 0, count);
			// Separators depend on which identifier precedes each marker, so they are added in a
			// second pass over the finished sequence.
			InsertSeparators();
		}

		/// <summary>
		/// Insert a separator after each variable length element string
		/// </summary>
		private void InsertSeparators()
		{
			// Copies msgValSeq while tracking the numeric value of the current identifier; when
			// the next marker appears, Gs1Message.IsSeparatorAi decides from the previous
			// identifier whether a separator goes before that marker.
			int[] buffer = new int[MaxBufferSize];
			int count = 0;
			int ai = 0;
			int pos = 0;
			int aiLen = 0;

			switch (msgValSeq[0])
			{
				case FirstAiMarker2:
					aiLen = 2;
					break;
				case FirstAiMarker3:
					aiLen = 3;
					break;
				case FirstAiMarker4:
					aiLen = 4;
					break;
				case FirstAiMarker5:
					aiLen = 5;
					break;
				case FirstAiMarker6:
					aiLen = 6;
					break;
				case FirstAiMarker7:
					aiLen = 7;
					break;
			}

			// A sequence that does not open with a first-position marker, for example one starting
			// with plain text, is discarded by setting msgValSeq to null.
			if (aiLen == 0)
			{
				msgValSeq = null;
				return;
			}

			buffer[count++] = msgValSeq[pos++];
			for (int i = 0; i < aiLen; i++)
			{
				int digit = msgValSeq[pos++];
				buffer[count++] = digit;
				// Digits are folded into a number. Identifier 01 gives 0*10+0 = 0, then 0*10+1 =
				// 1.
				ai = ai * Radix + (digit - '0');
			}

			while (pos < msgValSeq.Length)
			{
				aiLen = 0;
				int val = msgValSeq[pos++];
				buffer[count++] = val;

				switch (val)
				{
					case AiMarker2:
						aiLen = 2;
						break;
					case AiMarker3:
						aiLen = 3;
						break;
					case AiMarker4:
						aiLen = 4;
						break;
					case AiMarker5:
						aiLen = 5;
						break;
					case AiMarker6:
						aiLen = 6;
						break;
					case AiMarker7:
						aiLen = 7;
						break;
				}

				if (aiLen > 0)
				{
					// The check uses the identifier before this marker, so the last element string
					// never gets a trailing separator.
					if (Gs1Messages.Gs1Message.IsSeparatorAi(ai))
						buffer[count++] = Gs1Separator;

					ai = 0;
					for (int i = 0; i < aiLen; i++)
					{
						val = msgValSeq[pos++];
						buffer[count++] = val;
						ai = ai * Radix + (val - '0');
					}
				}
			}

			msgValSeq = new int[count];
			Array.Copy(buffer, 0, msgValSeq, 0, count);
		}

		/// <summary>
		/// Parse the tilde escape at the position
		/// </summary>
		/// <param name="ctrl">Receives the item count, the control code and its value</param>
		/// <param name="pos">Position of the tilde</param>
		/// <param name="len">Length of the message</param>
		/// <returns>The number of characters after the tilde that were consumed</returns>
		private int ParseTilde(int[] ctrl, int pos, int len)
		{
			// Escapes are tried in a fixed order. First come three digits for a byte value, then
			// six digits starting with 6 or 9, or seven starting with 7. After those come ~ai and
			// finally the two-letter codes. The return value is how many characters after the
			// tilde were consumed.
			if (pos < len - 3 && AreDigits(pos + 1, 3))
			{
				int value = ParseNumber(pos + 1, 3);
				// A three-digit prefix that is a byte wins, so ~255 gives 255 and ~123456 yields
				// 123, leaving 456 as text. ~300 is not a byte, so the longer forms are tried:
				// ~600300 gives 300 with ValueCtrl and ~900300 gives 300 with ValueCtrlSecond.
				if (IsByteValue(value))
				{
					ctrl[0] = 2;
					ctrl[1] = ValueCtrl;
					ctrl[2] = value;
					return 3;
				}

				if (pos < len - 6 && AreDigits(pos + 1, 6) && ParseNumber(pos + 1, 1) == 6)
				{
					value = ParseNumber(pos + 1, 6) - 600000;
					if (IsWordValue(value))
					{
						ctrl[0] = 2;
						ctrl[1] = ValueCtrl;
						ctrl[2] = value;
						return 6;
					}
				}
				else if (pos < len - 6 && AreDigits(pos + 1, 6) && ParseNumber(pos + 1, 1) == 9)
				{
					value = ParseNumber(pos + 1, 6) - 900000;
					if (IsWordValue(value))
					{
						ctrl[0] = 2;
						ctrl[1] = ValueCtrlSecond;
						ctrl[2] = value;
						return 6;
					}
				}
				else if (pos < len - 7 && AreDigits(pos + 1, 7) && ParseNumber(pos + 1, 1) == 7)
				{
					// Seven digits starting with 7 have 7000000 subtracted, so ~7000003 gives 3
					// under EciCtrl.
					value = ParseNumber(pos + 1, 7) - 7000000;
					ctrl[0] = 2;
					ctrl[1] = EciCtrl;
					ctrl[2] = value;
					return 7;
				}
			}

			if (pos < len - 3 && IsAiTilde(pos + 1, 3))
			{
				// The length digit picks the marker; IsAiTilde has already limited it to 2 through
				// 7.
				int marker = AiMarker2;
				switch (rawMsg[pos + 3] - '0')
				{
					case 2:
						marker = AiMarker2;
						break;
					case 3:
						marker = AiMarker3;
						break;
					case 4:
						marker = AiMarker4;
						break;
					case 5:
						marker = AiMarker5;
						break;
					case 6:
						marker = AiMarker6;
						break;
					case 7:
						marker = AiMarker7;
						break;
				}
				ctrl[0] = 1;
				ctrl[1] = marker;
				return 3;
			}

			// Two-letter codes need both letters inside the message; ~F2, for instance, becomes
			// Fnc2Ctrl and consumes 2 characters.
			if (pos < len - 2)
			{
				char first = rawMsg[pos + 1];
				char second = rawMsg[pos + 2];

				if (first == 'r' && second == 'p')
				{
					ctrl[0] = 1;
					ctrl[1] = ReaderInitCtrl;
					return 2;
				}
				if (first == 'm' && second == '5')
				{
					ctrl[0] = 1;
					ctrl[1] = Macro05Ctrl;
					return 2;
				}
				if (first == 'm' && second == '6')
				{
					ctrl[0] = 1;
					ctrl[1] = Macro06Ctrl;
					return 2;
				}
				if (first == 'F' && second == '2')
				{
					ctrl[0] = 1;
					ctrl[1] = Fnc2Ctrl;
					return 2;
				}
				if (first == 'F' && second == '3')
				{
					ctrl[0] = 1;
					ctrl[1] = Fnc3Ctrl;
					return 2;
				}
				if (first == 'F' && second == '4')
				{
					ctrl[0] = 1;
					ctrl[1] = Fnc4Ctrl;
					return 2;
				}
			}
			return 0;
		}

		/// <summary>
		/// Remove all function characters from the value sequence
		/// </summary>
		public static int[] filterFunctionCharacter(int[] srcValSeq)
		{
			// The scratch array is sized to the input, since at most every value is kept, and the
			// result is trimmed to the kept count.
			int[] buffer = new int[srcValSeq.Length];
			int count = 0;
			for (int i = 0; i < srcValSeq.Length; i++)
			{
				if (srcValSeq[i] < FncRangeStart)
					buffer[count++] = srcValSeq[i];
			}
			int[] result = new int[count];
			Array.Copy(buffer, 0, result, 0, count);
			return result;
		}

		/// <summary>
		/// Remove all function characters except the given one from the value sequence
		/// </summary>
		public static int[] filterFunctionCharacter(int[] srcValSeq, int validFuncCode)
		{
			// Works like the overload above, except that values equal to validFuncCode, such as
			// AddOn2Separator, are kept.
			int[] buffer = new int[srcValSeq.Length];
			int count = 0;
			for (int i = 0; i < srcValSeq.Length; i++)
			{
				if (srcValSeq[i] < FncRangeStart || srcValSeq[i] == validFuncCode)
					buffer[count++] = srcValSeq[i];
			}
			int[] result = new int[count];
			Array.Copy(buffer, 0, result, 0, count);
			return result;
		}

		private bool IsByteValue(int value)
		{
			return value >= 0 && value <= 255;
		}

		private bool IsWordValue(int value)
		{
			return value >= 0 && value <= 65535;
		}

		private bool IsDigit(char ch)
		{
			return ch >= '0' && ch <= '9';
		}

		/// <summary>
		/// Returns -1 for a non-digit, though ParseNumber is only reached after AreDigits has
		/// checked the same characters.
		/// </summary>
		private int DigitValue(char ch)
		{
			if (!IsDigit(ch))
				return -1;
			return ch - '0';
		}

		private bool AreDigits(int start, int count)
		{
			for (int i = 0; i < count; i++)
			{
				if (!IsDigit(rawMsg[start + i]))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Reads count digits as a decimal number, so "065" gives 65.
		/// </summary>
		private int ParseNumber(int start, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
			{
				value *= Radix;
				value += DigitValue(rawMsg[start + i]);
			}
			return value;
		}

		private bool IsAiTilde(int start, int count)
		{
			// count is not used; exactly three characters from start are checked.
			return rawMsg[start] == 'a' && rawMsg[start + 1] == 'i' && rawMsg[start + 2] >= '2' && rawMsg[start + 2] <= '7';
		}

		public DecodeFlags getFeatureSupport()
		{
			return featureSupport;
		}

		public void setFeatureSupport(DecodeFlags featureSupport)
		{
			this.featureSupport = featureSupport;
		}

		public string getRawMsg()
		{
			return rawMsg;
		}

		public string getRawSMsg()
		{
			return rawSMsg;
		}

		public int[] getMsgValSeq()
		{
			return msgValSeq;
		}

		public string getMsgValSeqStr()
		{
			string result = "";
			// Each value is followed by ", ", so the string ends with that separator.
			for (int i = 0; i < msgValSeq.Length; i++)
				result = result + msgValSeq[i] + ", ";
			return result;
		}

		/// <summary>
		/// Store the validated sequence, split into the primary message and the supplement
		/// </summary>
		public void setValidMsgValSeq(int[] src)
		{
			// Uses the supplement length recorded by BuildSequence and takes src as primary
			// values, one separator, then the supplement. With 13 primary values and a 5-digit
			// supplement, src has 19 entries. Entries 0 to 12 go to the primary, index 13 is
			// skipped, and 14 to 18 form the supplement.
			int suppLen = featureSupport.getSupplementaryLen();
			if (suppLen > 0)
			{
				validPrimeSeq = new int[src.Length - suppLen - 1];
				validSuppSeq = new int[suppLen];
				Array.Copy(src, 0, validPrimeSeq, 0, validPrimeSeq.Length);
				Array.Copy(src, validPrimeSeq.Length + 1, validSuppSeq, 0, suppLen);
				return;
			}
			validPrimeSeq = src;
			validSuppSeq = null;
		}

		public int[] getValidMsgValSeq(bool isPrime)
		{
			if (!isPrime)
				return validSuppSeq;
			return validPrimeSeq;
		}

		public int[] getValidCCMsg()
		{
			// The composite text becomes char codes directly, with no escape parsing.
			int[] result = new int[ccMsg.Length];
			for (int i = 0; i < ccMsg.Length; i++)
				result[i] = ccMsg[i];
			return result;
		}

		public string getValidMsgString(bool isPrime)
		{
			int[] seq = getValidMsgValSeq(isPrime);
			string result = "";
			if (seq != null)
			{
				for (int i = 0; i < seq.Length; i++)
					result = result + (char)(seq[i] & 127);
			}
			return result;
		}

		public ControlItemList getCtrlFuncMgr()
		{
			return ctrlFuncMgr;
		}

		internal static bool IsControlCodeValue(int value)
		{
			// Accepts only identifier markers, both first-position and later ones; separators and
			// other control values return false.
			return (value >= FirstAiMarker2 && value <= FirstAiMarker7) || (value >= AiMarker2 && value <= AiMarker7);
		}
	}
}
