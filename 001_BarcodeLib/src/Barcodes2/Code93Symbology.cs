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
		private const int ShiftDollar = 257;
		private const int ShiftPercent = 258;
		private const int ShiftSlash = 259;
		private const int ShiftPlus = 260;
		private static int Bar1 = 1;
		private static int Bar2 = 2;
		private static int Bar3 = 3;
		private static int Bar4 = 4;
		private static int Space1 = 1;
		private static int Space2 = 2;
		private static int Space3 = 3;
		private static int Space4 = 4;
		private static int ElementsPerChar = 6;
		private static char[] CharSet = new char[]{'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', '-', '.', ' ', '$', '/', '+', '%'};
		internal static string[] FullAsciiTable = new string[]{"~%U", "~$A", "~$B", "~$C", "~$D", "~$E", "~$F", "~$G", "~$H", "~$I", "~$J", "~$K", "~$L", "~$M", "~$N", "~$O", "~$P", "~$Q", "~$R", "~$S", "~$T", "~$U", "~$V", "~$W", "~$X", "~$Y", "~$Z", "~%A", "~%B", "~%C", "~%D", "~%E", " ", "~/A", "~/B", "~/C", "~/D", "~/E", "~/F", "~/G", "~/H", "~/I", "~/J", "~/K", "~/L", "-", ".", "~/O", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "~/Z", "~%F", "~%G", "~%H", "~%I", "~%J", "~%V", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z", "~%K", "~%L", "~%M", "~%N", "~%O", "~%W", "~+A", "~+B", "~+C", "~+D", "~+E", "~+F", "~+G", "~+H", "~+I", "~+J", "~+K", "~+L", "~+M", "~+N", "~+O", "~+P", "~+Q", "~+R", "~+S", "~+T", "~+U", "~+V", "~+W", "~+X", "~+Y", "~+Z", "~%P", "~%Q", "~%R", "~%S", "~%T"};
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
			srcValSeq = BarcodeMessage.filterFunctionCharacter(srcValSeq);
			int[] array = new int[srcValSeq.Length * 2];
			int num = 0;
			for (int i = 0; i < srcValSeq.Length; i++)
			{
				string text = FullAsciiTable[srcValSeq[i]];
				if (text.Length == 1)
				{
					array[num++]=(int)text[0];
				}
				else
				{
					switch (text[1])
					{
					case '$':
						array[num++] = ShiftDollar;
						break;
					case '%':
						array[num++] = ShiftPercent;
						break;
					case '/':
						array[num++] = ShiftSlash;
						break;
					case '+':
						array[num++] = ShiftPlus;
						break;
					}
					array[num++]=(int)text[2];
				}
			}
			int[] array2 = new int[num];
			Array.Copy(array, 0, array2, 0, num);
			return array2;
		}
		
		public override int[] convertCodeword(BarcodeMessage userInput)
		{
			return userInput.getValidMsgValSeq(true);
		}
		
		public sealed override int[] appendCheckSum(int[] codewordSeq)
		{
			return this.AppendCheckChar(this.AppendCheckChar(codewordSeq, 'C'), 'K');
		}
		
		private int[] AppendCheckChar(int[] codewordSeq, char checkType)
		{
			int[] array = this.ToCharIndices(codewordSeq);
			int num = 0;
			int num2 = 1;
			for (int i = 0; i < array.Length; i++)
			{
				num += array[array.Length - 1 - i] * num2++;
				if ((checkType == 'C' && num2 > 20) || (checkType == 'K' && num2 > 15))
				{
					num2 = 1;
				}
			}
			num %= 47;
			int[] array2 = new int[codewordSeq.Length + 1];
			Array.Copy(codewordSeq, 0, array2, 0, codewordSeq.Length);
			if (num < 43)
			{
				array2[codewordSeq.Length]=(int)CharSet[num];
			}
			else
			{
				switch (num)
				{
				case 43:
					array2[codewordSeq.Length]=(int)257;
					break;
				case 44:
					array2[codewordSeq.Length]=(int)258;
					break;
				case 45:
					array2[codewordSeq.Length]=(int)259;
					break;
				case 46:
					array2[codewordSeq.Length]=(int)260;
					break;
				}
			}
			return array2;
		}
		
		public override BarElement[] translate(int[] codewordSeq)
		{
			int[] array = this.ToCharIndices(codewordSeq);
			BarElement[] array2 = new BarElement[this.CountBarElements(array)];
			for (int i = 0; i < array2.Length; i++)
			{
				array2[i] = new BarElement();
			}
			int num = 0;
			num = this.AddBars(array2, num, StartPattern, false);
			for (int j = 0; j < codewordSeq.Length; j++)
			{
				int num2 = this.GetCharIndex(codewordSeq[j]);
				if (num2 >= 0 && num2 <= 46)
				{
					num = this.AddBars(array2, num, CharPatterns[array[j]], false);
				}
			}
			this.AddBars(array2, num, StopPattern, true);
			return array2;
		}
		
		private int[] ToCharIndices(int[] srcCwSeq)
		{
			int[] array = new int[srcCwSeq.Length];
			for (int i = 0; i < srcCwSeq.Length; i++)
			{
				array[i] = this.GetCharIndex(srcCwSeq[i]);
			}
			return array;
		}
		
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
		
		private int CountBarElements(int[] srcCwSeq)
		{
			int num = 0;
			for (int i = 0; i < srcCwSeq.Length; i++)
			{
				if (srcCwSeq[i] != 126)
				{
					num++;
				}
			}
			int num2 = StartPattern.Length + StopPattern.Length;
			return num2 + num * ElementsPerChar;
		}
		
		private int AddBars(BarElement[] arrBar, int bOffset, int[] arrMW, bool flgTerm)
		{
			int num = bOffset;
			for (int i = 0; i < arrMW.Length; i++)
			{
				if (i % 2 == 0)
				{
					arrBar[num].setType(0);
				}
				else
				{
					arrBar[num].setType(1);
				}
				arrBar[num].setModuleWidth(arrMW[i]);
				arrBar[num].setInterval(false);
				num++;
			}
			return num;
		}
		
		public override TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
		{
			TextSymbol[] array = new TextSymbol[1];
			array[0] = new TextSymbol();
			bool flag = false;
			if (hasChecksum && this.showChecksumChar)
			{
				msgSeqVal = this.appendCheckSum(msgSeqVal);
				flag = true;
			}
			int[] array2 = this.DecodeFullAscii(msgSeqVal, flag);
			array[0].textStr = TextConverter.convertToString(array2);
			array[0].distanceY = textMarginInPixel;
			return array;
		}
		
		private int[] DecodeFullAscii(int[] msgSeqVal, bool hasChecksum)
		{
			int[] array = new int[msgSeqVal.Length];
			int num = 0;
			for (int i = 0; i < msgSeqVal.Length; i++)
			{
				if (msgSeqVal[i] > 255)
				{
					if (!hasChecksum || i < msgSeqVal.Length - 2)
					{
						if (msgSeqVal[i] == 257)
						{
							array[num++] += msgSeqVal[i + 1] - 65 + 1;
						}
						else if (msgSeqVal[i] == 259)
						{
							array[num++] += msgSeqVal[i + 1] - 65 + 33;
						}
						else if (msgSeqVal[i] == 260)
						{
							array[num++] += msgSeqVal[i + 1] - 65 + 97;
						}
						else if (msgSeqVal[i + 1] >= 65 && msgSeqVal[i + 1] <= 69)
						{
							array[num++] += msgSeqVal[i + 1] - 65 + 27;
						}
						else if (msgSeqVal[i + 1] >= 70 && msgSeqVal[i + 1] <= 74)
						{
							array[num++] += msgSeqVal[i + 1] - 70 + 59;
						}
						else if (msgSeqVal[i + 1] >= 75 && msgSeqVal[i + 1] <= 79)
						{
							array[num++] += msgSeqVal[i + 1] - 75 + 91;
						}
						else if (msgSeqVal[i + 1] >= 80 && msgSeqVal[i + 1] <= 84)
						{
							array[num++] += msgSeqVal[i + 1] - 80 + 123;
						}
						else if (msgSeqVal[i + 1] == 85)
						{
							array[num++] += 0;
						}
						else if (msgSeqVal[i + 1] == 86)
						{
							array[num++] += 64;
						}
						else if (msgSeqVal[i + 1] == 87)
						{
							array[num++] += 96;
						}
						else
						{
							array[num++] += 127;
						}
						i++;
					}
					else
					{
						array[num++] += 35;
					}
				}
				else
				{
					array[num++] += msgSeqVal[i];
				}
			}
			int[] array2 = new int[num];
			Array.Copy(array, 0, array2, 0, num);
			return array2;
		}
		
		public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
		{
			return null;
		}
	}
}
