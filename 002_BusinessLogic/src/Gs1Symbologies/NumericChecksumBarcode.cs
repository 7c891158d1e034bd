/*
 * Encodes a numeric message as a row of full-height and short bars. validate accepts only 11 or 13
 * digits, and appendCheckSum adds a modulo-10 check digit. translate then turns every digit into
 * five bars from CODEWORD_TABLE, placed between a full-height start bar and stop bar. Each bar is
 * one module wide, and short bars are drawn as descenders using descenderFullRatio. convertToHRI
 * appends the check digit itself before building the printed text.
 */
namespace Gs1Symbologies
{
using Barcodes;
using Barcodes4;

/// <summary>
/// The static tables are shared by all instances; each instance holds only the ratios and modes set
/// in the constructor.
/// </summary>
internal class NumericChecksumBarcode : Barcodes4.BarcodeEncoder
{
    // ===========================
    // PLANET
    // ===========================

    // --------------
    // 常量数值表
    // --------------
    private static int FULL_HEIGHT_MODULE = 2,
    HALF_HEIGHT_MODULE = 1,

    BAR_WIDTH = 1,
    BARS_PER_DIGIT = 5;

    private static char[] SUPP_CHARSET =
    {'0','1','2','3','4','5','6','7','8','9'};

    // --------------
    // 变量
    // --------------
    private static int[] START_CODEWORD = {FULL_HEIGHT_MODULE};
    /// <summary>
    /// The start and the stop are each one full-height bar, which are the two extra elements that
    /// countModules adds.
    /// </summary>
    private static int[] STOP_CODEWORD = {FULL_HEIGHT_MODULE};

    /// <summary>
    /// Row d gives the five bars for digit d. Every row has exactly three full-height bars and two
    /// short bars. Each row is the exact inverse of the same row in NumericFiveBarBarcode.
    /// </summary>
    private static int[][] CODEWORD_TABLE ={

        // 0
        new int[] {
                    HALF_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE},

        // 1
        new int[] {
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE},

        // 2
        new int[] {
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE},

        // 3
        new int[] {
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE},

        // 4
        new int[] {
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE},

        // 5
        new int[] {
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE},

        // 6
        new int[] {
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE},

        // 7
        new int[] {
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE},

        // 8
        new int[] {
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE},

        // 9
        new int[] {
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    HALF_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE,
                    FULL_HEIGHT_MODULE}
    };

    // --------------
    // 构造函数
    // --------------
    public NumericChecksumBarcode()
    {
        // Only the descender ratio affects drawing in this class, because putCodewordIntoModSeq
        // draws each short bar as a descender with ratio 0.4.
        this.encodingType     = 37;
        this.intervalWidthRatio           = 1.24f;
        this.descenderFullRatio          = 0.4f;
        this.checksumMode      = ModeForced;
        this.quietZoneMode     = ModeAuto;
        this.bearerBarMode       = ModeAuto;
        this.hriMode    = ModeAuto;

        // internal spacing
        this.defaultQuietZone        = 2;

        // external spacing
        this.defaultBearerBar          = 0;
    }

    /// <summary>
    /// Accepts only the ASCII codes of '0' to '9'.
    /// </summary>
    protected override bool validate(int aCharVal)
    {
        return (aCharVal >= (int) '0'
             && aCharVal <= (int) '9');

    }

    /// <summary>
    /// Returns null when the filtered sequence is not exactly 11 or 13 values long. Otherwise it
    /// returns a new array holding a copy of the filtered sequence.
    /// </summary>
    public sealed override int[] validate(int[] srcValSeq)
    {
        srcValSeq = Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
        int[] validCodewordSeq = null;

        if (srcValSeq.Length == 11 || srcValSeq.Length == 13)
        {
            validCodewordSeq = new int[srcValSeq.Length];

            System.Array.Copy(srcValSeq, 0,
                               validCodewordSeq, 0,
                               srcValSeq.Length);
        }

        return validCodewordSeq;
    }

    public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
    {
        return userInput.getValidMsgValSeq(true);
    }

