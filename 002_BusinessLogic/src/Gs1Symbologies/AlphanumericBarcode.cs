/*
 * Encodes a message of digits and capital letters as a row of four-state bars. validate filters
 * the input, and appendCheckSum adds one check character chosen from a six-by-six row and column
 * scheme. translate then turns each recognised character into four bars from CODEWORD_TABLE,
 * placed between one start bar and one stop bar. Every bar is one module wide and has a height
 * state (full, ascender, descender or tracker), with proportions taken from ratios set in the
 * constructor. The static tables are shared by all instances, and convertToHRI supplies the
 * printed text.
 */
namespace Gs1Symbologies
{
using Barcodes;
using Barcodes4;

/// <summary>
/// Produces only a single row of BarElement values, and its matrix method returns null.
/// </summary>
internal class AlphanumericBarcode : Barcodes4.BarcodeEncoder
{
    // ==========================
    // RM4SCC
    // ==========================

    // --------------
    // 常量数值表
    // --------------
    private static int BLACK_BLACK = 1,
        BLACK_ASCENDER = 2,
        BLACK_DESCENDER = 3,
        BLACK_TALLER = 4,

        NARROW_SIGN_WIDTH = 1,
        BARS_PER_CHARACTER = 4;

    // --------------
    // 默认变量
    // --------------
    private static char[] SUPP_CHARSET =
   {'0','1','2','3','4','5','6','7','8','9',
    'A','B','C','D','E','F','G','H','I','J','K','L','M','N','O','P','Q','R','S','T','U','V','W','X','Y','Z'};

    /// <summary>
    /// The start and the stop each add a single bar: an ascender at the start and a full-height bar
    /// at the stop. These are the two extra elements that countModules adds to the character bars.
    /// </summary>
    private static int[] START_CODEWORD = {BLACK_ASCENDER};
    private static int[] STOP_CODEWORD = {BLACK_TALLER};

