/*
 * Builds the bar and space elements for a Codabar symbol from a message of character values. Each
 * character in charSet has a seven-element pattern in charPatterns at the same index. translate
 * frames the data patterns with the patterns of the start and stop letters, which setStartChar and
 * setStopChar restrict to 'A' through 'D'. No check character is added, and the human-readable
 * text keeps only digits and six punctuation characters.
 */
using System.Web.UI.WebControls;

namespace Barcodes.Codabar
{
	internal class CodabarWriter : Barcodes4.BarcodeEncoder
	{
		private static int narrowBar = 1;
		private static int narrowSpace = 1;
		private static int wideBar = 2;
		private static int wideSpace = 2;
		private static int elementsPerChar = 7;
		/// <summary>
		/// Order matters: a character's index here selects its row in charPatterns, and the letters
		/// A-D at 16-19 serve as start and stop.
		/// </summary>
		private static char[] charSet = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '$', ':', '/', '.', '+', 'A', 'B', 'C', 'D' };
		private static int[] startPattern = new int[] { narrowBar, narrowSpace, wideBar, wideSpace, narrowBar, wideSpace, narrowBar };
		private static int[] stopPattern = new int[] { narrowBar, narrowSpace, wideBar, wideSpace, narrowBar, wideSpace, narrowBar };
		/// <summary>
		/// Each row lists seven widths alternating bar and space, starting with a bar; 1 is narrow
		/// and 2 is wide.
		/// </summary>
		private static int[][] charPatterns = new int[][] {
			new int[]{narrowBar, narrowSpace, narrowBar, narrowSpace, narrowBar, wideSpace, wideBar},
			new int[]{narrowBar, narrowSpace, narrowBar, narrowSpace, wideBar, wideSpace, narrowBar},
			new int[]{narrowBar, narrowSpace, narrowBar, wideSpace, narrowBar, narrowSpace, wideBar},
			new int[]{wideBar, wideSpace, narrowBar, narrowSpace, narrowBar, narrowSpace, narrowBar},
			new int[]{narrowBar, narrowSpace, wideBar, narrowSpace, narrowBar, wideSpace, narrowBar},
			new int[]{wideBar, narrowSpace, narrowBar, narrowSpace, narrowBar, wideSpace, narrowBar},
			new int[]{narrowBar, wideSpace, narrowBar, narrowSpace, narrowBar, narrowSpace, wideBar},
			new int[]{narrowBar, wideSpace, narrowBar, narrowSpace, wideBar, narrowSpace, narrowBar},
			new int[]{narrowBar, wideSpace, wideBar, narrowSpace, narrowBar, narrowSpace, narrowBar},
			new int[]{wideBar, narrowSpace, narrowBar, wideSpace, narrowBar, narrowSpace, narrowBar},
			new int[]{narrowBar, narrowSpace, narrowBar, wideSpace, wideBar, narrowSpace, narrowBar},
			new int[]{narrowBar, narrowSpace, wideBar, wideSpace, narrowBar, narrowSpace, narrowBar},
			new int[]{wideBar, narrowSpace, narrowBar, narrowSpace, wideBar, narrowSpace, wideBar},
			new int[]{wideBar, narrowSpace, wideBar, narrowSpace, narrowBar, narrowSpace, wideBar},
			new int[]{wideBar, narrowSpace, wideBar, narrowSpace, wideBar, narrowSpace, narrowBar},
			new int[]{narrowBar, narrowSpace, wideBar, narrowSpace, wideBar, narrowSpace, wideBar},
			new int[]{narrowBar, narrowSpace, wideBar, wideSpace, narrowBar, wideSpace, narrowBar},
			new int[]{narrowBar, wideSpace, narrowBar, wideSpace, narrowBar, narrowSpace, wideBar},
			new int[]{narrowBar, narrowSpace, narrowBar, wideSpace, narrowBar, wideSpace, wideBar},
			new int[]{narrowBar, narrowSpace, narrowBar, wideSpace, wideBar, wideSpace, narrowBar}
		};
		/// <summary>
		/// Both letters default to 'A' and are looked up in charSet only when translate runs.
		/// </summary>
		private char startCharacter = 'A';
		private char stopCharacter = 'A';
		
		public CodabarWriter()
		{
			this.encodingType = 0;
			// Checksum is disabled, which matches appendCheckSum returning its input unchanged.
			this.checksumMode = Barcodes4.BarcodeEncoder.ModeDisabled;
			this.quietZoneMode = Barcodes4.BarcodeEncoder.ModeEnabled;
			this.bearerBarMode = Barcodes4.BarcodeEncoder.ModeEnabled;
			this.hriMode = Barcodes4.BarcodeEncoder.ModeEnabled;
			this.defaultQuietZone = 2;
			this.defaultBearerBar = 0;
		}
		
