/*
 * Stores an unsigned 128-bit integer as eight 16-bit words, most significant first, and does
 * arithmetic on it for checksum code. Values are built from a long or from a decimal or
 * hexadecimal string, and decimal parsing itself runs through Multiply and Add. Add and Subtract
 * wrap around at 128 bits, and Multiply yields zero when the product does not fit. div and mod
 * divide by a plain int using long division from the top word down.
 */
namespace Checksum
{
    using System;

    internal class FixedBigInteger
    {
        /// <summary>
        /// Number of 16-bit words; words[0] is the most significant and words[Size - 1] the least.
        /// </summary>
        private static int Size = 8;
        private static int TypeInvalid = 0;
        private static int TypeDecimal = 1;
        private static int TypeHex = 2;
        private int sign;
        private long[] words;

        public FixedBigInteger()
        {
            this.sign = 0;
            if (this.words == null)
            {
                this.words = new long[Size];
            }
            this.clear();
        }

        /// <summary>
        /// Detects decimal or hexadecimal from the characters. An empty string, or one with any
        /// other character, leaves the value zero.
        /// </summary>
        public FixedBigInteger(string str)
        {
            this.sign = 0;
            if (this.words == null)
            {
                this.words = new long[Size];
            }
            this.clear();
            int length = str.Length;
            if (length != 0)
            {
                int type = this.getNumberType(str);
                if (type != TypeInvalid)
                {
                    this.parse(str, type);
                }
            }
        }

        /// <summary>
        /// Parses in the requested base unless the string holds hex letters and decimal was
        /// requested; in that case the value stays zero. A string of digits only can be read as
        /// hex, so "123" with the hex type gives 0x123.
        /// </summary>
        public FixedBigInteger(string str, int sysType)
        {
            this.sign = 0;
            if (this.words == null)
            {
                this.words = new long[Size];
            }
            this.clear();
            int length = str.Length;
            if (length != 0)
            {
                int type = this.getNumberType(str);
                if ((type != TypeInvalid) && ((type != TypeHex) || (sysType != TypeDecimal)))
                {
                    this.parse(str, sysType);
                }
            }
        }

        /// <summary>
        /// Splits the long into four 16-bit words in the low half. Example: 0x12345 gives words[7]
        /// = 0x2345 and words[6] = 0x1. The shifts are arithmetic, but masking keeps each word
        /// within 16 bits.
        /// </summary>
        public FixedBigInteger(long val)
        {
            this.sign = 0;
            if (this.words == null)
            {
                this.words = new long[Size];
            }
            this.clear();
            this.words[Size - 1] = val & 0xffffL;
            this.words[Size - 2] = (val >> 0x10) & 0xffffL;
            this.words[Size - 3] = (val >> 0x20) & 0xffffL;
            this.words[Size - 4] = (val >> 0x30) & 0xffffL;
        }

        private void parse(string str, int type)
        {
            // Upper-casing lets the hex branch see only 'A' to 'F'.
            str = str.ToUpper();
            if (type == TypeDecimal)
            {
                // Decimal: repeatedly multiplies by ten and adds the next digit, so "42" goes 0 to
                // 4 to 42.
                FixedBigInteger num = new FixedBigInteger();
                FixedBigInteger ten = new FixedBigInteger();
                ten.words[Size - 1] = 10L;
                for (int i = 0; i < str.Length; i++)
                {
                    num = Multiply(num, ten);
                    num = Add(num, new FixedBigInteger((long) (str[i] - '0')));
                }
                for (int j = 0; j < Size; j++)
                {
                    this.words[j] = num.words[j];
                }
            }
            else if (type == TypeHex)
            {
                // Hex: reads digits from the right, four per word, filling words from the least
                // significant upward. "1A2B3" puts 0xA2B3 in words[7] and 1 in words[6]. After 32
                // digits, any further leading digits are dropped.
                int index = Size - 1;
                for (int k = 0; k < str.Length; k++)
                {
                    int digit = this.hexDigitValue(str[(str.Length - k) - 1]);
                    this.words[index] += digit << ((k % 4) * 4);
                    if ((k % 4) == 3)
                    {
                        if (index == 0)
                        {
                            return;
                        }
                        index--;
                    }
                }
            }
        }

        private int hexDigitValue(char c1)
        {
            if ((c1 >= '0') && (c1 <= '9'))
            {
                return (c1 - '0');
            }
            if ((c1 >= 'A') && (c1 <= 'F'))
            {
                return ((c1 - 'A') + 10);
            }
            if ((c1 >= 'a') && (c1 <= 'f'))
            {
                return ((c1 - 'A') + 10);
            }
            return 0;
        }

        private void clear()
        {
            for (int i = 0; i < Size; i++)
            {
                this.words[i] = 0L;
            }
        }

