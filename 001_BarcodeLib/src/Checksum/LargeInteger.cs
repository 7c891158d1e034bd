/*
 * Does fixed-width unsigned arithmetic on 256 bits, stored as sixteen 16-bit words with words[0]
 * the most significant. Values come from a decimal or hex string, a long, a 256-entry bit array or
 * a copy. Add, Subtract and Multiply work word by word with carries. Divide and Remainder convert
 * to bit arrays through ToBits, run binary long division with CompareBits and SubtractBits, and
 * convert back through the bit-array constructor. Every static operation returns a new instance.
 * The sign field is only copied and printed; no arithmetic reads it.
 */
using System;

namespace Checksum
{
    class LargeInteger
    {
        /// <summary>
        /// All array and loop bounds derive from this count, which makes bit arrays 256 entries
        /// long.
        /// </summary>
        private static  int WordCount = 16;
        private static  int InvalidSystem = 0;
        private static  int DecimalSystem = 1;
        private static  int HexSystem = 2;

        private  int sign   = 0;
        /// <summary>
        /// Only the low 16 bits of each element are meaningful; a long lets sums and products of
        /// two words fit before masking.
        /// </summary>
        private  long[] words = null;

        public LargeInteger()
        {
            sign   = 0;

            if (words == null)
            {
                words = new long[WordCount];
            }

            Clear();
        }

        /// <summary>
        /// Picks the base from the characters. Digits only means decimal, and any A-F or a-f makes
        /// the whole string hex. Anything else, including a minus sign or spaces, leaves zero. So
        /// "10" becomes ten, while "1A" becomes 26.
        /// </summary>
        public LargeInteger(String str)
        {
            sign   = 0;

            if (words == null)
            {
                words = new long[WordCount];
            }

            Clear();

            int len = str.Length;

            if (len == 0)
            {
                return;
            }

            int sysType = DetectNumberSystem(str);

            if (sysType == InvalidSystem)
            {
                return;
            }

            Parse(str, sysType);
        }

        /// <summary>
        /// Parses in the requested base, except that a string with hex letters requested as decimal
        /// stays zero. Digit-only input may be read as hex, so "10" gives 16, and a sysType other
        /// than DecimalSystem or HexSystem leaves zero.
        /// </summary>
        public LargeInteger(String str, int sysType)
        {
            sign   = 0;

            if (words == null)
            {
                words = new long[WordCount];
            }

            Clear();

            int len = str.Length;

            if (len == 0)
            {
                return;
            }

            int sType = DetectNumberSystem(str);

            if (sType == InvalidSystem)
            {
                return;
            }

            if (sType == HexSystem && sysType == DecimalSystem)
            {
                return;
            }

            Parse(str, sysType);
        }

        /// <summary>
        /// Splits the low 64 bits into the last four words: 0x12345 gives words[15] = 0x2345 and
        /// words[14] = 1. A negative long keeps its two's-complement bits, so -1 becomes 2^64 - 1.
        /// </summary>
        public LargeInteger(long val)
        {
            sign   = 0;

            if (words == null)
            {
                words = new long[WordCount];
            }

            Clear();

            words[WordCount - 1] = val & 0xffff;
            words[WordCount - 2] = (val >> 16) & 0xffff;
            words[WordCount - 3] = (val >> 32) & 0xffff;
            words[WordCount - 4] = (val >> 48) & 0xffff;
        }

        /// <summary>
        /// Reads 256 entries, most significant bit first, with each nonzero entry taken as a 1;
        /// this is the inverse of ToBits. Any other length leaves zero.
        /// </summary>
        public LargeInteger(byte[] bitStream)
        {
            sign = 0;

            if (words == null)
            {
                words = new long[WordCount];
            }

            Clear();

            if (bitStream.Length != WordCount * 16)
            {
                return;
            }

            for (int i = 0; i < WordCount; i++)
            {
                long v = 0;

                for (int j = 0; j < 16; j++)
                {
                    v <<= 1;

                    if (bitStream[i * 16 + j] != 0)
                    {
                        v++;
                    }
                }

                words[i] = v & 0xffff;
            }
        }                

        public LargeInteger(LargeInteger num)
        {
            sign   = 0;

            if (words == null)
            {
                words = new long[WordCount];
            }

            Clear();

            this.sign = num.sign;

            System.Array.Copy(num.words, 0, words, 0, words.Length);
        }