    /// <summary>
    /// Rows are indexed by character value: digits '0'..'9' use rows 0..9 and letters 'A'..'Z' use
    /// rows 10..35, the same order as SUPP_CHARSET. Each row lists the height states of that
    /// character's four bars from left to right.
    /// </summary>
    private static int[][] CODEWORD_TABLE ={
    // 0
    new int[] {
                BLACK_BLACK,
                BLACK_BLACK,
                BLACK_TALLER,
                BLACK_TALLER},

    // 1
    new int[] {
                BLACK_BLACK,
                BLACK_DESCENDER,
                BLACK_ASCENDER,
                BLACK_TALLER},

    // 2
    new int[] {
                BLACK_BLACK,
                BLACK_DESCENDER,
                BLACK_TALLER,
                BLACK_ASCENDER},

    // 3
    new int[] {
                BLACK_DESCENDER,
                BLACK_BLACK,
                BLACK_ASCENDER,
                BLACK_TALLER},

    // 4
    new int[] {
                BLACK_DESCENDER,
                BLACK_BLACK,
                BLACK_TALLER,
                BLACK_ASCENDER},

    // 5
    new int[] {
                BLACK_DESCENDER,
                BLACK_DESCENDER,
                BLACK_ASCENDER,
                BLACK_ASCENDER},

    // 6
    new int[] {
                BLACK_BLACK,
                BLACK_ASCENDER,
                BLACK_DESCENDER,
                BLACK_TALLER},

    // 7
    new int[] {
                BLACK_BLACK,
                BLACK_TALLER,
                BLACK_BLACK,
                BLACK_TALLER},

    // 8
    new int[] {
                BLACK_BLACK,
                BLACK_TALLER,
                BLACK_DESCENDER,
                BLACK_ASCENDER},

    // 9
    new int[] {
                BLACK_DESCENDER,
                BLACK_ASCENDER,
                BLACK_BLACK,
                BLACK_TALLER},

    // 10
    new int[] {
                BLACK_DESCENDER,
                BLACK_ASCENDER,
                BLACK_DESCENDER,
                BLACK_ASCENDER},

    // 11
    new int[] {
                BLACK_DESCENDER,
                BLACK_TALLER,
                BLACK_BLACK,
                BLACK_ASCENDER},

    // 12
    new int[] {
                BLACK_BLACK,
                BLACK_ASCENDER,
                BLACK_TALLER,
                BLACK_DESCENDER},

    // 13
    new int[] {
                BLACK_BLACK,
                BLACK_TALLER,
                BLACK_ASCENDER,
                BLACK_DESCENDER},

    // 14
    new int[] {
                BLACK_BLACK,
                BLACK_TALLER,
                BLACK_TALLER,
                BLACK_BLACK},

    // 15
    new int[] {
                BLACK_DESCENDER,
                BLACK_ASCENDER,
                BLACK_ASCENDER,
                BLACK_DESCENDER},

    // 16
    new int[] {
                BLACK_DESCENDER,
                BLACK_ASCENDER,
                BLACK_TALLER,
                BLACK_BLACK},

    // 17
    new int[] {
                BLACK_DESCENDER,
                BLACK_TALLER,
                BLACK_ASCENDER,
                BLACK_BLACK},

    // 18
    new int[] {
                BLACK_ASCENDER,
                BLACK_BLACK,
                BLACK_DESCENDER,
                BLACK_TALLER},

    // 19
    new int[] {
                BLACK_ASCENDER,
                BLACK_DESCENDER,
                BLACK_BLACK,
                BLACK_TALLER},

    // 20
    new int[] {
                BLACK_ASCENDER,
                BLACK_DESCENDER,
                BLACK_DESCENDER,
                BLACK_ASCENDER},

    // 21
    new int[] {
                BLACK_TALLER,
                BLACK_BLACK,
                BLACK_BLACK,
                BLACK_TALLER},

    // 22
    new int[] {
                BLACK_TALLER,
                BLACK_BLACK,
                BLACK_DESCENDER,
                BLACK_ASCENDER},

    // 23
    new int[] {
                BLACK_TALLER,
                BLACK_DESCENDER,
                BLACK_BLACK,
                BLACK_ASCENDER},

    // 24
    new int[] {
                BLACK_ASCENDER,
                BLACK_BLACK,
                BLACK_TALLER,
                BLACK_DESCENDER},

    // 25
    new int[] {
                BLACK_ASCENDER,
                BLACK_DESCENDER,
                BLACK_ASCENDER,
                BLACK_DESCENDER},

    // 26
    new int[] {
                BLACK_ASCENDER,
                BLACK_DESCENDER,
                BLACK_TALLER,
                BLACK_BLACK},

    // 27
    new int[] {
                BLACK_TALLER,
                BLACK_BLACK,
                BLACK_ASCENDER,
                BLACK_DESCENDER},

    // 28
    new int[] {
                BLACK_TALLER,
                BLACK_BLACK,
                BLACK_TALLER,
                BLACK_BLACK},

    // 29
    new int[] {
                BLACK_TALLER,
                BLACK_DESCENDER,
                BLACK_ASCENDER,
                BLACK_BLACK},

    // 30
    new int[] {
                BLACK_ASCENDER,
                BLACK_ASCENDER,
                BLACK_DESCENDER,
                BLACK_DESCENDER},

    // 31
    new int[] {
                BLACK_ASCENDER,
                BLACK_TALLER,
                BLACK_BLACK,
                BLACK_DESCENDER},

    // 32
    new int[] {
                BLACK_ASCENDER,
                BLACK_TALLER,
                BLACK_DESCENDER,
                BLACK_BLACK},

    // 33
    new int[] {
                BLACK_TALLER,
                BLACK_ASCENDER,
                BLACK_BLACK,
                BLACK_DESCENDER},

    // 34
    new int[] {
                BLACK_TALLER,
                BLACK_ASCENDER,
                BLACK_DESCENDER,
                BLACK_BLACK},

    // 35
    new int[] {
                BLACK_TALLER,
                BLACK_TALLER,
                BLACK_BLACK,
                BLACK_BLACK}
    };

