using System;
using System.Collections;
using Gs1Messages;

namespace Gs1Encoding
{
	/// <summary>
	/// Builds the composite component bit string from a GS1 message and exposes it as 12-bit data
	/// characters. All encoding happens in the constructor.
	/// </summary>
	class ElementStringEncoder
	{
		// CC-A
		protected static int Invalid = 0; // invalid CC-A
		protected static int Ai01Only = 1; // CC-A
		// CC-B
		protected static int NoGtin = 2; // CC-B
		// CC-C
		protected static int Ai013103 = 3; // Type A, Single Item
		protected static int Ai01320x = 4; // Type A, Variable Measure
		protected static int Ai01392x = 5; // Type B, Plain EAN/UPC
		protected static int Ai01393x = 6; // Type B, Composite
		protected static int Ai3100Date11 = 7; // Type C, GTIN+GTIN Application IDs
		protected static int Ai3200Date11 = 8; // Type C, CCA+GTIN+GTIN Application IDs
		protected static int Ai3100Date13 = 9; // Type D, GTIN+GTIN Application IDs
		protected static int Ai3200Date13 = 10; // Type D, CCA+GTIN+GTIN Application IDs
		protected static int Ai3100Date15 = 11; // Type E, GTIN+GTIN Application IDs
		protected static int Ai3200Date15 = 12; // Type E, CCA+GTIN+GTIN Application IDs
		protected static int Ai3100Date17 = 13; // Type F, GTIN+GTIN Application IDs
		protected static int Ai3200Date17 = 14; // Type F CCA+GTIN+GTIN Application IDs
		// CC
		private static int NumericMode = 1; // C40 digit encode mode
		private static int AlphanumericMode = 2; // Text  upper case encode mode
		private static int IsoMode = 3; // Text  lower case encode mode

		private const int CodewordBits = 12;

		private Gs1Message elements;
		private int encodingType;
		private ArrayList bits;
		private int dataCharCount;

		public ElementStringEncoder(Gs1Message gs1Msg, bool linkageFlag)
		{

			elements = gs1Msg;
			encodingType = DetermineEncodingType();
			bits = new ArrayList();
			dataCharCount = 0;

			Encode(linkageFlag);
		}

		/// <summary>
		/// Output is usable only for a recognised encoding type that fills 3 to 21 data characters.
		/// </summary>
		public bool isValid()
		{

			if (encodingType == Invalid)
				return false;

			// max of 21 data characters in CC
			if (dataCharCount < 3 || dataCharCount > 21)
				return false;

			return true;
		}

