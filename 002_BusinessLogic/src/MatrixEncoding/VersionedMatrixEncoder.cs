/*
 * Encodes a message into a square module grid whose size depends on the selected version.
 * AutoEncoder turns the message into codewords, which are then padded, and error codewords are
 * appended in a separate step. translate2D converts the final codewords into a grid of BarElement
 * objects. The version field indexes the size tables, so it must lie in 0..7.
 */
namespace MatrixEncoding
{
	internal class VersionedMatrixEncoder : QrBarcode
	{
		/// <summary>
		/// Side length in modules per version; for example, version 3 gives a 15 × 15 grid.
		/// </summary>
		internal static int[] SymbolSizes = new int[]
		{
			11,
			13,
			13,
			15,
			15,
			17,
			17,
			17
		};
		/// <summary>
		/// Per-version codeword counts, indexed by version like SymbolSizes.
		/// </summary>
		internal static int[] TotalCodewordCounts = new int[]
		{
			5,
			10,
			10,
			17,
			17,
			24,
			24,
			24
		};
		public VersionedMatrixEncoder()
		{
			this.encodingType = 105;
			this.defaultBarWidth = 3;
			this.defaultBarHeight = 3;
			this.checksumMode = ModeForced;
			this.quietZoneMode = ModeEnabled;
			this.bearerBarMode = ModeDisabled;
			this.hriMode = ModeDisabled;
			this.defaultQuietZone = 0;
			this.defaultBearerBar = 0;
			this.dataMode = 0;
		}
		/// <summary>
		/// Returns null without padding when AutoEncoder yields no values; otherwise pads for the
		/// current version.
		/// </summary>
		public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
		{
			AutoEncoder encoder = new AutoEncoder();
			encoder.sysMode = this.dataMode;
			encoder.version = this.version;
			encoder.processMessage(userInput);
			int[] values = encoder.getValues();
			if (values == null)
			{
				return null;
			}
			values = CodewordBuilder.PadCodewords(values, this.version);
			return values;
		}
		public sealed override int[] appendCheckSum(int[] codewords)
		{
			codewords = CodewordBuilder.addErrorCodewords(codewords, this.version);
			return codewords;
		}
		/// <summary>
		/// Expects codewords that already include error codewords. Row by row, each module value is
		/// passed to setModule on a newly created BarElement.
		/// </summary>
		public Barcodes.BarElement[][] translate2D(int[] codewords)
		{
			int[][] moduleMatrix = CodewordBuilder.getModuleMatrix(codewords, this.version);
			int rowCount = VersionedMatrixEncoder.SymbolSizes[this.version];
			int columnCount = VersionedMatrixEncoder.SymbolSizes[this.version];
			Barcodes.BarElement[][] elements = new Barcodes.BarElement[rowCount][];
			for (int i = 0; i < elements.Length; i++)
			{
				elements[i] = new Barcodes.BarElement[columnCount];
				for (int j = 0; j < elements[i].Length; j++)
				{
					elements[i][j] = new Barcodes.BarElement();
					this.setModule(elements[i][j], moduleMatrix[i][j]);
				}
			}
			return elements;
		}
	}
}
