/*
 * Encodes ASCII text as a Code 93 barcode, using full-ASCII shift pairs for characters outside the
 * 43-symbol base set. validate expands each input value from 0 to 127 into either one base
 * character or a shift code (257 to 260) followed by a letter. appendCheckSum then adds the C and
 * K check characters. translate turns the codewords into alternating bar and space widths between
 * start and stop patterns. convertToHRI reverses the shift pairs so the printed text shows the
 * original characters.
 */
namespace Barcodes2
{
	using System;
	using Barcode2;
	using Barcodes;
	using Barcodes3;
	using Barcodes4;
	using Text;
	internal class Code93Symbology : BarcodeEncoder
	{
		/// <summary>
		/// These sit above 255 so they never equal a character code; GetCharIndex and
		/// DecodeFullAscii tell them apart from plain characters by that test alone.
		/// </summary>
		private const int ShiftDollar = 257;
		private const int ShiftPercent = 258;
		private const int ShiftSlash = 259;
		private const int ShiftPlus = 260;
		/// <summary>
		/// Bar and space widths share the same values, so the names only label intent; AddBars
		/// decides bar or space by position, not by which constant was used.
		/// </summary>
		private static int Bar1 = 1;
		private static int Bar2 = 2;
		private static int Bar3 = 3;
		private static int Bar4 = 4;
		private static int Space1 = 1;
		private static int Space2 = 2;
		private static int Space3 = 3;
		private static int Space4 = 4;
		/// <summary>
		/// Each character pattern has six elements, three bars and three spaces; CountBarElements
		/// sizes the output with this value.
		/// </summary>
		private static int ElementsPerChar = 6;
		/// <summary>
		/// A symbol's position here is its value: 0-9 are digits, 10-35 letters, 36-42 punctuation.
		/// Checksums are computed on these positions, and CharPatterns rows follow the same order.
		/// </summary>
		private static char[] CharSet = new char[]{'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '-', '.', ' ', '$', '/', '+', '%'};
		/// <summary>
		/// Indexed by ASCII code. A one-character entry is sent as itself; a three-character entry
		/// is a tilde, a shift symbol and a letter, and validate reads only the last two, so code 1
		/// becomes ShiftDollar then 'A'.
		/// </summary>
		internal static string[] FullAsciiTable = new string[]{"~%U", "~$A", "~$B", "~$C", "~$D", "~$E", "~$F", "~$G", "~$H", "~$I", "~$J", "~$K", "~$L", "~$M", "~$N", "~$O", "~$P", "~$Q", "~$R", "~$S", "~$T", "~$U", "~$V", "~$W", "~$X", "~$Y", "~$Z", "~%A", "~%B", "~%C", "~%D", "~%E", " ", "~/A", "~/B", "~/C", "~/D", "~/E", "~/F", "~/G", "~/H", "~/I", "~/J", "~/K", "~/L", "-", ".", "~/O", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "~/Z", "~%F", "~%G", "~%H", "~%I", "~%J", "~%V", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "~%K", "~%L", "~%M", "~%N", "~%O", "~%W", "~+A", "~+B", "~+C", "~+D", "~+E", "~+F", "~+G", "~+H", "~+I", "~+J", "~+K", "~+L", "~+M", "~+N", "~+O", "~+P", "~+Q", "~+R", "~+S", "~+T", "~+U", "~+V", "~+W", "~+X", "~+Y", "~+Z", "~%P", "~%Q", "~%R", "~%S", "~%T"};
		/// <summary>
		/// Widths in modules, bar first; StopPattern repeats this sequence and adds one closing bar
		/// of width 1.
		/// </summary>
		private static int[] StartPattern = new int[]{
	Bar1,
	Space1,
	Bar1,
	Space1,
	Bar4,
	Space1};
		private static int[] StopPattern = new int[]{
	Bar1,
	Space1,
	Bar1,
	Space1,
	Bar4,
	Space1,
	Bar1};
		/// <summary>
		/// Rows 0-42 follow CharSet order, and rows 43-46 belong to ShiftDollar, ShiftPercent,
		/// ShiftSlash and ShiftPlus, matching the indices GetCharIndex returns.
		/// </summary>
		private static int[][] CharPatterns = new int[47][] {
	new int[] {Bar1, Space3, Bar1, Space1, Bar1, Space2},
	new int[] {Bar1, Space1, Bar1, Space2, Bar1, Space3},
	new int[] {Bar1, Space1, Bar1, Space3, Bar1, Space2},
	new int[] {Bar1, Space1, Bar1, Space4, Bar1, Space1},
	new int[] {Bar1, Space2, Bar1, Space1, Bar1, Space3},
	new int[] {Bar1, Space2, Bar1, Space2, Bar1, Space2},
	new int[] {Bar1, Space2, Bar1, Space3, Bar1, Space1},
	new int[] {Bar1, Space1, Bar1, Space1, Bar1, Space4},
	new int[] {Bar1, Space3, Bar1, Space2, Bar1, Space1},
	new int[] {Bar1, Space4, Bar1, Space1, Bar1, Space1},
	new int[] {Bar2, Space1, Bar1, Space1, Bar1, Space3},
	new int[] {Bar2, Space1, Bar1, Space2, Bar1, Space2},
	new int[] {Bar2, Space1, Bar1, Space3, Bar1, Space1},
	new int[] {Bar2, Space2, Bar1, Space1, Bar1, Space2},
	new int[] {Bar2, Space2, Bar1, Space2, Bar1, Space1},
	new int[] {Bar2, Space3, Bar1, Space1, Bar1, Space1},
	new int[] {Bar1, Space1, Bar2, Space1, Bar1, Space3},
	new int[] {Bar1, Space1, Bar2, Space2, Bar1, Space2},
	new int[] {Bar1, Space1, Bar2, Space3, Bar1, Space1},
	new int[] {Bar1, Space2, Bar2, Space1, Bar1, Space2},
	new int[] {Bar1, Space3, Bar2, Space1, Bar1, Space1},
	new int[] {Bar1, Space1, Bar1, Space1, Bar2, Space3},
	new int[] {Bar1, Space1, Bar1, Space2, Bar2, Space2},
	new int[] {Bar1, Space1, Bar1, Space3, Bar2, Space1},
	new int[] {Bar1, Space2, Bar1, Space1, Bar2, Space2},
	new int[] {Bar1, Space3, Bar1, Space1, Bar2, Space1},
	new int[] {Bar2, Space1, Bar2, Space1, Bar1, Space2},
	new int[] {Bar2, Space1, Bar2, Space2, Bar1, Space1},
	new int[] {Bar2, Space1, Bar1, Space1, Bar2, Space2},
	new int[] {Bar2, Space1, Bar1, Space2, Bar2, Space1},
	new int[] {Bar2, Space2, Bar1, Space1, Bar2, Space1},
	new int[] {Bar2, Space2, Bar2, Space1, Bar1, Space1},
	new int[] {Bar1, Space1, Bar2, Space1, Bar2, Space2},
	new int[] {Bar1, Space1, Bar2, Space2, Bar2, Space1},
	new int[] {Bar1, Space2, Bar2, Space1, Bar2, Space1},
	new int[] {Bar1, Space2, Bar3, Space1, Bar1, Space1},
	new int[] {Bar1, Space2, Bar1, Space1, Bar3, Space1},
	new int[] {Bar3, Space1, Bar1, Space1, Bar1, Space2},
	new int[] {Bar3, Space1, Bar1, Space2, Bar1, Space1},
	new int[] {Bar3, Space2, Bar1, Space1, Bar1, Space1},
	new int[] {Bar1, Space1, Bar2, Space1, Bar3, Space1},
	new int[] {Bar1, Space1, Bar3, Space1, Bar2, Space1},
	new int[] {Bar2, Space1, Bar1, Space1, Bar3, Space1},
	new int[] {Bar1, Space2, Bar1, Space2, Bar2, Space1},
	new int[] {Bar3, Space1, Bar2, Space1, Bar1, Space1},
	new int[] {Bar3, Space1, Bar1, Space1, Bar2, Space1},
	new int[] {Bar1, Space2, Bar2, Space2, Bar1, Space1}};
		
		/// <summary>
		/// Check characters are forced, and quiet zone, bearer bar and human-readable text are
		/// enabled, with a default quiet zone of 2 and bearer bar of 0.
		/// </summary>
		public Code93Symbology()
		{
			this.encodingType = 5;
			this.typeTwoWidth = false;
			this.checksumMode = BarcodeEncoder.ModeForced;
			this.quietZoneMode = BarcodeEncoder.ModeEnabled;
			this.bearerBarMode = BarcodeEncoder.ModeEnabled;
			this.hriMode = BarcodeEncoder.ModeEnabled;
			this.defaultQuietZone = 2;
			this.defaultBearerBar = 0;
		}
		
		/// <summary>
		/// Accepts values from 0 to 127 only.
		/// </summary>
		protected override bool validate(int aCharVal)
		{
			if (aCharVal >= 0 && aCharVal <= 127)
			{
				return true;
			}
			return false;
		}
		
		public override int[] validate(int[] srcValSeq)
		{
			// Function characters are removed before lookup. Each value then yields one or two
			// codes, so the buffer is twice the input length and is trimmed to count at the end.
			srcValSeq = BarcodeMessage.filterFunctionCharacter(srcValSeq);
			int[] expanded = new int[srcValSeq.Length * 2];
			int count = 0;
			for (int i = 0; i < srcValSeq.Length; i++)
			{
				// Example: 'a' (97) maps to "~+A" and yields ShiftPlus then 65, while '5' maps to
				// "5" and yields 53.
				string entry = FullAsciiTable[srcValSeq[i]];
				if (entry.Length == 1)
				{
					expanded[count++]=(int)entry[0];
				}
				else
				{
					switch (entry[1])
					{
					case '$':
						expanded[count++] = ShiftDollar;
						break;
					case '%':
						expanded[count++] = ShiftPercent;
						break;
					case '/':
						expanded[count++] = ShiftSlash;
						break;
					case '+':
						expanded[count++] = ShiftPlus;
						break;
					}
					expanded[count++]=(int)entry[2];
				}
			}
			int[] result = new int[count];
			Array.Copy(expanded, 0, result, 0, count);
			return result;
		}
		
		public override int[] convertCodeword(BarcodeMessage userInput)
		{
			return userInput.getValidMsgValSeq(true);
		}
		
		/// <summary>
		/// The K check is computed over the data plus the C check just appended, so the two calls
		/// must run in this order.
		/// </summary>
		public sealed override int[] appendCheckSum(int[] codewordSeq)
		{
			return this.AppendCheckChar(this.AppendCheckChar(codewordSeq, 'C'), 'K');
		}
		
		/// <summary>
		/// Weights start at 1 on the rightmost codeword and rise leftward, wrapping after 20 for C
		/// and after 15 for K. The weighted sum of CharSet indices mod 47 selects the appended
		/// character. For "AB": C = (11*1 + 10*2) mod 47 = 31, which is 'V'; K = (31*1 + 11*2 +
		/// 10*3) mod 47 = 36, which is '-'.
		/// </summary>
		private int[] AppendCheckChar(int[] codewordSeq, char checkType)
		{
			int[] charIndices = this.ToCharIndices(codewordSeq);
			int sum = 0;
			int weight = 1;
			for (int i = 0; i < charIndices.Length; i++)
			{
				sum += charIndices[charIndices.Length - 1 - i] * weight++;
				// weight++ has already advanced, so 20 (or 15) is the last weight used before it
				// returns to 1.
				if ((checkType == 'C' && weight > 20) || (checkType == 'K' && weight > 15))
				{
					weight = 1;
				}
			}
			sum %= 47;
			int[] result = new int[codewordSeq.Length + 1];
			Array.Copy(codewordSeq, 0, result, 0, codewordSeq.Length);
			// Values 43 to 46 have no printable CharSet entry and are emitted as the matching
			// shift code, which GetCharIndex maps back to the same index.
			if (sum < 43)
			{
				result[codewordSeq.Length]=(int)CharSet[sum];
			}
			else
			{
				switch (sum)
				{
				case 43:
					result[codewordSeq.Length]=ShiftDollar;
					break;
				case 44:
					result[codewordSeq.Length]=ShiftPercent;
					break;
				case 45:
					result[codewordSeq.Length]=ShiftSlash;
					break;
				case 46:
					result[codewordSeq.Length]=ShiftPlus;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Output is the start pattern, six elements per codeword, then the stop pattern; "AB" with
		/// both checks gives 6 + 4*6 + 7 = 37 elements.
		/// </summary>
		public override BarElement[] translate(int[] codewordSeq)
		{
			int[] charIndices = this.ToCharIndices(codewordSeq);
			BarElement[] bars = new BarElement[this.CountBarElements(charIndices)];
			for (int i = 0; i < bars.Length; i++)
			{
				// AddBars calls setters on each slot, so every slot gets an instance first.
				bars[i] = new BarElement();
			}
			int pos = 0;
			pos = this.AddBars(bars, pos, StartPattern, false);
			for (int j = 0; j < codewordSeq.Length; j++)
			{
				int charIndex = this.GetCharIndex(codewordSeq[j]);
				// A codeword with no CharSet position (index -1) adds no bars.
				if (charIndex >= 0 && charIndex <= 46)
				{
					pos = this.AddBars(bars, pos, CharPatterns[charIndices[j]], false);
				}
			}
			this.AddBars(bars, pos, StopPattern, true);
			return bars;
		}
		
		private int[] ToCharIndices(int[] srcCwSeq)
		{
			int[] indices = new int[srcCwSeq.Length];
			for (int i = 0; i < srcCwSeq.Length; i++)
			{
				indices[i] = this.GetCharIndex(srcCwSeq[i]);
			}
			return indices;
		}
		
		/// <summary>
		/// Searches CharSet for values up to 255. It returns -1 when the value is not found, or
		/// when a code above 255 is not one of the four shift codes.
		/// </summary>
		private int GetCharIndex(int dataChar)
		{
			if (dataChar <= 255)
			{
				for (int i = 0; i < CharSet.Length; i++)
				{
					if (dataChar == (int)CharSet[i])
					{
						return i;
					}
				}
			}
			else
			{
				if (dataChar != ShiftDollar)
				{
					if (dataChar != ShiftPercent)
					{
						if (dataChar != ShiftSlash)
						{
							if (dataChar == ShiftPlus)
							{
								return 46;
							}
						}
						else
						{
							return 45;
						}
					}
					else
					{
						return 44;
					}
				}
				else
				{
					return 43;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Each entry other than 126 counts as one character of six elements, and the fixed start
		/// and stop lengths are added.
		/// </summary>
		private int CountBarElements(int[] srcCwSeq)
		{
			int charCount = 0;
			for (int i = 0; i < srcCwSeq.Length; i++)
			{
				if (srcCwSeq[i] != 126)
				{
					charCount++;
				}
			}
			return StartPattern.Length + StopPattern.Length + charCount * ElementsPerChar;
		}
		
		/// <summary>
		/// Writes widths from offset, marking even positions as bars and odd ones as spaces. It
		/// returns the next free slot so calls can be chained.
		/// </summary>
		private int AddBars(BarElement[] bars, int offset, int[] moduleWidths, bool isLast)
		{
			int pos = offset;
			for (int i = 0; i < moduleWidths.Length; i++)
			{
				if (i % 2 == 0)
				{
					bars[pos].setType(BarElement.TYPE_BAR);
				}
				else
				{
					bars[pos].setType(BarElement.TYPE_SPACE);
				}
				bars[pos].setModuleWidth(moduleWidths[i]);
				bars[pos].setInterval(false);
				pos++;
			}
			return pos;
		}
		
		/// <summary>
		/// When checksums are present and shown, they are recomputed here so the text matches the
		/// symbol. All text goes in one TextSymbol placed textMarginInPixel away.
		/// </summary>
		public override TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
		{
			TextSymbol[] hri = new TextSymbol[1];
			hri[0] = new TextSymbol();
			bool withCheckChars = false;
			if (hasChecksum && this.showChecksumChar)
			{
				msgSeqVal = this.appendCheckSum(msgSeqVal);
				withCheckChars = true;
			}
			hri[0].textStr = TextConverter.convertToString(this.DecodeFullAscii(msgSeqVal, withCheckChars));
			hri[0].distanceY = textMarginInPixel;
			return hri;
		}
		
		/// <summary>
		/// A shift code and the letter after it collapse into one ASCII value, and i skips the
		/// letter; for example, ShiftPlus then 'A' (65) gives 65 - 65 + 97 = 97.
		/// </summary>
		private int[] DecodeFullAscii(int[] msgSeqVal, bool hasChecksum)
		{
			int[] decoded = new int[msgSeqVal.Length];
			int count = 0;
			for (int i = 0; i < msgSeqVal.Length; i++)
			{
				if (msgSeqVal[i] > 255)
				{
					// With check characters attached, a shift code in the last two positions is
					// itself a check value with no letter after it. It is therefore shown as 35
					// instead of being paired.
					if (!hasChecksum || i < msgSeqVal.Length - 2)
					{
						if (msgSeqVal[i] == ShiftDollar)
						{
							decoded[count++] += msgSeqVal[i + 1] - 65 + 1;
						}
						else if (msgSeqVal[i] == ShiftSlash)
						{
							decoded[count++] += msgSeqVal[i + 1] - 65 + 33;
						}
						else if (msgSeqVal[i] == ShiftPlus)
						{
							decoded[count++] += msgSeqVal[i + 1] - 65 + 97;
						}
						else if (msgSeqVal[i + 1] >= 65 && msgSeqVal[i + 1] <= 69)
						{
							decoded[count++] += msgSeqVal[i + 1] - 65 + 27;
						}
						else if (msgSeqVal[i + 1] >= 70 && msgSeqVal[i + 1] <= 74)
						{
							decoded[count++] += msgSeqVal[i + 1] - 70 + 59;
						}
						else if (msgSeqVal[i + 1] >= 75 && msgSeqVal[i + 1] <= 79)
						{
							decoded[count++] += msgSeqVal[i + 1] - 75 + 91;
						}
						else if (msgSeqVal[i + 1] >= 80 && msgSeqVal[i + 1] <= 84)
						{
							decoded[count++] += msgSeqVal[i + 1] - 80 + 123;
						}
						else if (msgSeqVal[i + 1] == 85)
						{
							decoded[count++] += 0;
						}
						else if (msgSeqVal[i + 1] == 86)
						{
							decoded[count++] += 64;
						}
						else if (msgSeqVal[i + 1] == 87)
						{
							decoded[count++] += 96;
						}
						else
						{
							decoded[count++] += 127;
						}
						i++;
					}
					else
					{
						decoded[count++] += 35;
					}
				}
				else
				{
					// decoded starts at zero, so += acts as plain assignment here and above.
					decoded[count++] += msgSeqVal[i];
				}
			}
			int[] result = new int[count];
			Array.Copy(decoded, 0, result, 0, count);
			return result;
		}
		
		/// <summary>
		/// This symbology is produced only as a linear element sequence by translate; no matrix is
		/// built, and null is returned.
		/// </summary>
		public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
		{
			return null;
		}
	}
}