    // --------------
    // 构造函数
    // --------------
    public AlphanumericBarcode()
    {
        // putCodewordIntoModSeq passes these ratios unchanged to BarElement. Ascender and
        // descender bars share one ratio, and tracker bars take half of it.
        this.encodingType     = 39;
        this.heightWidthRatio          = 7.40f;
        this.intervalWidthRatio           = 1.24f;
        this.ascenderFullRatio           = 0.666666f;
        this.descenderFullRatio          = 0.666666f;
        this.trackFullRatio            = 0.333333f;
        this.checksumMode      = ModeForced;
        this.quietZoneMode     = ModeAuto;
        this.bearerBarMode       = ModeDisabled;
        this.hriMode    = ModeAuto;

        // internal spacing
        this.defaultQuietZone        = 2;

        // external spacing
        this.defaultBearerBar          = 0;
    }

    /// <summary>
    /// Accepts only the ASCII codes of '0'..'9' and 'A'..'Z'; lowercase letters and every other
    /// value are rejected.
    /// </summary>
    protected override bool validate(int aCharVal)
    {
        return ( aCharVal >= (int) '0'
                && aCharVal <= (int) '9')
                || (aCharVal >= (int) 'A'
                && aCharVal <= (int) 'Z');
    }

    /// <summary>
    /// Unlike the numeric encoders in this namespace, the filtered sequence is returned with no
    /// length check, so a sequence of any length passes this step.
    /// </summary>
    public sealed override int[] validate(int[] srcValSeq)
    {
        return Barcodes3.BarcodeMessage.filterFunctionCharacter(srcValSeq);
    }

    public override int[] convertCodeword(Barcodes3.BarcodeMessage userInput)
    {
        return userInput.getValidMsgValSeq(true);
    }

    /// <summary>
    /// Treats each character as a value n from 0 to 35 (the digit value, or the letter position
    /// plus 10). For each character it adds a column (n+1)%6 to csA and a row n/6+1 to csB.
    /// Characters outside 0-9 and A-Z add nothing. The result is a new array, one longer than the
    /// input, with the check character last.
    /// </summary>
    public sealed override int[] appendCheckSum(int[] codewordSeq)
    {
        int len = codewordSeq.Length;

        // 对原始数据序列求和
        int csA = 0, csB = 0;
        int aCharVal;

        for (int index = 0; index < len; ++index)
        {
            // Reads from the end of the sequence. Because only sums are kept, the reading order
            // has no effect on the result.
            aCharVal = codewordSeq[len - 1 - index];
            if (aCharVal >= (int) '0' && aCharVal <= (int) '9')
            {
                // For a digit n, (n+1)%6 is its column (0 stands for column 6) and n/6+1 is its
                // row. For example, '7' adds 2 to csA and 2 to csB.
                csA += ((aCharVal - (int) '0' + 1) % 6);
                csB += (((aCharVal - (int) '0') / 6) + 1);
            }
            else if (aCharVal >= (int) 'A' && aCharVal <= (int) 'Z')
            {
                // Letters use the same formulas with n equal to the letter position plus 10. For
                // 'A', the column is (10+1)%6 = 5 and the row is 10/6+1 = 2.
                csA += ((aCharVal - (int) 'A' + 11) % 6);
                csB += (((aCharVal - (int) 'A' + 10) / 6) + 1);
            }
        }

        csA %= 6;
        csB %= 6;
        // A remainder of 0 means the sixth row or column, so it becomes 6. This keeps both values
        // in 1..6 and the index below in 0..35.
        csA = (csA == 0) ? 6 : csA;
        csB = (csB == 0) ? 6 : csB;

        // 产生附加校验数据序列，追加至原始数据序列的后面
        int[] appendedCodewordSeq = new int[codewordSeq.Length + 1];
        // The row and column select one of the 36 characters. For the message "1A", csA = 2+5 = 7,
        // which reduces to 1, and csB = 1+2 = 3. The index is then (3-1)*6 + 1-1 = 12, which is
        // the letter 'C'.
        appendedCodewordSeq[codewordSeq.Length] = SUPP_CHARSET[(csB - 1) * 6 + csA - 1];
        // Copies the original characters in front of the check character, which is already in the
        // last slot.
        System.Array.Copy(codewordSeq, 0, appendedCodewordSeq, 0, codewordSeq.Length);

        return appendedCodewordSeq;
    }

