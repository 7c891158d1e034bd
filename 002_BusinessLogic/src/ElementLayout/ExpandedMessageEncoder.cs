/*
 * Turns a parsed message of AI/data elements into a bit stream and then into 12-bit data character
 * values. The constructor picks one encoding method from the shape of the message. EncodeData then
 * writes a linkage bit and hands off to the matching encoder. Each encoder writes its method bits,
 * the GTIN digits when the first AI is "01", any fixed fields, and possibly a general-purpose
 * stream for the rest. All writers append to the shared bits list through AppendBits and
 * AppendValue, so the order of calls is the bit order, and isValid and getDataCharacters read the
 * finished list after construction.
 */
using System;
using System.Collections;

namespace ElementLayout
{
	internal class ExpandedMessageEncoder
	{
		/// <summary>
		/// Method codes held in encodingMethod; ModeInvalid (0) means no method was chosen, and
		/// EncodeData then writes nothing.
		/// </summary>
		protected static int ModeInvalid = 0;

		protected static int ModeGtinPrefix = 1;

		protected static int ModeGeneral = 2;

		protected static int ModeWeight = 3;

		protected static int ModeWeightPlus = 4;

		protected static int ModeAmount = 5;

		protected static int ModeAmountLong = 6;

		protected static int ModeDateOnly11 = 7;

		protected static int ModeDateAmount11 = 8;

		protected static int ModeDateOnly13 = 9;

		protected static int ModeDateAmount13 = 10;

		protected static int ModeDateOnly15 = 11;

		protected static int ModeDateAmount15 = 12;

		protected static int ModeDateOnly17 = 13;

		protected static int ModeDateAmount17 = 14;

		/// <summary>
		/// States of the mode machine in EncodeGeneralPurpose, switched by latch bit patterns
		/// written into the stream.
		/// </summary>
		private static int EncodeNumeric = 1;

		private static int EncodeAlphanumeric = 2;

		private static int EncodeIsoIec = 3;

		private Gs1Messages.Gs1Message message;

		private int encodingMethod;

		/// <summary>
		/// Bit stream, most significant bit first; every entry must be a boxed byte 0 or 1, because
		/// getDataCharacters unboxes each entry as byte and a boxed int would throw there.
		/// </summary>
		private ArrayList bits;

		/// <summary>
		/// Number of 12-bit characters the stream fills, rounded up; stays 0 when the method is
		/// invalid.
		/// </summary>
		private int dataCharCount;

		public ExpandedMessageEncoder(Gs1Messages.Gs1Message gs1Msg, bool linkageFlag)
		{
			// The message must be stored before DetermineEncodingMethod reads it, and bits must
			// exist before EncodeData appends to it; all encoding happens inside the constructor.
			this.message = gs1Msg;
			this.encodingMethod = this.DetermineEncodingMethod();
			this.bits = new ArrayList();
			this.dataCharCount = 0;
			this.EncodeData(linkageFlag);
		}

		public bool isValid()
		{
			if (this.encodingMethod == ExpandedMessageEncoder.ModeInvalid)
			{
				return false;
			}
			// Only 3 to 21 characters are accepted, the same range whose finder layouts the
			// FinderSequences table in ExpandedSymbolEncoder covers.
			if (this.dataCharCount < 3 || this.dataCharCount > 21)
			{
				return false;
			}
			return true;
		}

		public int[] getDataCharacters()
		{
			// Packs the stream 12 bits at a time, most significant first; bits past the end of the
			// list count as 0, so with 30 bits the third character holds the last 6 bits followed
			// by 6 zeros.
			int[] dataChars = new int[this.dataCharCount];
			for (int i = 0; i < this.dataCharCount; i++)
			{
				dataChars[i] = 0;
				for (int j = 0; j < 12; j++)
				{
					dataChars[i] = dataChars[i] * 2;
					if (i * 12 + j < this.bits.Count)
					{
						byte bit = (byte)this.bits[i * 12 + j];
						if (bit != 0)
						{
							dataChars[i]++;
						}
					}
				}
			}
			return dataChars;
		}

