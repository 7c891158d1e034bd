namespace d
{
	/// <remarks>MSI Plessey: numerals (0-9), no check digit (type 31).</remarks>
	internal class MsiEncoder : Barcodes4.BarcodeEncoder
	{
		/// <summary>
		/// Each digit bit becomes two elements, so a 1 is wide then narrow and a 0 is narrow then
		/// wide.
		/// </summary>
		private static int narrow = 1;
		private static int wide = 2;
		private static int[] startPattern = new int[] { wide, narrow };
		private static int[] stopPattern = new int[] { narrow, wide, narrow };
		private static int[] onePattern = new int[] { wide, narrow };
		private static int[] zeroPattern = new int[] { narrow, wide };

		public MsiEncoder()
		{
			this.encodingType = 31;
			this.checksumMode = Barcodes4.BarcodeEncoder.ModeDisabled;
			this.quietZoneMode = Barcodes4.BarcodeEncoder.ModeEnabled;
			this.bearerBarMode = Barcodes4.BarcodeEncoder.ModeEnabled;
			this.hriMode = Barcodes4.BarcodeEncoder.ModeEnabled;
			this.defaultQuietZone = 2;
			this.defaultBearerBar = 0;
		}

		/// <summary>
		/// Accepts only the character codes of 0 to 9, since every later step subtracts 48 to get
		/// the digit value.
		/// </summary>
		protected override bool validate(int aCharVal)
		{
			return aCharVal >= 48 && aCharVal <= 57;
		}

		public sealed override int[] validate(int[] srcValSeq)
		{
			return Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
		}

		public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
		{
			return userInput.getValidMsgValSeq(true);
		}

		public override int[] appendCheckSum(int[] codewordSeq)
		{
			return codewordSeq;
		}

		/// <summary>
		/// Appends the mod 10 (Luhn) check digit: from the right, every other digit
		/// starting with the last is doubled and the digits of the products summed.
		/// </summary>
		protected static int[] appendMod10(int[] values)
		{
			int sum = 0;
			for (int idx = 0; idx < values.Length; idx++)
			{
				// Walks from the rightmost digit, so idx 0 is the last digit and is doubled.
				int digit = values[values.Length - 1 - idx] - 48;
				if (idx % 2 == 0)
				{
					digit *= 2;
				}
				// Adds the digits of a doubled value, e.g. 7 * 2 = 14 gives 1 + 4 = 5. For "1234"
				// the sum is 8 + 3 + 4 + 1 = 16, so the check digit is (10 - 6) % 10 = 4.
				sum += digit / 10 + digit % 10;
			}
			// The outer % 10 turns a sum ending in 0 into check digit 0 rather than 10.
			return Text.TextConverter.appendChecksum(values, 48 + (10 - sum % 10) % 10);
		}

		/// <summary>
		/// Appends the mod 11 check digit, weights 2 to 7 from the right;
		/// a check value of 10 is appended as the two digits 1 0.
		/// </summary>
		protected static int[] appendMod11(int[] values)
		{
			int sum = 0;
			int weight = 2;
			for (int idx = 0; idx < values.Length; idx++)
			{
				// For "1234" from the right: 4*2 + 3*3 + 2*4 + 1*5 = 30, 30 % 11 = 8, so the check
				// is 11 - 8 = 3.
				sum += (values[values.Length - 1 - idx] - 48) * weight;
				weight++;
				if (weight > 7)
				{
					weight = 2;
				}
			}
			// A sum divisible by 11 gives check 0 rather than 11.
			int check = (11 - sum % 11) % 11;
			if (check == 10)
			{
				return Text.TextConverter.appendChecksum(Text.TextConverter.appendChecksum(values, 49), 48);
			}
			return Text.TextConverter.appendChecksum(values, 48 + check);
		}

		public sealed override Barcodes.BarElement[] translate(int[] codewordSeq)
		{
			// The array is sized up front, so appendBars must write exactly countBars elements.
			var barEntities = new Barcodes.BarElement[countBars(codewordSeq)];
			for (int i = 0; i < barEntities.Length; i++)
			{
				barEntities[i] = new Barcodes.BarElement();
			}
			int pos = 0;
			pos = appendBars(barEntities, pos, startPattern);
			for (int i = 0; i < codewordSeq.Length; i++)
			{
				int digit = codewordSeq[i] - 48;
				// Digits are written most significant bit first, e.g. 5 = 0101 gives zero, one,
				// zero, one.
				for (int bit = 3; bit >= 0; bit--)
				{
					pos = appendBars(barEntities, pos, ((digit >> bit) & 1) == 1 ? onePattern : zeroPattern);
				}
			}
			appendBars(barEntities, pos, stopPattern);
			return barEntities;
		}

		public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
		{
			return null;
		}

		private int countBars(int[] codewordSeq)
		{
			// Start 2 + stop 3 + 4 bits * 2 elements per digit. For example, 4 digits give 2 + 3 +
			// 32 = 37.
			return startPattern.Length + stopPattern.Length + codewordSeq.Length * 8;
		}

		private int appendBars(Barcodes.BarElement[] bars, int start, int[] pattern)
		{
			int pos = start;
			for (int idx = 0; idx < pattern.Length; idx++)
			{
				// The type restarts at 0 for each pattern. The start and bit patterns have even
				// length, so the types keep alternating across pattern boundaries.
				bars[pos].setType(idx % 2);
				bars[pos].setModuleWidth(pattern[idx]);
				bars[pos].setInterval(false);
				pos++;
			}
			return pos;
		}

		public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
		{
			Barcode2.TextSymbol[] hri = new Barcode2.TextSymbol[1];
			hri[0] = new Barcode2.TextSymbol();
			// Check digits appear in the text only when both the caller and showChecksumChar ask
			// for them.
			if (hasChecksum && this.showChecksumChar)
			{
				msgSeqVal = this.appendCheckSum(msgSeqVal);
			}
			hri[0].textStr = Text.TextConverter.convertToString(msgSeqVal);
			hri[0].distanceY = this.textMarginInPixel;
			return hri;
		}
	}

	/// <remarks>MSI Plessey with a mod 10 check digit (type 32).</remarks>
	internal class MsiMod10Encoder : MsiEncoder
	{
		public MsiMod10Encoder()
		{
			this.encodingType = 32;
			this.checksumMode = Barcodes4.BarcodeEncoder.ModeForced;
		}

		public override int[] appendCheckSum(int[] codewordSeq)
		{
			return appendMod10(codewordSeq);
		}
	}

	/// <remarks>MSI Plessey with a mod 11 check digit (type 33).</remarks>
	internal class MsiMod11Encoder : MsiEncoder
	{
		public MsiMod11Encoder()
		{
			this.encodingType = 33;
			this.checksumMode = Barcodes4.BarcodeEncoder.ModeForced;
		}

		public override int[] appendCheckSum(int[] codewordSeq)
		{
			return appendMod11(codewordSeq);
		}
	}

	/// <remarks>MSI Plessey with two mod 10 check digits (type 34).</remarks>
	internal class MsiMod10Mod10Encoder : MsiEncoder
	{
		public MsiMod10Mod10Encoder()
		{
			this.encodingType = 34;
			this.checksumMode = Barcodes4.BarcodeEncoder.ModeForced;
		}

		public override int[] appendCheckSum(int[] codewordSeq)
		{
			// The second mod 10 digit is computed over the data plus the first check digit.
			return appendMod10(appendMod10(codewordSeq));
		}
	}

	/// <remarks>MSI Plessey with a mod 11 and a mod 10 check digit (type 35).</remarks>
	internal class MsiMod11Mod10Encoder : MsiEncoder
	{
		public MsiMod11Mod10Encoder()
		{
			this.encodingType = 35;
			this.checksumMode = Barcodes4.BarcodeEncoder.ModeForced;
		}

		public override int[] appendCheckSum(int[] codewordSeq)
		{
			// The order matters: the mod 10 digit also covers the one or two mod 11 digits.
			return appendMod10(appendMod11(codewordSeq));
		}
	}
}