		protected override bool validate(int aCharVal)
		{
			// Accepts '0'-'9' and the six punctuation characters of charSet. The letters A-D are
			// rejected, so they never reach the text.
			if (aCharVal < 48 || aCharVal > 57)
			{
				if (aCharVal != 45 && aCharVal != 36 && aCharVal != 58 && aCharVal != 47 && aCharVal != 46 && aCharVal != 43)
				{
					return false;
				}
			}
			return true;
		}

		public sealed override int[] validate(int[] srcValSeq)
		{
			return Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
		}
		
		public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
		{
			return userInput.getValidMsgValSeq(true);
		}

		public sealed override int[] appendCheckSum(int[] codewordSeq)
		{
			return codewordSeq;
		}
		
		public sealed override Barcodes.BarElement[] translate(int[] codewordSeq)
		{
			// Room for seven elements per data character plus two more characters for start and
			// stop; a two-character message needs (2 + 2) * 7 = 28 elements.
			var barEntities = new Barcodes.BarElement[countBars(codewordSeq)];
			for (int i = 0; i < barEntities.Length; i++)
			{
				barEntities[i] = new Barcodes.BarElement();
			}
			int pos = 0;
			// Start pattern first, then each data character, then the stop pattern, which is
			// flagged as last so its final element gets no interval.
			pos = appendBars(barEntities, pos, charPatterns[indexOfChar(startCharacter)], false);
			for (int i = 0; i < codewordSeq.Length; i++)
			{
				int codeIdx = indexOfChar(codewordSeq[i]);
				if (codeIdx < 20)
				{
					pos = appendBars(barEntities, pos, charPatterns[codeIdx], false);
				}
			}
			appendBars(barEntities, pos, charPatterns[indexOfChar(stopCharacter)], true);
			return barEntities;
		}


		/// <summary>
		/// Returns null; this writer produces only the linear element array from translate.
		/// </summary>
		public override Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
		{
			return null;
		}
		
		/// <summary>
		/// Linear search of charSet; returns -1 when the value is not listed.
		/// </summary>
		private int indexOfChar(int charVal)
		{
			for (int idx = 0; idx < charSet.Length; idx++)
			{
				if (charVal == charSet[idx])
				{
					return idx;
				}
			}
			return -1;
		}

		private int countBars(int[] codewordSeq)
		{
			int count = 0;
			count += (codewordSeq.Length + 2) * elementsPerChar;
			return count;
		}
		
		/// <summary>
		/// Writes one pattern from start, with even positions as bars and odd ones as spaces, each
		/// with the pattern's width. The interval flag is set only on a pattern's last element, and
		/// never for the stop pattern. Returns the next free position, so calls chain.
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
			// The text is built from the message after filterValidChars removes everything
			// validate rejects.
			hri[0].textStr = Text.TextConverter.convertToString(filterValidChars(msgSeqVal));
			hri[0].distanceY = this.textMarginInPixel;
			return hri;
		}

		/// <summary>
		/// Two passes: the first counts accepted values to size the result, and the second copies
		/// them in order, so the values of "A12B" give "12".
		/// </summary>
		private int[] filterValidChars(int[] values)
		{
			int count = 0;
			for (int i = 0; i < values.Length; i++)
			{
				if (this.validate(values[i]))
				{
					count++;
				}
			}
			int[] result = new int[count];
			count = 0;
			for (int k = 0; k < values.Length; k++)
			{
				if (this.validate(values[k]))
				{
					result[count++] = values[k];
				}
			}
			return result;
		}
		
		/// <summary>
		/// Any value outside 'A'-'D', lowercase letters included, resets to 'A' rather than keeping
		/// the previous letter.
		/// </summary>
		public void setStartChar(char startChar)
		{
			if (startChar >= 'A' && startChar <= 'D')
			{
				this.startCharacter = startChar;
				return;
			}
			this.startCharacter = 'A';
		}
		
		/// <summary>
		/// Same rule as setStartChar: anything outside 'A'-'D' resets to 'A'.
		/// </summary>
		public void setStopChar(char stopChar)
		{
			if (stopChar >= 'A' && stopChar <= 'D')
			{
				this.stopCharacter = stopChar;
				return;
			}
			this.stopCharacter = 'A';
		}
	}
}