        /// <summary>
        /// Digits only give decimal, and any A to F or a to f makes it hex. Any other character
        /// makes it invalid at once.
        /// </summary>
        private int getNumberType(string str)
        {
            int type = TypeDecimal;
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                if ((ch < '0') || (ch > '9'))
                {
                    type = TypeHex;
                    if (((ch < 'A') || (ch > 'F')) && ((ch < 'a') || (ch > 'f')))
                    {
                        return TypeInvalid;
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// Prints "0x" ("-0x" for a negative sign), then all 32 hex digits in upper case, four per
        /// word with leading zeros.
        /// </summary>
        public string toString()
        {
            string str = (this.sign >= 0) ? "0x" : "-0x";
            for (int i = 0; i < Size; i++)
            {
                long digit = (this.words[i] & 61440L) >> 12;
                char ch = (digit < 10L) ? ((char) (0x30L + digit)) : ((char) ((0x41L + digit) - 10L));
                str = str + ch;
                digit = (this.words[i] & 3840L) >> 8;
                ch = (digit < 10L) ? ((char) (0x30L + digit)) : ((char) ((0x41L + digit) - 10L));
                str = str + ch;
                digit = (this.words[i] & 240L) >> 4;
                ch = (digit < 10L) ? ((char) (0x30L + digit)) : ((char) ((0x41L + digit) - 10L));
                str = str + ch;
                digit = this.words[i] & 15L;
                ch = (digit < 10L) ? ((char) (0x30L + digit)) : ((char) ((0x41L + digit) - 10L));
                str = str + ch;
            }
            return str;
        }

        public static FixedBigInteger Add(FixedBigInteger num1, FixedBigInteger num2)
        {
            FixedBigInteger result = new FixedBigInteger();
            long carry = 0L;
            // Adds word by word from the least significant with a 16-bit carry. A carry out of
            // words[0] is dropped, so the sum wraps modulo 2^128.
            for (int i = Size - 1; i > 0; i--)
            {
                long sum = (num1.words[i] + num2.words[i]) + carry;
                result.words[i] = sum & 0xffffL;
                carry = (sum >> 0x10) & 0xffffL;
            }
            long top = (num1.words[0] + num2.words[0]) + carry;
            result.words[0] = top & 0xffffL;
            return result;
        }

        public static FixedBigInteger Subtract(FixedBigInteger num1, FixedBigInteger num2)
        {
            FixedBigInteger result = new FixedBigInteger();
            long borrow = 0L;
            for (int i = Size - 1; i > 0; i--)
            {
                // A negative word difference borrows 0x10000 from the next word up. A borrow out
                // of words[0] wraps, so a smaller number minus a larger one gives its 128-bit
                // complement.
                long diff = (num1.words[i] - num2.words[i]) - borrow;
                result.words[i] = (diff >= 0L) ? diff : (diff + 0x10000L);
                borrow = (diff >= 0L) ? ((long) 0) : ((long) 1);
            }
            long top = (num1.words[0] - num2.words[0]) - borrow;
            result.words[0] = (top >= 0L) ? top : (top + 0x10000L);
            return result;
        }

        /// <summary>
        /// Compares magnitudes from the most significant word and returns 1, -1 or 0.
        /// </summary>
        public static int compare(FixedBigInteger num1, FixedBigInteger num2)
        {
            for (int i = 0; i < Size; i++)
            {
                if (num1.words[i] > num2.words[i])
                {
                    return 1;
                }
                if (num1.words[i] < num2.words[i])
                {
                    return -1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Schoolbook product over each pair of non-zero words. Word i has weight Size - 1 - i, so
        /// a pair's low half goes to index i + j - (Size - 1) and its high half one word higher. If
        /// that low index would be negative, or the high half would need a word above words[0], the
        /// whole result is zero.
        /// </summary>
        public static FixedBigInteger Multiply(FixedBigInteger num1, FixedBigInteger num2)
        {
            FixedBigInteger result = new FixedBigInteger();
            for (int i = 0; i < Size; i++)
            {
                if (num1.words[i] != 0L)
                {
                    for (int j = 0; j < Size; j++)
                    {
                        if (num2.words[j] != 0L)
                        {
                            if ((i + j) < (Size - 1))
                            {
                                return new FixedBigInteger();
                            }
                            FixedBigInteger partial = new FixedBigInteger();
                            long product = num1.words[i] * num2.words[j];
                            partial.words[(i + j) - (Size - 1)] = product & 0xffffL;
                            if (((i + j) < Size) && (product > 0xffffL))
                            {
                                return new FixedBigInteger();
                            }
                            if ((i + j) >= Size)
                            {
                                partial.words[(i + j) - Size] = (product >> 0x10) & 0xffffL;
                            }
                            result = Add(result, partial);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Long division by an int from the top word down: each step divides the current word plus
        /// the previous remainder shifted up 16 bits. num2 must be non-zero.
        /// </summary>
        public static FixedBigInteger div(FixedBigInteger num1, int num2)
        {
            FixedBigInteger result = new FixedBigInteger();
            int remainder = 0;
            for (int i = 0; i < Size; i++)
            {
                int word = (int) (num1.words[i] & 0xffffL);
                result.words[i] = (word + (remainder << 0x10)) / num2;
                remainder = (word + (remainder << 0x10)) % num2;
            }
            return result;
        }

        /// <summary>
        /// Same long division as div, but keeps only the remainder.
        /// </summary>
        public static int mod(FixedBigInteger num1, int num2)
        {
            int remainder = 0;
            for (int i = 0; i < Size; i++)
            {
                int word = (int) (num1.words[i] & 0xffffL);
                remainder = (word + (remainder << 0x10)) % num2;
            }
            return remainder;
        }

        /// <summary>
        /// Returns one 16-bit word; index 0 is the most significant.
        /// </summary>
        public int getInt(int idx)
        {
            return (int) (this.words[idx] & 0xffffL);
        }
    }
}