        private void Parse(String str, int sysType)
        {
            str = str.ToUpper();

            if (sysType == DecimalSystem)
            {
                // Accumulates sum = sum * 10 + digit; for "123" this goes 0, 1, 12, 123. Multiply
                // yields zero on a product beyond 256 bits, so so large a string does not give a
                // truncated value.
                LargeInteger sum  = new LargeInteger();
                LargeInteger unit = new LargeInteger();

                unit.words[WordCount - 1] = 10;

                for (int i = 0; i < str.Length; i++)
                {
                    sum = Multiply(sum, unit);

                    sum = Add(sum, new LargeInteger(str[i] - '0'));
                }

                for (int i = 0; i < WordCount; i++)
                {
                    words[i] = sum.words[i];
                }
            }
            else if (sysType == HexSystem)
            {
                // Takes hex digits from the right, four per word, each shifted into its nibble.
                // For "1ABCD", D, C, B and A fill words[15] as 0xABCD, and 1 goes to words[14].
                // Digits beyond the 64th are dropped.
                int j = WordCount - 1;

                for (int i = 0; i < str.Length; i++)
                {
                    int v = HexDigitValue(str[str.Length - i - 1]);

                    words[j] += v << ((i % 4) * 4);

                    if (i % 4 == 3)
                    {
                        if (j == 0)
                        {
                            return;
                        }

                        j--;
                    }
                }
            }
        }

        private int HexDigitValue(char ch)
        {
            if (ch >= '0' && ch <= '9')
            {
                return ch - '0';
            }
            else if (ch >= 'A' && ch <= 'F')
            {
                return ch - 'A' + 10;
            }
            else if (ch >= 'a' && ch <= 'f')
            {
                return ch - 'A' + 10;
            }

            return 0;
        }
        
        private void Clear()
        {
            for (int i = 0; i < WordCount; i++)
            {
                words[i] = 0;
            }
        }

        /// <summary>
        /// Returns DecimalSystem for all-digit or empty input and HexSystem when at least one A-F
        /// or a-f appears. It returns InvalidSystem at the first other character.
        /// </summary>
        private int DetectNumberSystem(String str)
        {
            int type = DecimalSystem;

            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];

                if (ch < '0' || ch > '9')
                {
                    type = HexSystem;

                    if (ch < 'A' || (ch > 'F' && ch < 'a') || ch > 'f')
                    {
                        return InvalidSystem;
                    }
                }
            }

