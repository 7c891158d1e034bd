using System;

using Barcodes3;
using Barcode2;
using Barcodes4;

namespace Barcodes4
{
	/// <summary>
	/// The Barcode Encode Factory class provides the method of getting the BarcodeEncode instance
	/// </summary>
	internal class BarcodeEncoderFactory
	{
		/// <summary>
		/// Get the <code>BarcodeEncode</code> instance according to the barcode type.
		/// </summary>
		/// <param name="type">The type of barcode</param>
		/// <returns>The BarcodeEncode instance related to the type, or null for an unknown type</returns>
		public static BarcodeEncoder GetBarcodeEncode(int type)
		{
			// Type numbers are not contiguous. Numbers without a case, such as 6 or 17, return
			// null, so the result needs a null check.
			switch (type)
			{
				case 0:
					return new Barcodes.Codabar.CodabarWriter();
				case 1:
					return new Barcodes.Code11.Code11Writer();
				case 2:
					return new Barcode.Symbologies.Matrix2Of5Encoder();
				case 3:
					return new Barcodes2.Code39Writer();
				case 4:
					return new Barcodes2.Code39ExtendedWriter();
				// Code93Symbology sets this same number as its encodingType.
				case 5:
					return new Barcodes2.Code93Symbology();
				case 7:
					return new App.Barcodes.Ean8Encoder();
				case 8:
					return new Barcodes.ShortCodeA();
				case 9:
					return new Barcodes.ShortCodeB();
				case 10:
					return new Barcodes.Ean13Encoder();
				case 11:
					return new Barcodes.Ean13AddOn2Encoder();
				case 12:
					return new Barcodes.Ean13AddOn5Encoder();
				case 13:
					return new App.Barcodes.BookLandEncoder();
				case 46:
					return new Barcodes.GuardedCodeA();
				case 14:
					return new Barcodes.GuardedCodeB();
				case 15:
					return new App.Barcodes.IssnEncoder();
				case 16:
					return new Barcodes.PrefixedCodeA();
				case 47:
					return new Barcodes.PrefixedCodeB();
				case 18:
					return new Barcode.Symbologies.Itf14Encoder();
				case 19:
					return new Barcode.Symbologies.Interleaved2Of5Encoder();
				case 20:
					return new Barcode.Symbologies.IdentcodeEncoder();
				case 21:
					return new Barcode.Symbologies.LeitcodeEncoder();
				case 22:
					return new App.Barcodes.Code128Symbology();
				case 23:
					return new App.Barcodes.Code128SetAEncoder();
				case 24:
					return new App.Barcodes.Code128SetBEncoder();
				case 25:
					return new App.Barcodes.Code128SetCEncoder();
				case 26:
					return new App.Barcodes.Gs1128Encoder();
				case 31:
					return new d.MsiEncoder();
				case 32:
					return new d.MsiMod10Encoder();
				case 33:
					return new d.MsiMod11Encoder();
				case 34:
					return new d.MsiMod10Mod10Encoder();
				case 35:
					return new d.MsiMod11Mod10Encoder();
				case 36:
					return new Gs1Symbologies.ExpandedStackedSymbol();
				case 37:
					return new Gs1Symbologies.NumericChecksumBarcode();
				case 38:
					return new Gs1Symbologies.NumericFiveBarBarcode();
				case 39:
					return new Gs1Symbologies.AlphanumericBarcode();
				case 40:
					return new App.Barcodes.UpcAEncoder();
				case 41:
					return new Barcodes.WideCodeA();
				case 42:
					return new Barcodes.WideCodeB();
				case 44:
					return new Barcodes.CompactCodeA();
				case 43:
					return new App.Barcodes.UpcEEncoder();
				case 45:
					return new Barcodes.CompactCodeB();
				case 48:
					return new ElementLayout.Rss14Basic();
				case 49:
					return new ElementLayout.Rss14Stacked();
				case 50:
					return new ElementLayout.Rss14StackedOmni();
				case 51:
					return new ElementLayout.Rss14CompositeLinear();
				case 52:
					return new ElementLayout.RssExpandedLinear();
				case 53:
					return new ElementLayout.RssExpandedStacked();
				case 201:
					return new Barcode.CcaSymbol();
				case 202:
					return new Barcode.CcbSymbol();
				case 203:
					return new Barcode.CccSymbol();
				case 101:
					return new Barcode.Encoding.Pdf417Encoder();
				case 102:
					return new DataMatrix2.DataMatrixEncoder();
				case 103:
					return new MatrixEncoding.QrBarcode();
				case 104:
					return new Barcode.Encoding.QrCodeBarcode();
				case 105:
					return new MatrixEncoding.VersionedMatrixEncoder();
				default:
					return null;
			}
		}
	}