		/// <summary>
		/// Order matters: the weight and date methods are tried before the amount methods, and a
		/// "01" message that fits none of them falls back to ModeGtinPrefix. A null or empty
		/// message stays invalid, and a first AI other than "01" selects ModeGeneral.
		/// </summary>
		private int DetermineEncodingMethod()
		{
			int method = ExpandedMessageEncoder.ModeInvalid;
			if (this.message != null)
			{
				if (this.message.getElementNum() != 0)
				{
					Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
					if (firstElement.getAIStr().Equals("01"))
					{
						if (this.IsWeightMethod())
						{
							method = ExpandedMessageEncoder.ModeWeight;
						}
						else
						{
							if (this.IsWeightPlusMethod())
							{
								method = ExpandedMessageEncoder.ModeWeightPlus;
							}
							else
							{
								// ModeInvalid from the date check only means no date variant
								// matched, so the checks go on with the amount methods.
								int dateMethod = this.DetermineDateMethod();
								if (dateMethod != ExpandedMessageEncoder.ModeInvalid)
								{
									method = dateMethod;
									return method;
								}
								if (this.IsAmountMethod())
								{
									method = ExpandedMessageEncoder.ModeAmount;
								}
								else
								{
									if (this.IsAmountLongMethod())
									{
										method = ExpandedMessageEncoder.ModeAmountLong;
									}
									else
									{
										method = ExpandedMessageEncoder.ModeGtinPrefix;
									}
								}
							}
						}
					}
					else
					{
						method = ExpandedMessageEncoder.ModeGeneral;
					}
				}
			}
			return method;
		}