            return type;
        }

        /// <summary>
        /// Always prints 64 upper-case hex digits after "0x", leading zeros included, so 255 prints
        /// 62 zeros then FF. A sign below zero adds "-" in front.
        /// </summary>
        public String toString()
        {
            String sRet = sign < 0 ? "-0x" : "0x";

            for (int i = 0; i < WordCount; i++)
            {
                long num;

                num = (words[i] & 0xF000) >> 12;
                sRet += (char) (num < 10 ? '0' + num : 'A' + num - 10);

                num = (words[i] & 0x0F00) >> 8;
                sRet += (char) (num < 10 ? '0' + num : 'A' + num - 10);

                num = (words[i] & 0x00F0) >> 4;
                sRet += (char) (num < 10 ? '0' + num : 'A' + num - 10);

                num = words[i] & 0x000F;
                sRet += (char) (num < 10 ? '0' + num : 'A' + num - 10);
            }

            return sRet;
        }

        /// <summary>
        /// Adds from words[15] upward, carrying the bits above 16; the carry out of words[0] is
        /// dropped, so results wrap modulo 2^256. For example, 0xFFFF + 1 leaves words[15] at 0 and
        /// carries 1 into words[14].
        /// </summary>
        public static LargeInteger Add(LargeInteger num1, LargeInteger num2)
        {
            LargeInteger num = new LargeInteger();
            long nCarry = 0;

            for (int i = WordCount - 1; i > 0; i--)
            {
                long nSum = num1.words[i] + num2.words[i] + nCarry;

                num.words[i] = nSum & 0xffff;
                nCarry    = (nSum >> 16) & 0xffff;
            }

            long val = num1.words[0] + num2.words[0] + nCarry;

            num.words[0] = val & 0xffff;

            return num;
        }

        /// <summary>
        /// Borrows 0x10000 from the next higher word when a word goes negative: 0x10000 - 1 gives
        /// words[15] = 0xFFFF and words[14] = 0. The borrow out of words[0] is dropped, so num1
        /// &lt; num2 wraps to 2^256 minus the difference.
        /// </summary>
        public static LargeInteger Subtract(LargeInteger num1, LargeInteger num2)
        {
            LargeInteger num = new LargeInteger();
            long nCarry = 0;

            for (int i = WordCount - 1; i > 0; i--)
            {
                long sum = num1.words[i] - num2.words[i] - nCarry;

                num.words[i] = (sum >= 0 ? sum : sum + 0x10000);
                nCarry    = (sum >= 0 ? 0 : 1);
            }

            long val = num1.words[0] - num2.words[0] - nCarry;

            num.words[0] = (val >= 0 ? val : val + 0x10000);

            return num;
        }

        public static int compare(LargeInteger num1, LargeInteger num2)
        {
            for (int i = 0; i < WordCount; i++)
            {
                if (num1.words[i] > num2.words[i])
                {
                    return 1;
                }
                else if (num1.words[i] < num2.words[i])
                {
                    return -1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Multiplies every nonzero word pair: words i and j give val at index i + j - 15, with its
        /// high 16 bits at i + j - 16. If that index would fall below 0, or the pair lands at
        /// words[0] with val above 0xFFFF, the result is zero rather than truncated. For 3 * 5,
        /// both operands sit at index 15, so 15 is placed at index 15.
        /// </summary>
        public static LargeInteger Multiply(LargeInteger num1, LargeInteger num2)
        {
            LargeInteger num = new LargeInteger();

            for (int i = 0; i < WordCount; i++)
            {
                if (num1.words[i] != 0)
                {
                    for (int j = 0; j < WordCount; j++)
                    {
                        if (num2.words[j] != 0)
                        {
                            if (i + j < WordCount - 1)
                            {
                                return new LargeInteger();
                            }

                            LargeInteger sum = new LargeInteger();
                            long val = num1.words[i] * num2.words[j];

                            sum.words[i + j - (WordCount - 1)] = val & 0xffff;

                            if (i + j < WordCount && val > 0xffff)
                            {
                                return new LargeInteger();
                            }

                            if (i + j >= WordCount)
                            {
                                sum.words[i + j - WordCount] = (val >> 16) & 0xffff;
                            }

                            num = Add(num, sum);
                        }
                    }
                }
            }

            return num;
        }

        /// <summary>
        /// Divides from the most significant word, carrying each remainder into the next word as
        /// its upper 16 bits. For 0x10005 / 10, words[14] gives 0 rem 1, then 65541 / 10 gives 6554
        /// rem 1. num2 must be nonzero, and remainder &lt;&lt; 16 must fit an int, which holds
        /// while num2 is at most 32768.
        /// </summary>
        public static LargeInteger DivideByScalar(LargeInteger num1, int num2)
        {
            LargeInteger num = new LargeInteger();
            int bits = 0;

            for (int i = 0; i < WordCount; i++)
            {
                int val = (int)(num1.words[i] & 0xffff) + (bits << 16);

                num.words[i] = val / num2;
                bits      = val % num2;
            }

            return num;
        }

        /// <summary>
        /// Runs the same loop as DivideByScalar but keeps only the final remainder, so 123 mod 10
        /// gives 3; the same limits on num2 apply.
        /// </summary>
        public static int RemainderByScalar(LargeInteger num1, int num2)
        {
            LargeInteger num = new LargeInteger();
            int mod = 0;

            for (int i = 0; i < WordCount; i++)
            {
                int val = (int)(num1.words[i] & 0xffff) + (mod << 16);

                num.words[i] = val / num2;
                mod       = val % num2;
            }

            return mod;
        }

        /// <summary>
        /// Performs binary long division on bit arrays. i and j index the leading 1 of the running
        /// remainder and of num2. Each pass aligns num2's leading bit with the remainder's, shifts
        /// it one place right if too large, sets the quotient bit and subtracts. The loop ends when
        /// the remainder is shorter than num2, or equally long but smaller. For 9 / 3, 12 exceeds
        /// 9, so 6 is subtracted, leaving 3 and quotient bit 2; then 3 is subtracted, setting bit
        /// 1, for a quotient of 3.
        /// </summary>
        public static LargeInteger Divide(LargeInteger num1, LargeInteger num2)
        {
            if (compare(num1, num2) == -1)
            {
                return new LargeInteger(0);
            }

            if (compare(num1, num2) == 0)
            {
                return new LargeInteger(1);
            }

            byte[] temp1 = ToBits(num1);
            byte[] temp2 = ToBits(num2);

            int i = 0;

            for (; i < temp1.Length; i++)
            {
                if (temp1[i] != 0)
                {
                    break;
                }
            }

            int j = 0;

            for (; j < temp2.Length; j++)
            {
                if (temp2[j] != 0)
                {
                    break;
                }
            }

            byte[] big   = new byte[WordCount * 16];
            byte[] quo   = new byte[WordCount * 16];

            while (i <= j)
            {
                for (int k = 0; k < big.Length; k++)
                {
                    big[k] = 0;
                }

                for (int k = 0; k < temp2.Length - j; k++)
                {
                    big[i + k] = temp2[j + k];
                }

                if (CompareBits(temp1, big) == -1)
                {
                    if (i == j)
                    {
                        break;
                    }

                    for (int k = 0; k < big.Length; k++)
                    {
                        big[k] = 0;
                    }

                    for (int k = 0; k < temp2.Length - j; k++)
                    {
                        big[i + k + 1] = temp2[j + k];
                    }

                    // With the shift reduced to j - i - 1, the quotient bit sits at quo.Length - 1
                    // - (j - i - 1), which simplifies to this index.
                    quo[quo.Length + i - j] = 1;
                }
                else
                {
                    quo[quo.Length - 1 + i - j] = 1;
                }

                // big never exceeds temp1 here, so the result stays nonnegative. A zero remainder
                // makes i reach 256, which ends the loop.
                temp1 = SubtractBits(temp1, big);

                i = 0;

                for (; i < temp1.Length; i++)
                {
                    if (temp1[i] != 0)
                    {
                        break;
                    }
                }
            }

            return new LargeInteger(quo);
        }


        /// <summary>
        /// Runs the same division as Divide without collecting quotient bits; whatever is left in
        /// temp1 is the remainder. For 13 mod 3, 12 is subtracted and 1 remains.
        /// </summary>
        public static  LargeInteger Remainder(LargeInteger num1, LargeInteger num2)
        {
            if (compare(num1, num2) == -1)
            {
                return new LargeInteger(num1);
            }

            if (compare(num1, num2) == 0)
            {
                return new LargeInteger(0);
            }

            byte[] temp1 = ToBits(num1);
            byte[] temp2 = ToBits(num2);

            int i = 0;

            for (; i < temp1.Length; i++)
            {
                if (temp1[i] != 0)
                {
                    break;
                }
            }

            int j = 0;

            for (; j < temp2.Length; j++)
            {
                if (temp2[j] != 0)
                {
                    break;
                }
            }

            byte[] big = new byte[WordCount * 16];

            while (i <= j)
            {
                for (int k = 0; k < big.Length; k++)
                {
                    big[k] = 0;
                }

                for (int k = 0; k < temp2.Length - j; k++)
                {
                    big[i + k] = temp2[j + k];
                }

                if (CompareBits(temp1, big) == -1)
                {
                    if (i == j)
                    {
                        break;
                    }

                    for (int k = 0; k < big.Length; k++)
                    {
                        big[k] = 0;
                    }

                    for (int k = 0; k < temp2.Length - j; k++)
                    {
                        big[i + k + 1] = temp2[j + k];
                    }
                }

                temp1 = SubtractBits(temp1, big);

                i = 0;
                for (; i < temp1.Length; i++)
                {
                    if (temp1[i] != 0)
                    {
                        break;
                    }
                }
            }

            return new LargeInteger(temp1);
        }

        /// <summary>
        /// Compares from the most significant bit, which orders equal-length bit arrays
        /// numerically.
        /// </summary>
        private static int CompareBits(byte[] temp1, byte[] temp2)
        {
            for (int i = 0; i < temp1.Length; i++)
            {
                if (temp1[i] > temp2[i])
                {
                    return 1;
                }
                else if (temp1[i] < temp2[i])
                {
                    return -1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Subtracts from the least significant end with a one-bit borrow. Callers pass temp1 &gt;=
        /// temp2, so no borrow remains past index 0.
        /// </summary>
        private static byte[] SubtractBits(byte[] temp1, byte[] temp2)
        {
            byte[] temp  = new byte[temp1.Length];
            byte   carry = 0;

            for (int i = 0; i < temp1.Length; i++)
            {
                int j = (temp1.Length - 1 - i);

                if (temp1[j] > temp2[j] + carry)
                {
                    temp[j] = 1;
                }
                else if (temp1[j] == temp2[j] + carry)
                {
                    temp[j] = 0;
                    carry   = 0;
                }
                else
                {
                    temp[j] = (byte) (temp1[j] + 2 - temp2[j] - carry);
                    carry   = 1;
                }
            }

            return temp;
        }

        /// <summary>
        /// Expands each word into 16 entries, most significant bit first, so index 0 is bit 255.
        /// </summary>
        private static byte[] ToBits(LargeInteger num)
        {
            byte[] temp = new byte[WordCount * 16];

            for (int i = 0; i < WordCount; i++)
            {
                long word = num.words[i];

                for (int j = 0; j < 16; j++)
                {
                    temp[i * 16 + j] = (word & (0x8000 >> j)) != 0 ? (byte) 1 : (byte) 0;
                }
            }

            return temp;
        }

        public int getInt(int idx)
        {
            return (int) Low16Bits(words[idx]);
        }

        private static long Low16Bits(long value)
        {
            return value & 0xffff;
        }

        /// <summary>
        /// Rebuilds a long from words[12] to words[15] only, so bits above 64 are dropped, and
        /// values of 2^63 or more come out negative.
        /// </summary>
        public long longValue()
        {
            long val = 0;

            for (int i = WordCount - 4; i < WordCount; i++)
            {
                val = (val << 16) + getInt(i);
            }

            return val;
        }
    }
}