	/// <summary>
	/// The barcode encoder that provides the common function for
	/// all barcode encoder.
	/// </summary>
	internal abstract class BarcodeEncoder
	{
		/// <summary>
		/// Returns the sequence to encode. A null or empty result makes validate(BarcodeMessage)
		/// report 3.
		/// </summary>
		public abstract int[] validate(int[] srcValSeq);
		public abstract int[] convertCodeword(BarcodeMessage userInput);

		public abstract int[] appendCheckSum(int[] codewordSeq);

		public abstract Barcodes.BarElement[] translate(int[] codewordSeq);

		public abstract Barcodes.BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq);

		public abstract Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum);

		/// <summary>
		/// The barcode type
		/// </summary>
		protected int encodingType = ModeAuto;

		/// <summary>
		/// The STD ratio of height to width
		/// </summary>
		protected float heightWidthRatio = 0f;

		/// <summary>
		/// The STD ratio of wide bar width to narrow bar width
		/// </summary>
		protected float wideNarrowRatio = 2f;

		/// <summary>
		/// The STD ratio of interval width to narrow bar width
		/// </summary>
		protected float intervalWidthRatio = 1f;

		/// <summary>
		/// The STD ratio of the ascender's length to the height of full barcode
		/// </summary>
		protected float ascenderFullRatio = 0.4f;

		/// <summary>
		/// The STD ratio of the descender's length to the height of full barcode
		/// </summary>
		protected float descenderFullRatio = 0.4f;

		/// <summary>
		/// The STD ratio of the track's length to the height of full barcode
		/// </summary>
		protected float trackFullRatio = 1f;

		/// <summary>
		/// The ratio of the height of supplementary bar to that of primary bar
		/// </summary>
		protected float supplementaryPrimeRatio = 1f;

		/// <summary>
		/// True = this type of barcode uses two bar widths (narrow and wide) to encode the characters
		/// such as 3of9's character
		/// </summary>
		protected bool typeTwoWidth = true;

		/// <summary>
		/// True = the bar pattern is continuous. there is no gap between components
		/// </summary>
		protected bool typeContinuous = true;

		/// <summary>
		/// True = the bar pattern contains only one color,
		/// such as PDF417, DataMatrix, Maxicode ...
		/// </summary>
		protected bool typeSingleColor = false;

		/// <summary>
		/// True = the bar pattern has the same height for all bars
		/// </summary>
		protected bool typeSingleHeight = true;

		/// <summary>
		/// True = the barcode encoder support "add-on", 
		/// such as UPCA + 2 characters, EAN8 + 5 characters...
		/// </summary>
		protected bool typeWithAddOn = false;

		/// <summary>
		/// Show the checksum character in the text or not
		/// </summary>
		protected bool showChecksumChar = true;

		/// <summary>
		/// Vertical offset of the HRI text; Code93Symbology copies it into TextSymbol.distanceY.
		/// </summary>
		protected int textMarginInPixel = 0;

		protected bool showStartStopInText = true;

		/// <summary>
		/// How the checksum is decided
		/// </summary>
		protected int checksumMode = ModeAuto;

		/// <summary>
		/// How the quiet zone is decided
		/// </summary>
		protected int quietZoneMode = ModeAuto;

		/// <summary>
		/// How the bearer bar is decided
		/// </summary>
		protected int bearerBarMode = ModeAuto;

		/// <summary>
		/// How the HRI text is decided
		/// </summary>
		protected int hriMode = ModeAuto;

		/// <summary>
		/// Default quiet zone
		/// </summary>
		protected int defaultQuietZone = 0;

		/// <summary>
		/// Default bearer bar
		/// </summary>
		protected int defaultBearerBar = 0;

		/// <summary>
		/// Default bar width for rendering
		/// </summary>
		protected int defaultBarWidth = 1;

		/// <summary>
		/// Default bar height for rendering
		/// </summary>
		protected int defaultBarHeight = 60;

		/// <summary>
		/// Get the default bar width defined in the barcode type
		/// </summary>
		/// <returns>The default bar width</returns>
		public int getDefaultBarWidth()
		{
			return defaultBarWidth;
		}

		/// <summary>
		/// Get the default bar height defined in the barcode type
		/// </summary>
		/// <returns>The default bar height</returns>
		public int getDefaultBarHeight()
		{
			return defaultBarHeight;
		}

		public bool isTypeTwoWidth()
		{
			return typeTwoWidth;
		}
		public bool isTypeContinuous()
		{
			return typeContinuous;
		}
		public bool isTypeSingleColor()
		{
			return typeSingleColor;
		}
		public bool isTypeSingleHeight()
		{
			return typeSingleHeight;
		}
		public bool isTypeWithAddOn()
		{
			return typeWithAddOn;
		}

		/// <summary>
		/// Returns 2 for an empty sequence, 1 when some value fails every check, and 0 otherwise.
		/// Values between ExtCtrlLimit and FncRangeStart get no exemption and must pass
		/// validate(int).
		/// </summary>
		public int verify(BarcodeMessage userInput)
		{
			int[] srcValSeq = userInput.getMsgValSeq();
			if (srcValSeq.Length == 0)
				return 2;
			for (int i = 0; i < srcValSeq.Length; i++)
			{
                // Control and function codes pass without a character check, so each encoder only
                // judges real characters.
                if (!validate(srcValSeq[i]) && !IsControlCode(srcValSeq[i]) && !IsFunctionCode(srcValSeq[i]))
                    return 1;
            }
			return 0;
		}

        private bool IsControlCode(int srcVal)
        {
            return (srcVal >= BarcodeMessage.CtrlRangeStart) && (srcVal <= BarcodeMessage.ExtCtrlLimit);
        }

        private bool IsFunctionCode(int srcVal)
        {
            return srcVal >= BarcodeMessage.FncRangeStart;
        }

		/// <summary>
		/// This method checks whether the character is an valid one in the character set for validate barcode
		/// </summary>
		/// <param name="aCharVal">The character to be validated</param>
		/// <returns>True = the char is an valid one; false = the char is on valid one</returns>
		protected abstract bool validate(int aCharVal);

		/// <summary>
		/// The method validates if the message is on valid one for encoding the barcode
		/// </summary>
		/// <param name="userInput">The message to be encoded as the barcode</param>
		/// <returns>0 = valid message, 3 = no valid characters</returns>
		public int validate(BarcodeMessage userInput)
		{
			int[] validMsgValSeq = validate(userInput.getMsgValSeq());
			if (validMsgValSeq == null || validMsgValSeq.Length == 0)
				return 3;
			// The stored sequence is split into primary and supplement by setValidMsgValSeq.
			userInput.setValidMsgValSeq(validMsgValSeq);
			return 0;
		}

		/// <summary>
		/// Forced and disabled override the caller. Any other mode, including ModeEnabled, defers
		/// to userDefined.
		/// </summary>
		public bool validateChecksum(bool userDefined)
		{
			if (checksumMode == ModeForced)
				return true;

			if (checksumMode == ModeDisabled)
				return false;

			return userDefined;
		}

		/// <summary>
		/// -1 from the caller means "use the default". Under ModeForced, 0 also becomes the
		/// default, so the zone can't be removed. With default 2 in auto or enabled mode: -1 gives
		/// 2, 0 gives 0 and 5 gives 5. In forced mode, 0 gives 2.
		/// </summary>
		public int validateQuietZone(int userDefined)
		{
			if (quietZoneMode == ModeDisabled)
				return 0;

			if (quietZoneMode == ModeForced)
			{
				if ((userDefined == 0) || (userDefined == -1))
					return defaultQuietZone;
				return userDefined;
			}

			if (userDefined == -1)
				return defaultQuietZone;
			return userDefined;
		}

		/// <summary>
		/// Same rules as validateQuietZone, using defaultBearerBar.
		/// </summary>
		public int validateBearerBar(int userDefined)
		{
			if (bearerBarMode == ModeDisabled)
				return 0;

			if (bearerBarMode == ModeForced)
			{
				if (userDefined == 0 || userDefined == -1)
					return defaultBearerBar;
				return userDefined;
			}

			if (userDefined == -1)
				return defaultBearerBar;
			return userDefined;
		}

		public bool validateHRI(bool userDefined)
		{
			if (hriMode == ModeForced) 
				return true;

			if (hriMode == ModeDisabled) 
				return false;

			return userDefined;
		}

		public Barcodes.BarElement[][] translate2D(int[] codewordSeq)
		{
			return null;
		}

		/// <summary>
		/// Convert the codeword sequence into barcode representation
		/// </summary>
		/// <param name="codewordSeq">The codeword to be translated</param>
		/// <param name="index">Index of composite for barcode with composite symbol</param>
		/// <returns>The barcode elements</returns>
		public Barcodes.BarElement[] translate(int[] codewordSeq, int index)
		{
            // Only these types have an index-aware translate; every other encoder gets null.
            if (this is Barcodes.Ean13AddOn2Encoder)
                return ((Barcodes.Ean13AddOn2Encoder)this).translate(codewordSeq, index);
            if (this is Barcodes.Ean13AddOn5Encoder)
                return ((Barcodes.Ean13AddOn5Encoder)this).translate(codewordSeq, index);
            if (this is Barcodes.ShortCodeA)
                return ((Barcodes.ShortCodeA)this).translate(codewordSeq, index);
            if (this is Barcodes.ShortCodeB)
                return ((Barcodes.ShortCodeB)this).translate(codewordSeq, index);
            if (this is Barcodes.GuardedCodeA)
                return ((Barcodes.GuardedCodeA)this).translate(codewordSeq, index);
            if (this is Barcodes.GuardedCodeB)
                return ((Barcodes.GuardedCodeB)this).translate(codewordSeq, index);
            if (this is Barcodes.PrefixedCodeA)
                return ((Barcodes.PrefixedCodeA)this).translate(codewordSeq, index);
            if (this is Barcodes.PrefixedCodeB)
                return ((Barcodes.PrefixedCodeB)this).translate(codewordSeq, index);
            if (this is Barcodes.WideCodeA)
                return ((Barcodes.WideCodeA)this).translate(codewordSeq, index);
            if (this is Barcodes.WideCodeB)
                return ((Barcodes.WideCodeB)this).translate(codewordSeq, index);
            if (this is Barcodes.CompactCodeA)
                return ((Barcodes.CompactCodeA)this).translate(codewordSeq, index);
            if (this is Barcodes.CompactCodeB)
                return ((Barcodes.CompactCodeB)this).translate(codewordSeq, index);
            return null;
        }

		/// <summary>
		/// Generate human readable information
		/// </summary>
		/// <param name="msgSeqVal">Message value sequence</param>
		/// <param name="hasChecksum">Is checksum is valid</param>
		/// <param name="index">Index of composite for barcode with composite symbol</param>
		/// <returns>Items for human readable information</returns>
		public Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum, int index)
		{
            // Only these types have an index-aware convertToHRI; every other encoder gets null.
            if (this is Barcodes.Ean13AddOn2Encoder)
                return ((Barcodes.Ean13AddOn2Encoder)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.Ean13AddOn5Encoder)
                return ((Barcodes.Ean13AddOn5Encoder)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.ShortCodeA)
                return ((Barcodes.ShortCodeA)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.ShortCodeB)
                return ((Barcodes.ShortCodeB)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.GuardedCodeA)
                return ((Barcodes.GuardedCodeA)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.GuardedCodeB)
                return ((Barcodes.GuardedCodeB)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.PrefixedCodeA)
                return ((Barcodes.PrefixedCodeA)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.PrefixedCodeB)
                return ((Barcodes.PrefixedCodeB)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.WideCodeA)
                return ((Barcodes.WideCodeA)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.WideCodeB)
                return ((Barcodes.WideCodeB)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.CompactCodeA)
                return ((Barcodes.CompactCodeA)this).convertToHRI(msgSeqVal, hasChecksum, index);
            if (this is Barcodes.CompactCodeB)
                return ((Barcodes.CompactCodeB)this).convertToHRI(msgSeqVal, hasChecksum, index);
            return null;
        }

		/// <summary>
		/// Get the barcode type
		/// </summary>
		/// <returns>The barcode type</returns>
		public int getType()
		{
			return encodingType;
		}

		public void setType(int type)
		{
			encodingType = type;
		}

		public float getHeightWidthRatio()
		{
			return heightWidthRatio;
		}

		public void setHeightWidthRatio(float heightWidthRatio)
		{
			this.heightWidthRatio = heightWidthRatio;
		}

		public float getWideNarrowRatio()
		{
			return wideNarrowRatio;
		}

		/// <summary>
		/// Values outside 2-3 fall back to 2 instead of being rejected.
		/// </summary>
		public void setWideNarrowRatio(float wideNarrowRatio)
		{
			if (wideNarrowRatio >= 2f && wideNarrowRatio <= 3f)
				this.wideNarrowRatio = wideNarrowRatio;
			else
				this.wideNarrowRatio = 2f;
		}

		public float getIntervalWidthRatio()
		{
			return intervalWidthRatio;
		}

		public void setIntervalWidthRatio(float intervalWidthRatio)
		{
			// Bounds are exclusive, so 1 or 5.3 resets to 1.
			if (intervalWidthRatio > 1f && intervalWidthRatio < 5.3f)
				this.intervalWidthRatio = intervalWidthRatio;
			else
				this.intervalWidthRatio = 1f;
		}

		public float getAscenderFullRatio()
		{
			return ascenderFullRatio;
		}

		public void setAscenderFullRatio(float ascenderFullRatio)
		{
			this.ascenderFullRatio = ascenderFullRatio;
		}
		
		public float getDescenderFullRatio()
		{
			return descenderFullRatio;
		}

		public void setDescenderFullRatio(float descenderFullRatio)
		{
			// Anything outside the open range (0, 1) resets to 0.4.
			if ((descenderFullRatio > 0f) && (descenderFullRatio < 1f))
				this.descenderFullRatio = descenderFullRatio;
			else
				this.descenderFullRatio = 0.4f;
		}

		public float getTrackFullRatio()
		{
			return trackFullRatio;
		}

		public void setTrackFullRatio(float trackFullRatio)
		{
			this.trackFullRatio = trackFullRatio;
		}

		public float getSupplementaryPrimeRatio()
		{
			return supplementaryPrimeRatio;
		}

		public void setSupplementaryPrimeRatio(float supplementaryPrimeRatio)
		{
			// Anything outside the open range (0, 1), including the field's starting value 1,
			// resets to 0.8.
			if ((supplementaryPrimeRatio > 0f) && (supplementaryPrimeRatio < 1f))
				this.supplementaryPrimeRatio = supplementaryPrimeRatio;
			else
				this.supplementaryPrimeRatio = 0.8f;
		}

		public void setTextMarginInPixel(int textMarginInPixel)
		{
			this.textMarginInPixel = textMarginInPixel;
		}

		public void setShowStartStopInText(bool showStartStopInText)
		{
			this.showStartStopInText = showStartStopInText;
		}

		public void setShowCheckSumChar(bool showCheckSumChar)
		{
			showChecksumChar = showCheckSumChar;
		}

		/// <summary>
		/// The user's setting decides
		/// </summary>
		protected static int ModeAuto = -1;

		/// <summary>
		/// The feature is always off
		/// </summary>
		protected static int ModeDisabled = 0;

		/// <summary>
		/// The feature is on by default
		/// </summary>
		protected static int ModeEnabled = 1;

		/// <summary>
		/// The feature is always on
		/// </summary>
		protected static int ModeForced = 2;
	}

}
