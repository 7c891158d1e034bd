/*
 * Encodes digits and the hyphen as Code 11 bar elements and appends modulo-11 check characters.
 * appendCheckSum always adds a 'C' check from computeCheckChar. It adds a second 'K' check,
 * computed over the message plus the first check, when the message has ten or more characters.
 * translate then maps each value to a five-element pattern between fixed start and stop patterns,
 * and convertToHRI can recompute the checks to show them in the text.
 */
using System.Web.UI.WebControls;

namespace Barcodes.Code11
{
	/// <remarks>Numerals (0-9), the hyphen (-).</remarks>
	internal class Code11Writer : Barcodes4.BarcodeEncoder
	{
		private static int narrowBar = 1;
		private static int narrowSpace = 1;
		private static int wideBar = 2;
		private static int wideSpace = 2;
		private static int elementsPerChar = 5;
		private static char[] charSet = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-' };
		private static int[] startPattern = new int[] { narrowBar, narrowSpace, wideBar, wideSpace, narrowBar };
		private static int[] stopPattern = new int[] { narrowBar, narrowSpace, wideBar, wideSpace, narrowBar };
		/// <summary>
		/// Indexed by digit value; each row holds five widths alternating bar and space, starting
		/// with a bar.
		/// </summary>
		private static int[][] digitPatterns = new int[][] { new int[]{narrowBar, narrowSpace, narrowBar, narrowSpace, wideBar}, new int[]{wideBar, narrowSpace, narrowBar, narrowSpace, wideBar}, new int[]{narrowBar, wideSpace, narrowBar, narrowSpace, wideBar}, new int[]{wideBar, wideSpace, narrowBar, narrowSpace, narrowBar}, new int[]{narrowBar, narrowSpace, wideBar, narrowSpace, wideBar}, new int[]{wideBar, narrowSpace, wideBar, narrowSpace, narrowBar}, new int[]{narrowBar, wideSpace, wideBar, narrowSpace, narrowBar}, new int[]{narrowBar, narrowSpace, narrowBar, wideSpace, wideBar}, new int[]{wideBar, narrowSpace, narrowBar, wideSpace, narrowBar}, new int[]{wideBar, narrowSpace, narrowBar, narrowSpace, narrowBar} };
		private static int[] dashPattern = new int[] { narrowBar, narrowSpace, wideBar, narrowSpace, narrowBar };
		
		public Code11Writer()
		{
			this.encodingType = 1;
			this.checksumMode = Barcodes4.BarcodeEncoder.ModeForced;
			this.quietZoneMode = Barcodes4.BarcodeEncoder.ModeEnabled;
			this.bearerBarMode = Barcodes4.BarcodeEncoder.ModeEnabled;
			this.hriMode = Barcodes4.BarcodeEncoder.ModeEnabled;
			this.defaultQuietZone = 2;
			this.defaultBearerBar = 0;
		}
		
		protected override bool validate(int aCharVal)
		{
			return aCharVal >= 48 && aCharVal <= 57 || aCharVal == 45;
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
			int[] appendRes = Text.TextConverter.appendChecksum(codewordSeq, computeCheckChar(codewordSeq, 'C'));
			// Only messages of 10 or more characters get the 'K' check, and it covers the 'C'
			// check as well.
			if (codewordSeq.Length > 9)
			{
				appendRes = Text.TextConverter.appendChecksum(appendRes, computeCheckChar(appendRes, 'K'));
			}
			return appendRes;
		}
		
		/// <summary>
		/// Weights run from the rightmost value starting at 1 and wrap back to 1 after 10 for 'C',
		/// or after 9 for 'K'. Digits count their value and '-' counts 10; any other value adds
		/// nothing but still uses up a weight. A sum of 10 mod 11 gives '-', otherwise the digit:
		/// "123" sums 3*1 + 2*2 + 1*3 = 10, giving '-', while "12" sums 2*1 + 1*2 = 4, giving '4'.
		/// </summary>
		private int computeCheckChar(int[] values, char checkType)
		{
			int length = values.Length;
			int sum = 0;
			int weight = 1;
			for (int idx = 0; idx < length; idx++)
			{
				int charVal = values[length - 1 - idx];
				if (charVal >= 48 && charVal <= 57)
				{
					sum += (charVal - 48) * weight;
				}
				else if (charVal == 45)
				{
					sum += 10 * weight;
				}
				weight++;
				if (checkType == 'C' && weight > 10 || checkType == 'K' && weight > 9)
				{
					weight = 1;
				}
			}
			sum %= 11;
			if (sum != 10)
			{
				return 48 + sum;
			}
			return 45;
		}
		
		public sealed override Barcodes.BarElement[] translate(int[] codewordSeq)
		{
			var barEntities = new Barcodes.BarElement[countBars(codewordSeq)];
			for (int i = 0; i < barEntities.Length; i++)
			{
				barEntities[i] = new Barcodes.BarElement();
			}
			int pos = 0;
			pos = appendBars(barEntities, pos, startPattern, false);
			for (int i = 0; i < codewordSeq.Length; i++)
			{
				// Every value that is not '0'-'9' is drawn with the dash pattern.
				int codeIdx = codewordSeq[i] - 48;
				if (codeIdx < 0 | codeIdx > 9)
				{
					pos = appendBars(barEntities, pos, dashPattern, false);
				}
				else
				{
					pos = appendBars(barEntities, pos, digitPatterns[codeIdx], false);
				}
			}
			appendBars(barEntities, pos, stopPattern, true);
			return barEntities;
		}

		public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
		{
			return null;
		}
		
		private int countBars(int[] codewordSeq)
		{
			// Five elements per character plus the start and stop patterns; three characters need
			// 5 + 5 + 15 = 25.
			int count = startPattern.Length + stopPattern.Length;
			count += codewordSeq.Length * elementsPerChar;
			return count;
		}
		
		/// <summary>
		/// Even positions become bars and odd ones spaces. The interval flag goes only on each
		/// pattern's last element, and not for the stop pattern. Returns the next free position.
		/// </summary>
		private int appendBars(Barcodes.BarElement[] bars, int start, int[] pattern, bool isLast)
		{
			int pos = start;
			for (int idx = 0; idx < pattern.Length; idx++)
			{
				if (idx % 2 == 0)
				{
					bars[pos].setType(Barcodes.BarElement.TYPE_BAR);
				}
				else
				{
					bars[pos].setType(Barcodes.BarElement.TYPE_SPACE);
				}
				bars[pos].setModuleWidth(pattern[idx]);
				bars[pos].setInterval(idx == pattern.Length - 1 && ! isLast);
				pos++;
			}
			return pos;
		}

		public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
		{
			Barcode2.TextSymbol[] hri = new Barcode2.TextSymbol[1];
			hri[0] = new Barcode2.TextSymbol();
			// The check characters are recomputed from the message here and appear in the text
			// only when both hasChecksum and showChecksumChar are set.
			if (hasChecksum && this.showChecksumChar)
			{
				msgSeqVal = this.appendCheckSum(msgSeqVal);
			}
			hri[0].textStr = Text.TextConverter.convertToString(msgSeqVal);
			hri[0].distanceY = this.textMarginInPixel;
			return hri;
		}
	}
}