		private void EncodeData(bool linkage)
		{
			if (this.encodingMethod == ExpandedMessageEncoder.ModeInvalid)
			{
				return;
			}
			// The linkage flag is always bit 0, so every method's header starts at index 1; the
			// positions passed to SetVariableLengthBits count from here.
			this.bits.Add(linkage ? ((byte)1) : ((byte)0));
			if (this.encodingMethod == ExpandedMessageEncoder.ModeGtinPrefix)
			{
				this.EncodeGtinPrefix();
			}
			else
			{
				if (this.encodingMethod == ExpandedMessageEncoder.ModeGeneral)
				{
					this.EncodeGeneral();
				}
				else
				{
					if (this.encodingMethod == ExpandedMessageEncoder.ModeWeight)
					{
						this.EncodeWeight();
					}
					else
					{
						if (this.encodingMethod == ExpandedMessageEncoder.ModeWeightPlus)
						{
							this.EncodeWeightPlus();
						}
						else
						{
							if (this.encodingMethod == ExpandedMessageEncoder.ModeAmount)
							{
								this.EncodeAmount();
							}
							else
							{
								if (this.encodingMethod == ExpandedMessageEncoder.ModeAmountLong)
								{
									this.EncodeAmountLong();
								}
								else
								{
									if (this.encodingMethod == ExpandedMessageEncoder.ModeDateOnly11)
									{
										// Each date variant has its own 7-bit method pattern; the
										// layout after it is shared in EncodeDateMethod.
										this.EncodeDateMethod("0111000");
									}
									else
									{
										if (this.encodingMethod == ExpandedMessageEncoder.ModeDateAmount11)
										{
											this.EncodeDateMethod("0111001");
										}
										else
										{
											if (this.encodingMethod == ExpandedMessageEncoder.ModeDateOnly13)
											{
												this.EncodeDateMethod("0111010");
											}
											else
											{
												if (this.encodingMethod == ExpandedMessageEncoder.ModeDateAmount13)
												{
													this.EncodeDateMethod("0111011");
												}
												else
												{
													if (this.encodingMethod == ExpandedMessageEncoder.ModeDateOnly15)
													{
														this.EncodeDateMethod("0111100");
													}
													else
													{
														if (this.encodingMethod == ExpandedMessageEncoder.ModeDateAmount15)
														{
															this.EncodeDateMethod("0111101");
														}
														else
														{
															if (this.encodingMethod == ExpandedMessageEncoder.ModeDateOnly17)
															{
																this.EncodeDateMethod("0111110");
															}
															else
															{
																if (this.encodingMethod == ExpandedMessageEncoder.ModeDateAmount17)
																{
																	this.EncodeDateMethod("0111111");
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Rounds up: 40 bits are 3 full characters plus 4 bits, so 4 characters.
			this.dataCharCount = this.bits.Count / 12;
			if (this.bits.Count % 12 != 0)
			{
				this.dataCharCount++;
			}
		}

		private void EncodeGtinPrefix()
		{
			// Method bit at index 1 and a 2-bit placeholder at indexes 2 and 3, which
			// SetVariableLengthBits(2) overwrites once the length is known.
			this.AppendBits("1");
			this.AppendValue(0, 2);
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			// Here the leading GTIN digit is not implied, so it gets its own 4 bits before the 40
			// bits of digit groups.
			this.EncodeGtinWithFirstDigit(firstElement.getDataContent());
			// With only the "01" element the stream is 1+1+2+4+40 = 48 bits, exactly 4 characters,
			// and no general-purpose data or padding is added.
			if (this.message.getElementNum() > 1)
			{
				// Elements from index 1 on are flattened into one sequence of character codes for
				// EncodeGeneralPurpose; a null result returns before the length bits are set.
				ArrayList data = this.message.parseElementsToDataSeq(1);
				if (data == null)
				{
					return;
				}
				this.EncodeGeneralPurpose(data);
			}
			this.SetVariableLengthBits(2);
		}

		private void EncodeGeneral()
		{
			// Two method bits at indexes 1 and 2 and the placeholder at 3 and 4, hence position 3
			// in SetVariableLengthBits.
			this.AppendBits("00");
			this.AppendValue(0, 2);
			if (this.message.getElementNum() > 0)
			{
				ArrayList data = this.message.parseElementsToDataSeq(0);
				if (data == null)
				{
					return;
				}
				this.EncodeGeneralPurpose(data);
			}
			this.SetVariableLengthBits(3);
		}

		/// <summary>
		/// Applies only to exactly two elements: a GTIN starting with '9' (code 57) and a "3103"
		/// value of at most 32767, which fits 15 bits; a non-numeric value makes the check return
		/// false instead of throwing.
		/// </summary>
		private bool IsWeightMethod()
		{
			if (this.message.getElementNum() != 2)
			{
				return false;
			}
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			if (!firstElement.getAIStr().Equals("01"))
			{
				return false;
			}
			if ((int)firstElement.getDataContent()[0] != 57)
			{
				return false;
			}
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			if (!secondElement.getAIStr().Equals("3103"))
			{
				return false;
			}
			try
			{
				int weight = int.Parse(secondElement.getDataContent());
				if (weight > 32767)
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

		private void EncodeWeight()
		{
			// Layout: linkage bit, 4 method bits, 40 GTIN bits and 15 weight bits, 60 bits or
			// exactly 5 characters with no padding. GTIN digit 0 is not written because
			// IsWeightMethod required it to be '9'.
			this.AppendBits("0100");
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			this.EncodeGtinDigits(firstElement.getDataContent());
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			int n = 0;
			try
			{
				// The same parse already succeeded in IsWeightMethod, so n receives the weight
				// here.
				n = int.Parse(secondElement.getDataContent());
			}
			catch (Exception)
			{
			}
			// Example: "001250" parses to 1250 and is written as 000010011100010.
			this.AppendValue(n, 15);
		}

		/// <summary>
		/// Accepts "3202" values up to 9999 and "3203" values up to 22767. EncodeWeightPlus adds
		/// 10000 to the latter, so the largest field is 32767, the top of 15 bits.
		/// </summary>
		private bool IsWeightPlusMethod()
		{
			if (this.message.getElementNum() != 2)
			{
				return false;
			}
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			if (!firstElement.getAIStr().Equals("01"))
			{
				return false;
			}
			if ((int)firstElement.getDataContent()[0] != 57)
			{
				return false;
			}
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			try
			{
				if (secondElement.getAIStr().Equals("3202"))
				{
					int weight = int.Parse(secondElement.getDataContent());
					if (weight > 9999)
					{
						return false;
					}
				}
				else if (secondElement.getAIStr().Equals("3203"))
				{
					int weight = int.Parse(secondElement.getDataContent());
					if (weight > 22767)
					{
						return false;
					}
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

		private void EncodeWeightPlus()
		{
			this.AppendBits("0101");
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			this.EncodeGtinDigits(firstElement.getDataContent());
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			int n = 0;
			try
			{
				n = int.Parse(secondElement.getDataContent());
				if (secondElement.getAIStr().Equals("3203"))
				{
					// The 10000 offset puts the two AIs in separate ranges of one field: 0 to 9999
					// for "3202", 10000 and up for "3203".
					n += 10000;
				}
			}
			catch (Exception)
			{
			}
			this.AppendValue(n, 15);
		}

		/// <summary>
		/// Unlike the weight checks, this accepts two or more elements, because anything after the
		/// amount goes into the general-purpose stream.
		/// </summary>
		private bool IsAmountMethod()
		{
			if (this.message.getElementNum() < 2)
			{
				return false;
			}
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			if (!firstElement.getAIStr().Equals("01"))
			{
				return false;
			}
			if ((int)firstElement.getDataContent()[0] != 57)
			{
				return false;
			}
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			return secondElement.getAIStr().Equals("3920") || secondElement.getAIStr().Equals("3921") || secondElement.getAIStr().Equals("3922") || secondElement.getAIStr().Equals("3923");
		}

		private void EncodeAmount()
		{
			// Five method bits at indexes 1 to 5 and the placeholder at 6 and 7, matching
			// SetVariableLengthBits(6).
			this.AppendBits("01100");
			this.AppendValue(0, 2);
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			this.EncodeGtinDigits(firstElement.getDataContent());
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			// The last digit of the AI is the decimal count, so "3922" gives 2; % 4 keeps it
			// inside the 2-bit field.
			int decimals = (int)secondElement.getAIStr()[3] - 48;
			this.AppendValue(decimals % 4, 2);
			ArrayList data = new ArrayList();
			string dataContent = secondElement.getDataContent();
			for (int i = 0; i < dataContent.Length; i++)
			{
				// Characters are boxed as int because EncodeGeneralPurpose unboxes every entry
				// with an int cast.
				data.Add((int)dataContent[i]);
			}
			if (this.message.getElementNum() > 2)
			{
				// the amount is of variable length: FNC1 before the data that follows
				data.Add(Gs1Messages.Gs1Message.Fnc1Marker);
				ArrayList followingData = this.message.parseElementsToDataSeq(2);
				if (followingData != null)
				{
					for (int j = 0; j < followingData.Count; j++)
					{
						data.Add(followingData[j]);
					}
				}
			}
			this.EncodeGeneralPurpose(data);
			this.SetVariableLengthBits(6);
		}

		private bool IsAmountLongMethod()
		{
			if (this.message.getElementNum() < 2)
			{
				return false;
			}
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			if (!firstElement.getAIStr().Equals("01"))
			{
				return false;
			}
			if ((int)firstElement.getDataContent()[0] != 57)
			{
				return false;
			}
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			return secondElement.getAIStr().Equals("3930") || secondElement.getAIStr().Equals("3931") || secondElement.getAIStr().Equals("3932") || secondElement.getAIStr().Equals("3933");
		}

		private void EncodeAmountLong()
		{
			this.AppendBits("01101");
			this.AppendValue(0, 2);
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			this.EncodeGtinDigits(firstElement.getDataContent());
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			int decimals = (int)secondElement.getAIStr()[3] - 48;
			this.AppendValue(decimals % 4, 2);
			string dataContent = secondElement.getDataContent();
			// The first three digits of the value go into a fixed 10-bit field (0 to 999), so
			// "978" gives 978; only the digits after them go through the general-purpose stream.
			int value = ((int)dataContent[0] - 48) * 100 + ((int)dataContent[1] - 48) * 10 + ((int)dataContent[2] - 48);
			this.AppendValue(value, 10);
			ArrayList data = new ArrayList();
			for (int i = 3; i < dataContent.Length; i++)
			{
				data.Add((int)dataContent[i]);
			}
			if (this.message.getElementNum() > 2)
			{
				// the amount is of variable length: FNC1 before the data that follows
				data.Add(Gs1Messages.Gs1Message.Fnc1Marker);
				ArrayList followingData = this.message.parseElementsToDataSeq(2);
				if (followingData != null)
				{
					for (int j = 0; j < followingData.Count; j++)
					{
						data.Add(followingData[j]);
					}
				}
			}
			this.EncodeGeneralPurpose(data);
			this.SetVariableLengthBits(6);
		}

		/// <summary>
		/// Returns a date variant only for two or three elements with a '9'-leading "01" GTIN and a
		/// second value of at most 99999. AIs "3100" to "3109" select the ModeDateOnly family and
		/// "3200" to "3209" the ModeDateAmount family, and the third element's AI ("11", "13", "15"
		/// or "17") picks the member.
		/// </summary>
		private int DetermineDateMethod()
		{
			if (this.message.getElementNum() < 2)
			{
				return ExpandedMessageEncoder.ModeInvalid;
			}
			if (this.message.getElementNum() > 3)
			{
				return ExpandedMessageEncoder.ModeInvalid;
			}
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			if (!firstElement.getAIStr().Equals("01"))
			{
				return ExpandedMessageEncoder.ModeInvalid;
			}
			if ((int)firstElement.getDataContent()[0] != 57)
			{
				return ExpandedMessageEncoder.ModeInvalid;
			}
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			long weight;
			if (!long.TryParse(secondElement.getDataContent(), out weight) || weight > 99999)
			{
				return ExpandedMessageEncoder.ModeInvalid;
			}
			if (secondElement.getAIStr().Equals("3100") || secondElement.getAIStr().Equals("3101") || secondElement.getAIStr().Equals("3102") || secondElement.getAIStr().Equals("3103") || secondElement.getAIStr().Equals("3104") || secondElement.getAIStr().Equals("3105") || secondElement.getAIStr().Equals("3106") || secondElement.getAIStr().Equals("3107") || secondElement.getAIStr().Equals("3108") || secondElement.getAIStr().Equals("3109"))
			{
				// With no third element the "11" variant is used, and EncodeDateMethod writes the
				// date field as 38400.
				if (this.message.getElementNum() != 3)
				{
					return ExpandedMessageEncoder.ModeDateOnly11;
				}
				string dateAi = this.message.getElementAtIndex(2).getAIStr();
				if (dateAi.Equals("11"))
				{
					return ExpandedMessageEncoder.ModeDateOnly11;
				}
				if (dateAi.Equals("13"))
				{
					return ExpandedMessageEncoder.ModeDateOnly13;
				}
				if (dateAi.Equals("15"))
				{
					return ExpandedMessageEncoder.ModeDateOnly15;
				}
				if (dateAi.Equals("17"))
				{
					return ExpandedMessageEncoder.ModeDateOnly17;
				}
			}
			else if (secondElement.getAIStr().Equals("3200") || secondElement.getAIStr().Equals("3201") || secondElement.getAIStr().Equals("3202") || secondElement.getAIStr().Equals("3203") || secondElement.getAIStr().Equals("3204") || secondElement.getAIStr().Equals("3205") || secondElement.getAIStr().Equals("3206") || secondElement.getAIStr().Equals("3207") || secondElement.getAIStr().Equals("3208") || secondElement.getAIStr().Equals("3209"))
			{
				if (this.message.getElementNum() != 3)
				{
					return ExpandedMessageEncoder.ModeDateAmount11;
				}
				string dateAi = this.message.getElementAtIndex(2).getAIStr();
				if (dateAi.Equals("11"))
				{
					return ExpandedMessageEncoder.ModeDateAmount11;
				}
				if (dateAi.Equals("13"))
				{
					return ExpandedMessageEncoder.ModeDateAmount13;
				}
				if (dateAi.Equals("15"))
				{
					return ExpandedMessageEncoder.ModeDateAmount15;
				}
				if (dateAi.Equals("17"))
				{
					return ExpandedMessageEncoder.ModeDateAmount17;
				}
			}
			// A third element with any other AI ends here, so the caller goes on to the amount and
			// GTIN-prefix checks.
			return ExpandedMessageEncoder.ModeInvalid;
		}

		/// <summary>
		/// Layout: linkage bit, 7 method bits, 40 GTIN bits, a 20-bit weight field and a 16-bit
		/// date field, 84 bits or exactly 7 characters.
		/// </summary>
		private void EncodeDateMethod(string methodBits)
		{
			this.AppendBits(methodBits);
			Gs1Messages.Gs1Element firstElement = this.message.getElementAtIndex(0);
			this.EncodeGtinDigits(firstElement.getDataContent());
			Gs1Messages.Gs1Element secondElement = this.message.getElementAtIndex(1);
			int weightField = 0;
			try
			{
				int decimals = (int)secondElement.getAIStr()[3] - 48;
				// The AI's decimal digit is placed above the five-digit value: "3103" with
				// "001250" gives 3*100000 + 1250 = 301250. The largest possible field, 999999,
				// still fits 20 bits.
				weightField += decimals * 100000;
				weightField += int.Parse(secondElement.getDataContent()) % 100000;
			}
			catch (Exception)
			{
			}
			this.AppendValue(weightField, 20);
			// 38400 is one more than the largest packed date, 99*384 + 11*32 + 31 = 38399, so it
			// cannot equal a real date.
			int value = 38400;
			if (this.message.getElementNum() == 3)
			{
				string dataContent = this.message.getElementAtIndex(2).getDataContent();
				int year = ((int)dataContent[0] - 48) * 10 + ((int)dataContent[1] - 48);
				int month = ((int)dataContent[2] - 48) * 10 + ((int)dataContent[3] - 48);
				int day = ((int)dataContent[4] - 48) * 10 + ((int)dataContent[5] - 48);
				// Packs YYMMDD, so "240315" gives 24*384 + 2*32 + 15 = 9295.
				value = year * 384 + (month - 1) * 32 + day;
			}
			this.AppendValue(value, 16);
		}

		private void AppendBits(string bitString)
		{
			for (int i = 0; i < bitString.Length; i++)
			{
				// Any character other than '0' is written as 1.
				byte value = (bitString[i] == '0') ? ((byte)0) : ((byte)1);
				this.bits.Add(value);
			}
		}

		/// <summary>
		/// Writes the low bitCount bits of value, most significant first, and drops higher bits:
		/// AppendValue(5, 4) writes 0101 and AppendValue(18, 4) writes 0010.
		/// </summary>
		private void AppendValue(int value, int bitCount)
		{
			byte[] valueBits = new byte[bitCount];
			for (int i = 0; i < bitCount; i++)
			{
				valueBits[bitCount - 1 - i] = (byte)(value % 2);
				value /= 2;
			}
			for (int j = 0; j < bitCount; j++)
			{
				this.bits.Add(valueBits[j]);
			}
		}

		private void EncodeGtinWithFirstDigit(string gtin)
		{
			this.AppendValue((int)gtin[0] - 48, 4);
			this.EncodeGtinDigits(gtin);
		}

		private void EncodeGtinDigits(string gtin)
		{
			// Writes the characters at indexes 1 to 12 as four 3-digit groups (i = 1, 4, 7, 10),
			// each 0 to 999 in 10 bits. Index 0 is left to the caller, and nothing after index 12
			// is written.
			for (int i = 1; i < 12; i += 3)
			{
				int group = ((int)gtin[i] - 48) * 100 + ((int)gtin[i + 1] - 48) * 10 + ((int)gtin[i + 2] - 48);
				this.AppendValue(group, 10);
			}
		}

		private void SetVariableLengthBits(int position)
		{
			// The stream is a whole number of characters when this runs, so the division is exact.
			// The first bit is set for an even count and the second for more than 13: 14
			// characters set both, 5 set neither.
			int charCount = this.bits.Count / 12;
			if (charCount % 2 == 0)
			{
				// RemoveAt followed by Insert replaces the placeholder in place and keeps it a
				// boxed byte, as getDataCharacters requires.
				this.bits.RemoveAt(position);
				this.bits.Insert(position, (byte)1);
			}
			if (charCount > 13)
			{
				this.bits.RemoveAt(position + 1);
				this.bits.Insert(position + 1, (byte)1);
			}
		}

		/// <summary>
		/// Starts in numeric mode and moves between numeric, alphanumeric and the widest mode with
		/// latch patterns, then pads the stream to whole characters, at least 3 counting the header
		/// bits already written.
		/// </summary>
		private void EncodeGeneralPurpose(ArrayList data)
		{
			int mode = ExpandedMessageEncoder.EncodeNumeric;
			bool hasPendingDigit = false;
			int pendingDigit = 0;
			int i = 0;
			while (i < data.Count)
			{
				if (mode == ExpandedMessageEncoder.EncodeNumeric)
				{
					// Numeric mode takes pairs, where a digit or FNC1 marker counts as numeric and
					// FNC1 has the value 10; "12" becomes 11*1 + 2 + 8 = 21 in 7 bits.
					if (i < data.Count - 1)
					{
						int first = (int)data[i];
						int second = (int)data[i + 1];
						if (this.IsNumericChar(first) && this.IsNumericChar(second))
						{
							int firstValue = (first == Gs1Messages.Gs1Message.Fnc1Marker) ? 10 : (first - 48);
							int secondValue = (second == Gs1Messages.Gs1Message.Fnc1Marker) ? 10 : (second - 48);
							this.AppendValue(11 * firstValue + secondValue + 8, 7);
							i += 2;
						}
						else
						{
							mode = ExpandedMessageEncoder.EncodeAlphanumeric;
							// Four zero bits latch to alphanumeric; continue re-examines the same
							// character in the new mode.
							this.AppendValue(0, 4);
						}
						continue;
					}
					int lastChar = (int)data[i];
					if (!this.IsDigit(lastChar))
					{
						mode = ExpandedMessageEncoder.EncodeAlphanumeric;
						this.AppendValue(0, 4);
						continue;
					}
					// A lone final digit is held back until the free space is known; the loop ends
					// here with mode still numeric.
					hasPendingDigit = true;
					pendingDigit = lastChar - 48;
					break;
				}
				if (mode == ExpandedMessageEncoder.EncodeAlphanumeric)
				{
					int ch = (int)data[i];
					// FNC1 is written as the 5-bit value 15 and returns to numeric mode without a
					// separate latch.
					if (ch == Gs1Messages.Gs1Message.Fnc1Marker)
					{
						this.AppendValue(15, 5);
						i++;
						mode = ExpandedMessageEncoder.EncodeNumeric;
					}
					else
					{
						if (!this.IsAlphanumericChar(ch))
						{
							mode = ExpandedMessageEncoder.EncodeIsoIec;
							// 00100 latches to the widest mode, and the same character is retried
							// there.
							this.AppendValue(4, 5);
						}
						else
						{
							// Returns to numeric with 000 when six digits follow, or when exactly
							// four or five digits end the data; each pair then costs 7 bits
							// instead of 5 bits per digit.
							if (i + 5 < data.Count && this.AreDigits(data, i, 6))
							{
								mode = ExpandedMessageEncoder.EncodeNumeric;
								this.AppendValue(0, 3);
							}
							else
							{
								if (i + 3 == data.Count - 1 && this.AreDigits(data, i, 4))
								{
									mode = ExpandedMessageEncoder.EncodeNumeric;
									this.AppendValue(0, 3);
								}
								else
								{
									if (i + 4 == data.Count - 1 && this.AreDigits(data, i, 5))
									{
										mode = ExpandedMessageEncoder.EncodeNumeric;
										this.AppendValue(0, 3);
									}
									else
									{
										this.AppendAlphanumeric(ch);
										i++;
									}
								}
							}
						}
					}
				}
				else
				{
					if (mode != ExpandedMessageEncoder.EncodeIsoIec)
					{
						break;
					}
					int ch = (int)data[i];
					if (ch == Gs1Messages.Gs1Message.Fnc1Marker)
					{
						this.AppendValue(15, 5);
						i++;
						mode = ExpandedMessageEncoder.EncodeNumeric;
					}
					else
					{
						// With ten or more characters left it looks ten ahead. Four leading digits
						// inside ten alphanumerics latch to numeric (000), ten alphanumerics alone
						// latch to alphanumeric (00100), and anything else is written in this
						// mode.
						if (i + 9 < data.Count)
						{
							if (this.AreDigits(data, i, 4) && this.AreAlphanumeric(data, i, 10))
							{
								mode = ExpandedMessageEncoder.EncodeNumeric;
								this.AppendValue(0, 3);
							}
							else
							{
								if (this.AreAlphanumeric(data, i, 10))
								{
									mode = ExpandedMessageEncoder.EncodeAlphanumeric;
									this.AppendValue(4, 5);
								}
								else
								{
									this.AppendIsoIec(ch);
									i++;
								}
							}
						}
						else
						{
							// Near the end, a latch is written only when every remaining character
							// is alphanumeric; otherwise each character is written here.
							int remaining = data.Count - i;
							if (this.AreAlphanumeric(data, i, remaining))
							{
								if (i + 3 < data.Count && this.AreDigits(data, i, 4))
								{
									mode = ExpandedMessageEncoder.EncodeNumeric;
									this.AppendValue(0, 3);
								}
								else
								{
									if (i + 4 < data.Count && this.AreAlphanumeric(data, i, remaining))
									{
										mode = ExpandedMessageEncoder.EncodeAlphanumeric;
										this.AppendValue(4, 5);
									}
									else
									{
										this.AppendIsoIec(ch);
										i++;
									}
								}
							}
							else
							{
								this.AppendIsoIec(ch);
								i++;
							}
						}
					}
				}
			}
			int charCount = this.bits.Count / 12;
			if (this.bits.Count % 12 != 0)
			{
				charCount++;
			}
			// At least 3 characters, the lower bound isValid checks.
			if (charCount < 3)
			{
				charCount = 3;
			}
			// The held digit needs at least 4 bits, so with fewer free one more character is
			// opened. With 7 or more free bits it is written as a pair with FNC1: digit 7 gives
			// 7*11 + 10 + 8 = 95. Otherwise it is written as the 4-bit value digit + 1.
			if (hasPendingDigit)
			{
				int freeBits = charCount * 12 - this.bits.Count;
				if (freeBits < 4)
				{
					charCount++;
				}
				freeBits = charCount * 12 - this.bits.Count;
				if (freeBits >= 7)
				{
					this.AppendValue(pendingDigit * 11 + 10 + 8, 7);
				}
				else
				{
					this.AppendValue(pendingDigit + 1, 4);
				}
			}
			// Padding starts with up to four zero bits when still in numeric mode, then repeats
			// 00100; the partial blocks 0, 00, 001 and 0010 are leading pieces of that pattern.
			// With 13 free bits in numeric mode it writes 0000, 00100, 0010.
			int padBits = charCount * 12 - this.bits.Count;
			if (padBits > 0)
			{
				if (mode == ExpandedMessageEncoder.EncodeNumeric)
				{
					if (padBits < 4)
					{
						this.AppendValue(0, padBits);
						padBits = 0;
					}
					else
					{
						this.AppendValue(0, 4);
					}
					padBits -= 4;
				}
				if (padBits > 0)
				{
					int padBlocks = padBits / 5;
					int padRemainder = padBits % 5;
					for (int j = 0; j < padBlocks; j++)
					{
						this.AppendValue(4, 5);
					}
					switch (padRemainder)
					{
					case 1:
						this.AppendValue(0, 1);
						break;
					case 2:
						this.AppendValue(0, 2);
						break;
					case 3:
						this.AppendValue(1, 3);
						break;
					case 4:
						this.AppendValue(2, 4);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Works on character codes: 48 to 57 are '0' to '9'.
		/// </summary>
		private bool IsDigit(int ch)
		{
			return ch >= 48 && ch <= 57;
		}

		private bool IsNumericChar(int ch)
		{
			return ch >= 48 && ch <= 57 || ch == Gs1Messages.Gs1Message.Fnc1Marker;
		}

		/// <summary>
		/// start + count must stay within data, which the callers check before calling.
		/// </summary>
		private bool AreDigits(ArrayList data, int start, int count)
		{
			for (int j = 0; j < count; j++)
			{
				int ch = (int)data[start + j];
				if (!this.IsDigit(ch))
				{
					return false;
				}
			}
			return true;
		}

		private bool IsAlphanumericChar(int ch)
		{
			bool result;
			// Alphanumeric set: digits, 'A' to 'Z' and the symbols '*' (42), ',' (44), '-' (45),
			// '.' (46) and '/' (47).
			if ((ch < 48 || ch > 57) && (ch < 65 || ch > 90) && ch != 42 && ch != 44 && ch != 45 && ch != 46 && ch != 47)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		private bool AreAlphanumeric(ArrayList data, int start, int count)
		{
			for (int j = 0; j < count; j++)
			{
				int ch = (int)data[start + j];
				if (!this.IsAlphanumericChar(ch))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Digits take 5 bits ('0' is 5, '9' is 14), letters 6 bits ('A' is 32, 'Z' is 57) and the
		/// five symbols 58 to 62; the digit values 5 to 14 never equal the 5-bit codes 4 and 15
		/// used for latch and FNC1.
		/// </summary>
		private void AppendAlphanumeric(int ch)
		{
			if (ch < 48 || ch > 57)
			{
				if (ch < 65 || ch > 90)
				{
					if (ch == 42)
					{
						this.AppendValue(58, 6);
					}
					else
					{
						if (ch == 44)
						{
							this.AppendValue(59, 6);
						}
						else
						{
							if (ch == 45)
							{
								this.AppendValue(60, 6);
							}
							else
							{
								if (ch == 46)
								{
									this.AppendValue(61, 6);
								}
								else
								{
									if (ch == 47)
									{
										this.AppendValue(62, 6);
									}
								}
							}
						}
					}
				}
				else
				{
					this.AppendValue(ch - 33, 6);
				}
			}
			else
			{
				this.AppendValue(ch - 43, 5);
			}
		}

		/// <summary>
		/// Digits reuse the 5-bit alphanumeric codes. Uppercase letters take 7 bits ('A' is 64),
		/// lowercase 7 bits ('a' is 90) and punctuation 8 bits from 232 up, with '%' to '/' mapped
		/// as code + 197 (234 to 244).
		/// </summary>
		private void AppendIsoIec(int ch)
		{
			if (ch < 48 || ch > 57)
			{
				if (ch < 65 || ch > 90)
				{
					if (ch < 97 || ch > 122)
					{
						if (ch == 33)
						{
							this.AppendValue(232, 8);
						}
						else
						{
							if (ch == 34)
							{
								this.AppendValue(233, 8);
							}
							else
							{
								if (ch >= 37 && ch <= 47)
								{
									this.AppendValue(ch + 197, 8);
								}
								else
								{
									if (ch == 58)
									{
										this.AppendValue(245, 8);
									}
									else
									{
										if (ch == 59)
										{
											this.AppendValue(246, 8);
										}
										else
										{
											if (ch == 60)
											{
												this.AppendValue(247, 8);
											}
											else
											{
												if (ch == 61)
												{
													this.AppendValue(248, 8);
												}
												else
												{
													if (ch == 62)
													{
														this.AppendValue(249, 8);
													}
													else
													{
														if (ch == 63)
														{
															this.AppendValue(250, 8);
														}
														else
														{
															if (ch == 95)
															{
																this.AppendValue(251, 8);
															}
															else
															{
																if (ch == 32)
																{
																	this.AppendValue(252, 8);
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					else
					{
						this.AppendValue(ch - 7, 7);
					}
				}
				else
				{
					this.AppendValue(ch - 1, 7);
				}
			}
			else
			{
				this.AppendValue(ch - 43, 5);
			}
		}
	}
}