    /// <summary>
    /// Adds up the digit values and picks the digit that brings the total to a multiple of 10. The
    /// input is not modified; a new array one element longer is returned.
    /// </summary>
    public sealed override int[] appendCheckSum(int[] codewordSeq)
    {
        int len = codewordSeq.Length;

        // 对原始数据序列求和
        int checksum = 0;
        int index;
        for (index = 0; index < len; index++)
        {
            checksum += (codewordSeq[index] - (int)'0');
        }

        // 产生附加校验数据序列，追加至原始数据序列的后面
        int[] appendedCodewordSeq = new int[codewordSeq.Length + 1];
        System.Array.Copy(codewordSeq, 0, appendedCodewordSeq, 0, codewordSeq.Length);

        // Example: digits summing to 47 give 47 % 10 = 7, so the check digit is 3. A sum of 40
        // gives (10 - 0) % 10 = 0, with the outer modulo turning 10 into 0.
        appendedCodewordSeq[codewordSeq.Length] = ((10 - checksum % 10) % 10) + (int) '0';

        return appendedCodewordSeq;
    }

    /// <summary>
    /// Allocates countModules elements, then writes the start bar, five bars per digit and the stop
    /// bar. The write index is carried from one call to the next.
    /// </summary>
    public override BarElement[] translate(int[] codewordSeq)
    {
        BarElement[] modSeq = new BarElement[countModules(codewordSeq)];

        // Each slot is filled with a new BarElement first, because putCodewordIntoModSeq only
        // calls setters on existing elements.
        for (int index = 0; index < modSeq.Length; ++index)
        {
            modSeq[index] = new BarElement();
        }

        int modSeqIndex = 0;
        modSeqIndex = putCodewordIntoModSeq(modSeq,
                                              modSeqIndex,
                                              START_CODEWORD,
                                              false);

        for (int index = 0; index < codewordSeq.Length; ++index)
        {
            // A digit character becomes its table row by subtracting the code of '0'.
            int n = codewordSeq[index] - (int) '0';

            if (n >= 0 | n <= 9)
            {
                modSeqIndex = putCodewordIntoModSeq(modSeq,
                                                      modSeqIndex,
                                                      CODEWORD_TABLE[n],
                                                      false);
            }
        }

        // Passing end = true leaves the final stop bar without a following interval.
        putCodewordIntoModSeq(modSeq, modSeqIndex,
                              STOP_CODEWORD,
                              true);

        return modSeq;
    }

    public override BarElement[][] encodeCodewordsToBarMatrix(int[] codewordSeq)
    {
        return null;
    }

    /// <summary>
    /// 核实条码最小输出宽度
    /// </summary>
    /// <param name="codewordSeq">未包含校验码的数据序列</param>
    /// <returns>条码宽度 - Module 数量</returns>
    private int countModules(int[] codewordSeq)
    {
        // Example: a 12-digit sequence needs 12*5 + 1 + 1 = 62 bar elements.
        return codewordSeq.Length * BARS_PER_DIGIT + START_CODEWORD.Length + STOP_CODEWORD.Length;
    }

    /// <summary>
    /// 将codeword[]中的条纹码字序列放入modSeq[]中
    /// </summary>
    /// <param name="index">当前modSeq[]下标</param>
    /// <param name="codeword">要放入codeword[]</param>
    /// <param name="end">是否为最后1个codeword</param>
    /// <returns>当前modSeq下标</returns>
    private int putCodewordIntoModSeq(BarElement[] modSeq, int index, int[] codeword, bool end)
    {
        int modSeqIndex = index;

        for (int position = 0; position < codeword.Length; position++)
        {
            modSeq[modSeqIndex].setType(BarElement.TYPE_BAR);

            // Full-height entries become full bars. Every other value becomes a descender with
            // descenderFullRatio, which produces the short bar.
            if (codeword[position] == FULL_HEIGHT_MODULE)
            {
                modSeq[modSeqIndex].setTypeEx(BarElement.TYPEEX_FULL);
            }
            else
            {
                modSeq[modSeqIndex].setDescender(
                        this.descenderFullRatio);
            }
            modSeq[modSeqIndex].setModuleWidth(
                    BAR_WIDTH);
            // Every bar is followed by an interval except the last bar of the codeword passed with
            // end = true.
            modSeq[modSeqIndex].setInterval(
                    (position < codeword.Length - 1
                        || !end) ? true : false );

            modSeqIndex++;
        }

        return modSeqIndex;
    }

    public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
    {
        // The check digit is recomputed from msgSeqVal, so the printed text ends with the same
        // digit that appendCheckSum produces.
        int[] withChecksum = appendCheckSum(msgSeqVal);

        Barcode2.TextSymbol[] printInfo = new Barcode2.TextSymbol[1];
        printInfo[0] = new Barcode2.TextSymbol();
        printInfo[0].textStr = Text.TextConverter.convertToString(withChecksum);
        printInfo[0].distanceY = textMarginInPixel;

        return printInfo;
    }
}
}