    /// <summary>
    /// Allocates exactly countModules elements, then writes the start bar, four bars per recognised
    /// character and the stop bar. Each putCodewordIntoModSeq call returns the next free index, and
    /// that index is passed into the following call.
    /// </summary>
    public override BarElement[] translate(int[] codewordSeq)
    {
        BarElement[] modSeq = new BarElement[countModules(codewordSeq)];

        // Each slot gets its own BarElement before any setter runs, because putCodewordIntoModSeq
        // only modifies elements that already exist.
        for (int index = 0; index < modSeq.Length; ++index)
        {
            modSeq[index] = new BarElement();
        }

        int modSeqIndex = 0;
        modSeqIndex = putCodewordIntoModSeq(modSeq,
                                              modSeqIndex,
                                              START_CODEWORD,
                                              false);

        for (int index = 0; index < codewordSeq.Length; index++)
        {
            if (codewordSeq[index] >= (int) '0' && codewordSeq[index] <= (int) '9')
            {
                // Digits map directly to table rows 0..9.
                int n = codewordSeq[index] - (int) '0';

                modSeqIndex = putCodewordIntoModSeq(modSeq,
                                                      modSeqIndex,
                                                      CODEWORD_TABLE[n],
                                                      false);
            }
            else if (codewordSeq[index] >= (int) 'A' && codewordSeq[index] <= (int) 'Z')
            {
                // Letters follow the digits in the table, so 'A' is row 10 and 'Z' is row 35.
                int n = codewordSeq[index] - (int) 'A' + 10;

                modSeqIndex = putCodewordIntoModSeq(modSeq,
                                                      modSeqIndex,
                                                      CODEWORD_TABLE[n],
                                                      false);
            }
        }

        // The stop bar is passed with end = true so that its last bar gets no trailing interval.
        // The returned index is not needed after this call.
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

        // Example: a five-character sequence gives 1 + 1 + 4*5 = 22 bar elements.
        int modSeqLen = START_CODEWORD.Length + STOP_CODEWORD.Length;

        modSeqLen += (BARS_PER_CHARACTER * codewordSeq.Length);

        return modSeqLen;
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
        // Writes one bar per entry of codeword, starting at index, and returns the index just past
        // the last bar written. The caller must size modSeq so that every entry fits.
        int modSeqIndex = index;

        for (int position = 0; position < codeword.Length; position++)
        {
            modSeq[modSeqIndex].setType(BarElement.TYPE_BAR);

            // Full-height entries get the full extended type, and ascender and descender entries
            // get their configured ratio. Every other value becomes a tracker bar.
            if (codeword[position] == BLACK_TALLER)
            {
                modSeq[modSeqIndex].setTypeEx(BarElement.TYPEEX_FULL);
            }
            else if (codeword[position] == BLACK_ASCENDER)
            {
                modSeq[modSeqIndex].setAscender(
                        this.ascenderFullRatio);
            }
            else if (codeword[position] == BLACK_DESCENDER)
            {
                modSeq[modSeqIndex].setDescender(
                        this.descenderFullRatio);
            }
            else
            {
                // 此种情况为BLACK_BLACK
                modSeq[modSeqIndex].setTracker(
                        this.trackFullRatio);
            }

            // All bars are one module wide; only their height differs from state to state.
            modSeq[modSeqIndex].setModuleWidth(
                                NARROW_SIGN_WIDTH);

            // An interval follows every bar except the final bar of the codeword marked as end, so
            // the symbol does not finish with a gap.
            modSeq[modSeqIndex].setInterval(
                            (position < codeword.Length - 1
                                || !end) ?
                                            true : false);
            modSeqIndex++;
        }

        return modSeqIndex;
    }

    /// <summary>
    /// Builds one text line holding msgSeqVal as given, placed textMarginInPixel away. No check
    /// character is added here, unlike the numeric encoders in this namespace.
    /// </summary>
    public override Barcode2.TextSymbol[] convertToHRI(int[] msgSeqVal, bool hasChecksum)
    {
        Barcode2.TextSymbol[] printInfo = new Barcode2.TextSymbol[1];
        printInfo[0] = new Barcode2.TextSymbol();
        printInfo[0].textStr = Text.TextConverter.convertToString(msgSeqVal);
        printInfo[0].distanceY = textMarginInPixel;

        return printInfo;
    }
}
}