		/// <summary>
		/// Packs bits most significant first, 12 per value. Missing trailing bits read as 0. For
		/// example, 000000000101 gives 5.
		/// </summary>
		public int[] getDataCharacters()
		{
			int[] ret = new int[dataCharCount];

			for (int i = 0; i < dataCharCount; i++)
			{

				ret[i] = 0;

				for (int j = 0; j < CodewordBits; j++)
				{

					ret[i] *= 2;
					if (i * CodewordBits + j < bits.Count)
					{
						byte bit = (byte)bits[i * CodewordBits + j];

						if (bit != 0)
							ret[i]++;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Order matters. Type A wins over Type C for AI 3103 or 3202/3203 with two elements when
		/// the value fits 15 bits. Any first AI other than 01 gives NoGtin.
		/// </summary>
		private int DetermineEncodingType()
		{
			if (elements == null || elements.getElementNum() == 0)
				return Invalid;

			Gs1Element firstEle = elements.getElementAtIndex(0);
			
			// GTIN (01)
			if (firstEle.getAIStr().Equals("01"))
			{

				if (IsTypeASingleItem())
					return Ai013103;

				if (IsTypeAVariableMeasure())
					return Ai01320x;

				int type = GetTypeCToF();
				if (type != Invalid)
					return type;

				if (IsTypeBPlain())
					return Ai01392x;

				if (IsTypeBComposite())
					return Ai01393x;

				return Ai01Only; // CC-A
			}
			else
			{ // CC-B
				return NoGtin;
			}
		}

		private void Encode(bool linkageFlag)
		{

			if (encodingType == Invalid)
				return;

			// add linkage flag bit
			bits.Add((byte)(linkageFlag ? 1 : 0));

			if (encodingType == Ai01Only)
			{ // CC-A
				EncodeGtinGeneral();
			}
			else if (encodingType == NoGtin)
			{ // CC-B
				EncodeNoGtin();
			}
			else if (encodingType == Ai013103)
			{ // typeA single item
				EncodeTypeASingleItem();
			}
			else if (encodingType == Ai01320x)
			{ // typeA variable measure
				EncodeTypeAVariableMeasure();
			}
			else if (encodingType == Ai01392x)
			{ // typeB plain
				EncodeTypeBPlain();
			}
			else if (encodingType == Ai01393x)
			{ // typeB composite
				EncodeTypeBComposite();
			}
			else if (encodingType == Ai3100Date11)
			{ // typeC gtin+gtin
				EncodeWeightDate("0111000");
			}
			else if (encodingType == Ai3200Date11)
			{ // typeC CC+gtin+gtin
				EncodeWeightDate("0111001");
			}
			else if (encodingType == Ai3100Date13)
			{ // typeD gtin+gtin
				EncodeWeightDate("0111010");
			}
			else if (encodingType == Ai3200Date13)
			{ // typeD CC+gtin+gtin
				EncodeWeightDate("0111011");
			}
			else if (encodingType == Ai3100Date15)
			{ // typeE gtin+gtin
				EncodeWeightDate("0111100");
			}
			else if (encodingType == Ai3200Date15)
			{ // typeE CC+gtin+gtin
				EncodeWeightDate("0111101");
			}
			else if (encodingType == Ai3100Date17)
			{ // typeF gtin+gtin
				EncodeWeightDate("0111110");
			}
			else if (encodingType == Ai3200Date17)
			{ // typeF CC+gtin+gtin
				EncodeWeightDate("0111111");
			}

			// A partial last group of bits still counts as a whole data character.
			dataCharCount = bits.Count / CodewordBits;
			if (bits.Count % CodewordBits != 0)
				dataCharCount++;
		}

		private void EncodeGtinGeneral()
		{

			// set type to 1
			AppendBits("1");

			// set version to 00
			AppendValue(0, 2);

			// Add indictor digit
			Gs1Element ele = elements.getElementAtIndex(0);
			AppendIndicatorAndGtin(ele.getDataContent());

			// Add rest data
			if (elements.getElementNum() > 1)
			{
				ArrayList dseq = elements.parseElementsToDataSeq(1);
				if (dseq == null)
					return;

				EncodeGeneralData(dseq);
			}
			// Adjust
			SetVariableLengthBits(2);
		}

		private void EncodeNoGtin()
		{

			// set type to 00
			AppendBits("00");

			// set version to 00
			AppendValue(0, 2);

			// Add rest data
			if (elements.getElementNum() > 0)
			{
				ArrayList dseq = elements.parseElementsToDataSeq(0);
				if (dseq == null)
					return;

				EncodeGeneralData(dseq);
			}
			// Adjust
			SetVariableLengthBits(3);
		}

		private bool IsTypeASingleItem()
		{
			// type A check - GTIN & Net Weight

			if (elements.getElementNum() != 2)
				return false;

			// GTIN (01)
			Gs1Element ele = elements.getElementAtIndex(0);
			if (!ele.getAIStr().Equals("01"))
				return false;
			// Only GTINs whose first digit is 9 take the compressed Type A to F forms. A GTIN
			// without a 9 falls through to the general form.
			if (ele.getDataContent()[0] != '9')
				return false;

			// Net Weight(kg) 3103
			Gs1Element ele2 = elements.getElementAtIndex(1);
			if (!ele2.getAIStr().Equals("3103"))
				return false;
			try
			{
				int netWeight = Int32.Parse(ele2.getDataContent());
				// The weight must fit the 15-bit field written by EncodeTypeASingleItem, and 32767
				// = 2^15 - 1.
				if (netWeight > 32767)
					return false;
			}
			catch (Exception)
			{
				return false;
			}


			return true;
		}

		private void EncodeTypeASingleItem()
		{
			AppendBits("0100"); // set type to binary shift

			// Add indictor digit + GTIN
			Gs1Element ele = elements.getElementAtIndex(0);
			AppendGtin(ele.getDataContent());

			// Net Weight(kg) - 3103
			Gs1Element ele2 = elements.getElementAtIndex(1);
			int val = 0;
			try
			{
				val = Int32.Parse(ele2.getDataContent());
			}
			catch (Exception) { }

			AppendValue(val, 15);
		}

		private bool IsTypeAVariableMeasure()
		{
			// type A check - GTIN & (Length or Width or Depth)
			if (elements.getElementNum() != 2)
				return false;

			// GTIN (01)
			Gs1Element ele = elements.getElementAtIndex(0);
			if (!ele.getAIStr().Equals("01"))
				return false;
			if (ele.getDataContent()[0] != '9')
				return false;

			// 3202 up to 9999
			// 3203 up to 22767
			Gs1Element ele2 = elements.getElementAtIndex(1);
			try
			{
				int weight;
				if (ele2.getAIStr().Equals("3202"))
				{
					weight = Int32.Parse(ele2.getDataContent());
					// 3202 values 0..9999 are stored as is. 3203 is stored offset by 10000, which
					// is why its limit is 22767: 22767 + 10000 = 32767 still fits 15 bits.
					if (weight > 9999)
						return false;
				}
				else if (ele2.getAIStr().Equals("3203"))
				{
					int val = Int32.Parse(ele2.getDataContent());
					if (val > 22767)
						return false;
				}
				else
				{
					return false;
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		private void EncodeTypeAVariableMeasure()
		{
			AppendBits("0101"); // set type to binary shift

			// Add indictor digit + GTIN
			Gs1Element ele = elements.getElementAtIndex(0);
			AppendGtin(ele.getDataContent());

			// Add Length/Width
			Gs1Element ele2 = elements.getElementAtIndex(1);
			int val = 0;
			try
			{
				val = Int32.Parse(ele2.getDataContent());

				// For example, 3203 with 500 is written as 10500, so the decoder can tell the two
				// AIs apart by range.
				if (ele2.getAIStr().Equals("3203"))
					val += 10000;

			}
			catch (Exception) { }

			AppendValue(val, 15);
		}

		private bool IsTypeBPlain()
		{
			// GTIN & Variable Unit of Measure (392x)

			if (elements.getElementNum() < 2)
				return false;

			// GTIN (01)
			Gs1Element gtinEle = elements.getElementAtIndex(0);
			if (!gtinEle.getAIStr().Equals("01"))
				return false;
			if (gtinEle.getDataContent()[0] != '9')
				return false;

			// VariableMeasure (3920/3921/3922/3923)
			Gs1Element ele = elements.getElementAtIndex(1);
			if (!ele.getAIStr().Equals("3920") && !ele.getAIStr().Equals("3921") && !ele.getAIStr().Equals("3922") && !ele.getAIStr().Equals("3923"))
				return false;

			return true;
		}

		private void EncodeTypeBPlain()
		{
			// typeB plain EAN/UPC or ISO Variable Measure  with variable ele
			AppendBits("01100"); // set type to binary shift

			// Add indictor digit + GTIN
			Gs1Element ele = elements.getElementAtIndex(0);
			// Placeholder bits at indices 6..7, overwritten by SetVariableLengthBits(6).
			AppendValue(0, 2);
			AppendGtin(ele.getDataContent());

			// Variable Measure
			Gs1Element ele2 = elements.getElementAtIndex(1);
			// The fourth AI character (0..3 after the check) goes into 2 bits.
			int i = ele2.getAIStr()[3] - '0';
			AppendValue(i % 4, 2);

			// pad and add VariableMeasure
			ArrayList varData = new ArrayList();
			string varStr = ele2.getDataContent();
			for (int j = 0; j < varStr.Length; j++)
				varData.Add((int)varStr[j]);

			if (elements.getElementNum() > 2)
			{
				// the amount is of variable length: FNC1 before the data that follows
				varData.Add(Gs1Message.Fnc1Marker);
				ArrayList dseq = elements.parseElementsToDataSeq(2);
				if (dseq != null)
				{
					for (int k = 0; k < dseq.Count; k++)
						varData.Add(dseq[k]);
				}
			}

			EncodeGeneralData(varData);

			SetVariableLengthBits(6);
		}

		private bool IsTypeBComposite()
		{
			// GTIN & ISO variable measure
			// GTIN & Amount Payable with ISO Currency Code (393x)

			if (elements.getElementNum() < 2)
				return false;

			// GTIN (01)
			Gs1Element gtinEle = elements.getElementAtIndex(0);
			if (!gtinEle.getAIStr().Equals("01"))
				return false;
			if (gtinEle.getDataContent()[0] != '9')
				return false;

			// Amount with ISO currency (3930/3931/3932/3933)
			Gs1Element ele = elements.getElementAtIndex(1);
			if (!ele.getAIStr().Equals("3930") && !ele.getAIStr().Equals("3931") && !ele.getAIStr().Equals("3932") && !ele.getAIStr().Equals("3933"))
				return false;

			return true;
		}

		private void EncodeTypeBComposite()
		{
			// typeB composite
			AppendBits("01101"); // set type to binary shift

			// Add indictor digit + GTIN
			Gs1Element ele = elements.getElementAtIndex(0);
			AppendValue(0, 2);
			AppendGtin(ele.getDataContent());

			// Variable Measure
			Gs1Element ele2 = elements.getElementAtIndex(1);
			int i = ele2.getAIStr()[3] - '0';
			AppendValue(i % 4, 2);

			string str = ele2.getDataContent();
			// The first three data characters form the currency number, which fits 10 bits (999 <
			// 1024). The amount digits start at index 3.
			int currencyCode = (str[0] - '0') * 100 + (str[1] - '0') * 10 + (str[2] - '0');
			AppendValue(currencyCode, 10);

			// pad and add VariableMeasure
			ArrayList varData = new ArrayList();
			for (int j = 3; j < str.Length; j++)
				varData.Add((int)str[j]);

			if (elements.getElementNum() > 2)
			{
				// the amount is of variable length: FNC1 before the data that follows
				varData.Add(Gs1Message.Fnc1Marker);
				ArrayList dseq = elements.parseElementsToDataSeq(2);
				if (dseq != null)
				{
					for (int k = 0; k < dseq.Count; k++)
						varData.Add(dseq[k]);
				}
			}

			EncodeGeneralData(varData);

			SetVariableLengthBits(6);
		}

		/// <summary>
		/// Needs 2 or 3 elements. With only two, the Date11 type is used and the date is written as
		/// 38400. A third AI other than 11/13/15/17 gives Invalid.
		/// </summary>
		private int GetTypeCToF()
		{
			// count must be 2 && 3
			if (elements.getElementNum() < 2)
				return Invalid;

			if (elements.getElementNum() > 3)
				return Invalid;

			// first one must be GTIN
			Gs1Element ele = elements.getElementAtIndex(0);
			if (!ele.getAIStr().Equals("01"))
				return Invalid;
			if (ele.getDataContent()[0] != '9')
				return Invalid;

			// 310x or 320x
			Gs1Element ele2 = elements.getElementAtIndex(1);
			if (ele2.getAIStr().Equals("3100") || ele2.getAIStr().Equals("3101") || ele2.getAIStr().Equals("3102") || ele2.getAIStr().Equals("3103") || ele2.getAIStr().Equals("3104")
				 || ele2.getAIStr().Equals("3105") || ele2.getAIStr().Equals("3106") || ele2.getAIStr().Equals("3107") || ele2.getAIStr().Equals("3108") || ele2.getAIStr().Equals("3109"))
			{
				if (elements.getElementNum() != 3)
					return Ai3100Date11;

				Gs1Element ele3 = elements.getElementAtIndex(2);
				if (ele3.getAIStr().Equals("11"))
					return Ai3100Date11;
				else if (ele3.getAIStr().Equals("13"))
					return Ai3100Date13;
				else if (ele3.getAIStr().Equals("15"))
					return Ai3100Date15;
				else if (ele3.getAIStr().Equals("17"))
					return Ai3100Date17;
			}
			else if (ele2.getAIStr().Equals("3200") || ele2.getAIStr().Equals("3201") || ele2.getAIStr().Equals("3202") || ele2.getAIStr().Equals("3203") || ele2.getAIStr().Equals("3204")
				 || ele2.getAIStr().Equals("3205") || ele2.getAIStr().Equals("3206") || ele2.getAIStr().Equals("3207") || ele2.getAIStr().Equals("3208") || ele2.getAIStr().Equals("3209"))
			{
				if (elements.getElementNum() != 3)
					return Ai3200Date11;

				Gs1Element ele3 = elements.getElementAtIndex(2);
				if (ele3.getAIStr().Equals("11"))
					return Ai3200Date11;
				else if (ele3.getAIStr().Equals("13"))
					return Ai3200Date13;
				else if (ele3.getAIStr().Equals("15"))
					return Ai3200Date15;
				else if (ele3.getAIStr().Equals("17"))
					return Ai3200Date17;
			}

			return Invalid;
		}

		private void EncodeWeightDate(string type)
		{
			AppendBits(type);

			// gtin
			Gs1Element gtinEle = elements.getElementAtIndex(0);
			AppendGtin(gtinEle.getDataContent());

			// n1 + first 5 digit of n2
			Gs1Element weightEle = elements.getElementAtIndex(1);
			int val = 0;
			int decimalPlaces;
			try
			{
				decimalPlaces = weightEle.getAIStr()[3] - '0';
				// The AI's decimal digit times 100000 plus the low five weight digits, in 20 bits.
				// For example, 3102 with 001250 gives 2*100000 + 1250 = 201250. The maximum,
				// 999999, fits.
				val += decimalPlaces * 100000; // N1
				val += Int32.Parse(weightEle.getDataContent()) % 100000; // N2
			}
			catch (Exception) { }
			AppendValue(val, 20);

			// Remainder of N2
			int dateValue = 38400;
			if (elements.getElementNum() == 3)
			{
				Gs1Element dateEle = elements.getElementAtIndex(2);
				string date = dateEle.getDataContent();
				int r1 = (date[0] - '0') * 10 + (date[1] - '0');
				int r2 = (date[2] - '0') * 10 + (date[3] - '0');
				int r3 = (date[4] - '0') * 10 + (date[5] - '0');

				// RM
				dateValue = r1 * 384 + (r2 - 1) * 32 + r3;
			}

			AppendValue(dateValue, 16);
		}

		/// <summary>
		/// binary shift add bits
		/// </summary>
		private void AppendBits(string str)
		{

			for (int i = 0; i < str.Length; i++)
			{
				bits.Add((str[i] == '0') ? (byte)0 : (byte)1);
			}
		}

		/// <summary>
		/// Converts int to bits.
		/// </summary>
		private void AppendValue(int val, int bitCount)
		{
			// Writes the low bitCount bits of val, most significant first. Higher bits are
			// dropped. For example, (5, 4) gives 0101.
			byte[] valueBits = new byte[bitCount];
			for (int i = 0; i < bitCount; i++)
			{
				valueBits[bitCount - 1 - i] = (byte)(val % 2);
				val /= 2;
			}

			for (int i = 0; i < bitCount; i++)
			{
				bits.Add(valueBits[i]);
			}
		}

		private void AppendIndicatorAndGtin(string gtin)
		{

			// Add indictor digit
			AppendValue(gtin[0] - '0', 4);

			// Add rest of data
			AppendGtin(gtin);
		}

		private void AppendGtin(string str)
		{
			// Encodes GTIN digits 1..12 as four 10-bit triples. Digits after index 12 are not
			// written. For example, "950" gives 950.
			for (int i = 1; i < 12; i += 3)
			{
				AppendValue((str[i] - '0') * 100 + (str[i + 1] - '0') * 10 + (str[i + 2] - '0'), 10);
			}
		}

		/// <summary>
		/// index points at two zero placeholder bits. The first becomes 1 when the whole-codeword
		/// count is even, the second when the count exceeds 13. Callers must invoke this after
		/// padding so the count is final.
		/// </summary>
		private void SetVariableLengthBits(int index)
		{
			int cwCnt = bits.Count / CodewordBits;

			if (cwCnt % 2 == 0)
			{ // even
				bits.RemoveAt(index);
				bits.Insert(index, (byte)1); // use latch
			}

			if (cwCnt > 13)
			{
				bits.RemoveAt(index + 1);
				bits.Insert(index + 1, (byte)1); // use latch
			}
		}

		private void EncodeGeneralData(ArrayList data)
		{

			int curMode = NumericMode;
			bool isLastOdd = false;
			int lastDigit = 0;

			int i = 0;
			while (i < data.Count)
			{
				if (curMode == NumericMode)
				{
					if ((i + 1) < data.Count)
					{
						int char1 = (int)data[i];
						int char2 = (int)data[i + 1];
						if (IsNumericChar(char1) && IsNumericChar(char2))
						{
							int num1 = (char1 == Gs1Message.Fnc1Marker) ? 10 : char1 - '0';
							int num2 = (char2 == Gs1Message.Fnc1Marker) ? 10 : char2 - '0';
							// A pair is 11*a + b + 8, with FNC1 counting as 10. For example, "12"
							// gives 11 + 2 + 8 = 21.
							AppendValue(11 * num1 + num2 + 8, 7);
							i += 2;
							continue;
						}
						else
						{
							// change to text encode
							curMode = AlphanumericMode;
							// Four zero bits latch from numeric to alphanumeric. The current
							// character is then re-read in the new mode because i is unchanged.
							AppendValue(0, 4);
						}
					}
					else
					{ // the last one
						int c = (int)data[i];
						if (!IsDigit(c))
						{
							// change to text encode
							curMode = AlphanumericMode;
							AppendValue(0, 4);
						}
						else
						{
							// A single trailing digit is not written here. The padding step below
							// packs it.
							isLastOdd = true;
							lastDigit = c - '0';
							break;
						}
					}
				}
				else if (curMode == AlphanumericMode)
				{ // text upper case
					int ch = (int)data[i];
					if (ch == Gs1Message.Fnc1Marker)
					{
						// In both text modes, the 5-bit value 15 is FNC1 and returns to numeric
						// mode.
						AppendValue(15, 5);
						i++;
						curMode = NumericMode;
					}
					else if (!IsAlphanumeric(ch))
					{
						curMode = IsoMode;
						// The 5-bit value 4 latches between alphanumeric and ISO in either
						// direction. The padding below reuses it.
						AppendValue(4, 5);
					}
					else
					{
						// check for a run of digits
						if ((i + 5) < data.Count && AreDigits(data, i, 6))
						{
							curMode = NumericMode;
							AppendValue(0, 3); // switch back to numeric
						}
						else if ((i + 3) == (data.Count - 1) && AreDigits(data, i, 4))
						{
							curMode = NumericMode;
							AppendValue(0, 3); // switch back to numeric
						}
						else if ((i + 4) == (data.Count - 1) && AreDigits(data, i, 5))
						{
							curMode = NumericMode;
							AppendValue(0, 3); // switch back to numeric
						}
						else
						{
							AppendAlphanumeric(ch);
							i++;
						}
					}
				}
				else if (curMode == IsoMode)
				{ // text lower case
					int ch = (int)data[i];

					if (ch == Gs1Message.Fnc1Marker)
					{
						AppendValue(15, 5);
						i++;
						curMode = NumericMode;
					}
					else if ((i + 9) < data.Count)
					{
						// Four digits opening a run of ten alphanumerics go to numeric. Ten
						// alphanumerics without that digit run go to upper-case text.
						if (AreDigits(data, i, 4) && AreAlphanumeric(data, i, 10))
						{	// when 4 digits start the following 10 upper case chars, switch to numeric
							curMode = NumericMode;
							AppendValue(0, 3);
						}
						else if (AreAlphanumeric(data, i, 10))
						{
							// when following 10 chars are all upper case chars, switch to Text Upper
							curMode = AlphanumericMode;
							AppendValue(4, 5);
						}
						else
						{
							AppendIsoChar(ch);
							i++;
						}
					}
					else
					{
						// The last few
						int remaining = data.Count - i;
						if (AreAlphanumeric(data, i, remaining))
						{
							if ((i + 3) < data.Count && AreDigits(data, i, 4))
							{
								curMode = NumericMode;
								AppendValue(0, 3);
							}
							else if ((i + 4) < data.Count && AreAlphanumeric(data, i, remaining))
							{

								curMode = AlphanumericMode;
								AppendValue(4, 5);
							}
							else
							{
								AppendIsoChar(ch);
								i++;
							}
						}
						else
						{
							AppendIsoChar(ch);
							i++;
						}
					}
				}
			}

			// add padding
			int cwCnt = bits.Count / CodewordBits;
			if (bits.Count % CodewordBits != 0)
				cwCnt++;

			// With fewer than 4 bits left, a codeword is added. With 7 or more left, the digit is
			// written paired with FNC1 (for example, 5 gives 5*11 + 10 + 8 = 73). Otherwise it is
			// written as digit + 1 in 4 bits.
			if (isLastOdd)
			{
				int padBits = cwCnt * CodewordBits - bits.Count;
				if (padBits < 4)
					cwCnt++;

				padBits = cwCnt * CodewordBits - bits.Count;
				if (padBits >= 7)
				{ // 7bits left, need to update a CW
					AppendValue(lastDigit * 11 + 10 + 8, 7);
				}
				else
				{ // add in padding in next CW
					AppendValue(lastDigit + 1, 4);
				}
			}

			int tmp = cwCnt * CodewordBits;
			int remain = tmp - bits.Count;

			if (remain > 0)
			{
				if (curMode == NumericMode)
				{
					// In numeric mode, fewer than 4 free bits are zero-filled. Otherwise 0000
					// latches out first, and the 5-bit padding that follows is read in the new
					// mode.
					if (remain < 4)
					{
						AppendValue(0, remain);
						remain = 0;
					}
					else
					{
						AppendValue(0, 4); // shift back to ASCII;
					}

					remain -= 4;
				}

				// pad bits
				if (remain > 0)
				{
					// Padding repeats 00100. The 1..4 leftover bits are prefixes of that pattern:
					// 0, 00, 001, 0010.
					int padGroups = remain / 5;
					int leftoverBits = remain % 5;

					for (int j = 0; j < padGroups; j++)
						AppendValue(4, 5);

					switch (leftoverBits)
					{
						case 0:
							break;
						case 1:
							AppendValue(0, 1);
							break;
						case 2:
							AppendValue(0, 2);
							break;
						case 3:
							AppendValue(1, 3);
							break;
						case 4:
							AppendValue(2, 4);
							break;
					}
				}
			}
		}

		private bool IsDigit(int din)
		{
			return din >= '0' && din <= '9';
		}

		private bool IsNumericChar(int din)
		{
			if (din >= '0' && din <= '9')
				return true;

			// FNC1 counts for numeric pairing, but IsDigit excludes it, so a lone trailing FNC1 is
			// not deferred as a last digit.
			if (din == Gs1Message.Fnc1Marker)
				return true;

			return false;
		}

		private bool AreDigits(ArrayList data, int index, int len)
		{
			for (int i = 0; i < len; i++)
			{
				if (!IsDigit((int)data[index + i]))
					return false;
			}

			return true;
		}

		/// <summary>
		/// This set must match what AppendAlphanumeric can write. A character accepted here but not
		/// handled there would emit no bits.
		/// </summary>
		private bool IsAlphanumeric(int din)
		{
			// 0~9, A~Z, ASC(42,44,45,46,47)
			if ((din >= '0' && din <= '9') || (din >= 'A' && din <= 'Z'))
				return true;

			switch (din)
			{
				case 42: // *
				case 44: // ,
				case 45: // -
				case 46: // .
				case 47: // /
					return true;
			}

			return false;
		}

		private bool AreAlphanumeric(ArrayList data, int index, int len)
		{
			for (int i = 0; i < len; i++)
			{
				if (!IsAlphanumeric((int)data[index + i]))
					return false;
			}

			return true;
		}

		private void AppendAlphanumeric(int din)
		{
			if (din >= '0' && din <= '9')
			{ // numeric, 0~9
				// Digits take 5 bits: '0' (48) gives 5, up to 14. Letters take 6 bits: 'A' (65)
				// gives 32, up to 57. The five symbols use 58..62.
				AppendValue(din - 43, 5);
			}
			else if (din >= 'A' && din <= 'Z')
			{ // upper case, A~Z
				AppendValue(din - 33, 6);
			}
			else if (din == 42)
			{ // '*'
				AppendValue(58, 6);
			}
			else if (din == 44)
			{ // ,
				AppendValue(59, 6);
			}
			else if (din == 45)
			{ // -
				AppendValue(60, 6);
			}
			else if (din == 46)
			{ // .
				AppendValue(61, 6);
			}
			else if (din == 47)
			{ // /
				AppendValue(62, 6);
			}

			return;
		}

		private void AppendIsoChar(int din)
		{
			if (din >= '0' && din <= '9')
			{
				AppendValue(din - 43, 5);
			}
			else if (din >= 'A' && din <= 'Z')
			{
				// Upper case takes 7 bits (64..89) and lower case takes 7 bits ('a' gives 90).
				// Punctuation takes 8 bits from 232, with '%'..'/' giving 234..244.
				AppendValue(din - 1, 7);
			}
			else if (din >= 'a' && din <= 'z')
			{
				AppendValue(din - 7, 7);
			}
			else if (din == '!')
			{
				AppendValue(232, 8);
			}
			else if (din == '"')
			{
				AppendValue(233, 8);
			}
			else if (din >= '%' && din <= '/')
			{
				AppendValue(din + 197, 8);
			}
			else if (din == ':')
			{
				AppendValue(245, 8);
			}
			else if (din == ';')
			{
				AppendValue(246, 8);
			}
			else if (din == '<')
			{
				AppendValue(247, 8);
			}
			else if (din == '=')
			{
				AppendValue(248, 8);
			}
			else if (din == '>')
			{
				AppendValue(249, 8);
			}
			else if (din == '?')
			{
				AppendValue(250, 8);
			}
			else if (din == '_')
			{
				AppendValue(251, 8);
			}
			else if (din == ' ')
			{
				AppendValue(252, 8);
			}
		}
	}
}
