/*
 * Computes Reed-Solomon check symbols over a finite field of gf elements. process first builds
 * exponent and logarithm tables from the reduction value pp. It then forms the generator
 * polynomial, either by multiplying out linear factors or by copying a stored coefficient table
 * chosen by the number of check symbols. Finally it divides the data symbols by that polynomial
 * with a shift register kept in the same array, right after the data. The caller supplies one
 * array holding the data followed by room for the check symbols.
 */
namespace Checksum
{
    internal class ReedSolomonEncoder
    {
        /// <summary>
        /// Stored generator coefficients, one table per check-symbol count, chosen by getGenerator;
        /// the leading 1 is not stored.
        /// </summary>
        private static int[] generator2 = new int[] { 3, 2 };
        private static int[] generator5 = new int[] { 31, 198, 63, 147, 116 };
        private static int[] generator6 = new int[] { 63, 1, 218, 32, 227, 38 };
        private static int[] generator7 = new int[] { 127, 122, 154, 164, 11, 68, 117 };
        private static int[] generator8 = new int[] { 255, 11, 81, 54, 239, 173, 200, 24 };
        private static int[] generator10 = new int[] { 216, 194, 159, 111, 199, 94, 95, 113, 157, 193 };
        private static int[] generator13 = new int[] { 137, 73, 227, 17, 177, 17, 52, 13, 46, 43, 83, 132, 120 };
        private static int[] generator14 = new int[] { 14, 54, 114, 70, 174, 151, 43, 158, 195, 127, 166, 210, 234, 163 };
        private static int[] generator15 = new int[] { 29, 196, 111, 163, 112, 74, 10, 105, 105, 139, 132, 151, 32, 134, 26 };
        private static int[] generator16 = new int[] { 59, 13, 104, 189, 68, 209, 30, 8, 163, 65, 41, 229, 98, 50, 36, 59 };
        private static int[] generator17 = new int[] { 119, 66, 83, 120, 119, 22, 197, 83, 249, 41, 143, 134, 85, 53, 125, 99, 79 };
        private static int[] generator18 = new int[] { 
            239, 251, 183, 113, 149, 175, 199, 215, 240, 220, 73, 82, 173, 75, 32, 67, 
            217, 146
         };
        private static int[] generator20 = new int[] { 
            152, 185, 240, 5, 111, 99, 6, 220, 112, 150, 69, 36, 187, 22, 228, 198, 
            121, 121, 165, 174
         };
        private static int[] generator22 = new int[] { 
            89, 179, 131, 176, 182, 244, 19, 189, 69, 40, 28, 137, 29, 123, 67, 253, 
            86, 218, 230, 26, 145, 245
         };
        private static int[] generator24 = new int[] { 
            122, 118, 169, 70, 178, 237, 216, 102, 115, 150, 229, 73, 130, 72, 61, 43, 
            206, 1, 237, 247, 127, 217, 144, 117
         };
        private static int[] generator26 = new int[] { 
            246, 51, 183, 4, 136, 98, 199, 152, 77, 56, 206, 24, 145, 40, 209, 117, 
            233, 42, 135, 68, 70, 144, 146, 77, 43, 94
         };
        private static int[] generator28 = new int[] { 
            252, 9, 28, 13, 18, 251, 208, 150, 103, 174, 100, 41, 167, 12, 247, 56, 
            117, 119, 233, 127, 181, 100, 121, 147, 176, 74, 58, 197
         };
        private static int[] generator30 = new int[] { 
            212, 246, 77, 73, 195, 192, 75, 98, 5, 70, 103, 177, 22, 217, 138, 51, 
            181, 246, 72, 25, 18, 46, 228, 74, 216, 195, 11, 106, 130, 150
         };
        private static int[] generator32 = new int[] { 
            116, 64, 52, 174, 54, 126, 16, 194, 162, 33, 33, 157, 176, 197, 225, 12, 
            59, 55, 253, 228, 148, 47, 179, 185, 24, 138, 253, 20, 142, 55, 172, 88
         };
        private static int[] generator34 = new int[] { 
            206, 60, 154, 113, 6, 117, 208, 90, 26, 113, 31, 25, 177, 132, 99, 51, 
            105, 183, 122, 22, 43, 136, 93, 94, 62, 111, 196, 23, 126, 135, 67, 222, 
            23, 10
         };
        private static int[] generator36 = new int[] { 
            28, 196, 67, 76, 123, 192, 207, 251, 185, 73, 124, 1, 126, 73, 31, 27, 
            11, 104, 45, 161, 43, 74, 127, 89, 26, 219, 59, 137, 118, 200, 237, 216, 
            31, 243, 96, 59
         };
        private static int[] generator40 = new int[] { 
            210, 248, 240, 209, 173, 67, 133, 167, 133, 209, 131, 186, 99, 93, 235, 52, 
            40, 6, 220, 241, 72, 13, 215, 128, 255, 156, 49, 62, 254, 212, 35, 99, 
            51, 218, 101, 180, 247, 40, 156, 38
         };
        private static int[] generator42 = new int[] { 
            108, 136, 69, 244, 3, 45, 158, 245, 1, 8, 105, 176, 69, 65, 103, 107, 
            244, 29, 165, 52, 217, 41, 38, 92, 66, 78, 34, 9, 53, 34, 242, 14, 
            139, 142, 56, 197, 179, 191, 50, 237, 5, 217
         };
        private static int[] generator44 = new int[] { 
            174, 128, 111, 118, 188, 207, 47, 160, 252, 165, 225, 125, 65, 3, 101, 197, 
            58, 77, 19, 131, 2, 11, 238, 120, 84, 222, 18, 102, 199, 62, 153, 99, 
            20, 50, 155, 41, 221, 229, 74, 46, 31, 68, 202, 49
         };
        private static int[] generator46 = new int[] { 
            129, 113, 254, 129, 71, 18, 112, 124, 220, 134, 225, 32, 80, 31, 23, 238, 
            105, 76, 169, 195, 229, 178, 37, 2, 16, 217, 185, 88, 202, 13, 251, 29, 
            54, 233, 147, 241, 20, 3, 213, 18, 119, 112, 9, 90, 211, 38
         };
        private static int[] generator48 = new int[] { 
            61, 3, 200, 46, 178, 154, 185, 143, 216, 223, 53, 68, 44, 111, 171, 161, 
            159, 197, 124, 45, 69, 206, 169, 230, 98, 167, 104, 83, 226, 85, 59, 149, 
            163, 117, 131, 228, 132, 11, 65, 232, 113, 144, 107, 5, 99, 53, 78, 208
         };
        private static int[] generator50 = new int[] { 
            247, 51, 213, 209, 198, 58, 199, 159, 162, 134, 224, 25, 156, 8, 162, 206, 
            100, 176, 224, 36, 159, 135, 157, 230, 102, 162, 46, 230, 176, 239, 176, 15, 
            60, 181, 87, 157, 31, 190, 151, 47, 61, 62, 235, 255, 151, 215, 239, 247, 
            109, 167
         };
        private static int[] generator52 = new int[] { 
            248, 5, 177, 110, 5, 172, 216, 225, 130, 159, 177, 204, 151, 90, 149, 243, 
            170, 239, 234, 19, 210, 77, 74, 176, 224, 218, 142, 225, 174, 113, 210, 190, 
            151, 31, 17, 243, 235, 118, 234, 30, 177, 175, 53, 176, 28, 172, 34, 39, 
            22, 142, 248, 10
         };
        private static int[] generator54 = new int[] { 
            196, 6, 56, 127, 89, 69, 31, 117, 159, 190, 193, 5, 11, 149, 54, 36, 
            68, 105, 162, 43, 189, 145, 6, 226, 149, 130, 20, 233, 156, 142, 11, 255, 
            123, 240, 197, 3, 236, 119, 59, 208, 239, 253, 133, 56, 235, 29, 146, 210, 
            34, 192, 7, 30, 192, 228
         };
        private static int[] generator56 = new int[] { 
            52, 59, 104, 213, 198, 195, 129, 248, 4, 163, 27, 99, 37, 56, 112, 122, 
            64, 168, 142, 114, 169, 81, 215, 162, 205, 66, 204, 42, 98, 54, 219, 241, 
            174, 24, 116, 214, 22, 149, 34, 151, 73, 83, 217, 201, 99, 111, 12, 200, 
            131, 170, 57, 112, 166, 180, 111, 116
         };
        private static int[] generator58 = new int[] { 
            211, 248, 6, 131, 97, 12, 222, 104, 173, 98, 28, 55, 235, 160, 216, 176, 
            89, 168, 57, 139, 227, 21, 130, 27, 73, 54, 83, 214, 71, 42, 190, 145, 
            51, 201, 143, 96, 236, 44, 249, 64, 23, 43, 48, 77, 204, 218, 83, 233, 
            237, 48, 212, 161, 115, 42, 243, 51, 82, 197
         };
        private static int[] generator60 = new int[] { 
            104, 132, 6, 205, 58, 21, 125, 141, 72, 141, 86, 193, 178, 34, 86, 59, 
            24, 49, 204, 64, 17, 131, 4, 167, 7, 186, 124, 86, 34, 189, 230, 211, 
            74, 148, 11, 140, 230, 162, 118, 177, 232, 151, 96, 49, 107, 3, 50, 127, 
            190, 68, 174, 172, 94, 12, 162, 76, 225, 128, 39, 44
         };
        private static int[] generator62 = new int[] { 
            190, 112, 31, 67, 188, 9, 27, 199, 249, 113, 1, 236, 74, 201, 4, 61, 
            105, 118, 128, 26, 169, 120, 125, 199, 94, 30, 9, 225, 101, 5, 94, 206, 
            50, 152, 121, 102, 49, 156, 69, 237, 235, 232, 122, 164, 41, 197, 242, 106, 
            124, 64, 28, 17, 6, 207, 98, 43, 204, 239, 37, 110, 103, 52
         };
        private static int[] generator64 = new int[] { 
            193, 10, 255, 58, 128, 183, 115, 140, 153, 147, 91, 197, 219, 221, 220, 142, 
            28, 120, 21, 164, 147, 6, 204, 40, 230, 182, 14, 121, 48, 143, 77, 228, 
            81, 85, 43, 162, 16, 195, 163, 35, 149, 154, 35, 132, 100, 100, 51, 176, 
            11, 161, 134, 208, 132, 244, 176, 192, 221, 232, 171, 125, 155, 228, 242, 245
         };
        private static int[] generator66 = new int[] { 
            32, 199, 138, 150, 79, 79, 191, 10, 159, 237, 135, 239, 231, 152, 66, 131, 
            141, 179, 226, 246, 190, 158, 171, 153, 206, 226, 34, 212, 101, 249, 229, 141, 
            226, 128, 238, 57, 60, 206, 203, 106, 118, 84, 161, 127, 253, 71, 44, 102, 
            155, 60, 78, 247, 52, 5, 252, 211, 30, 154, 194, 52, 179, 3, 184, 182, 
            193, 26
         };
        private static int[] generator68 = new int[] { 
            131, 115, 9, 39, 18, 182, 60, 94, 223, 230, 157, 142, 119, 85, 107, 34, 
            174, 167, 109, 20, 185, 112, 145, 172, 224, 170, 182, 107, 38, 107, 71, 246, 
            230, 225, 144, 20, 14, 175, 226, 245, 20, 219, 212, 51, 158, 88, 63, 36, 
            199, 4, 80, 157, 211, 239, 255, 7, 119, 11, 235, 12, 34, 149, 204, 8, 
            32, 29, 99, 11
         };

        public ReedSolomonEncoder()
        {
        }

        /// <summary>
        /// Looks up the stored table whose length equals n; any count without its own table gets
        /// the 68-entry table.
        /// </summary>
        private int[] getGenerator(int n)
        {
            switch (n)
            {
                case 2:
                    return generator2;

                case 5:
                    return generator5;

                case 6:
                    return generator6;

                case 7:
                    return generator7;

                case 8:
                    return generator8;

                case 10:
                    return generator10;

                case 13:
                    return generator13;

                case 14:
                    return generator14;

                case 15:
                    return generator15;

                case 0x10:
                    return generator16;

                case 0x11:
                    return generator17;

                case 0x12:
                    return generator18;

                case 20:
                    return generator20;

                case 0x16:
                    return generator22;

                case 0x18:
                    return generator24;

                case 0x1a:
                    return generator26;

                case 0x1c:
                    return generator28;

                case 30:
                    return generator30;

                case 0x20:
                    return generator32;

                case 0x22:
                    return generator34;

                case 0x24:
                    return generator36;

                case 40:
                    return generator40;

                case 0x2a:
                    return generator42;

                case 0x2c:
                    return generator44;

                case 0x2e:
                    return generator46;

                case 0x30:
                    return generator48;

                case 50:
                    return generator50;

                case 0x34:
                    return generator52;

                case 0x36:
                    return generator54;

                case 0x38:
                    return generator56;

                case 0x3a:
                    return generator58;

                case 60:
                    return generator60;

                case 0x3e:
                    return generator62;

                case 0x40:
                    return generator64;

                case 0x42:
                    return generator66;

                case 0x44:
                    return generator68;
            }
            return generator68;
        }

        /// <summary>
        /// Field product through the tables: adds the logarithms modulo size - 1 and takes the
        /// exponent. Zero is handled first because it has no logarithm. With tables built for 256
        /// elements, 2 times 4 is exp[(1 + 2) % 255] = 8.
        /// </summary>
        private int multiply(int x, int y, int[] logTable, int[] expTable, int size)
        {
            if ((x == 0) || (y == 0))
            {
                return 0;
            }
            return expTable[(logTable[x] + logTable[y]) % (size - 1)];
        }

        /// <summary>
        /// Writes errLen check symbols into data[len] to data[len + errLen - 1], most significant
        /// first. data needs at least len + errLen + 1 elements, because one extra slot past the
        /// check symbols is cleared and read as zero. Any pp other than the two handled values
        /// returns without changing data.
        /// </summary>
        public void process(int[] data, int len, int errLen, int gf, int pp)
        {
            int[] logTable = new int[gf];
            int[] expTable = new int[gf];
            // The log of zero is set to 1 - gf; multiply never reads it, because it returns 0 for
            // a zero factor.
            logTable[0] = 1 - gf;
            expTable[0] = 1;
            // Fills successive powers of 2; when a value reaches gf it is reduced by XOR with pp.
            // With gf 256, 2^8 = 256 becomes 256 XOR 0x12d = 45 for the first handled value, and
            // 256 XOR 0x11d = 29 for the second.
            for (int i = 1; i < (gf - 1); i++)
            {
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= gf)
                {
                    expTable[i] ^= pp;
                }
                logTable[expTable[i]] = i;
            }
            int[] generator = new int[errLen + 1];
            for (int j = 1; j <= errLen; j++)
            {
                generator[j] = 0;
            }
            // generator[i] is the coefficient of x^i, and generator[errLen] ends as 1.
            switch (pp)
            {
                case 0x12d:
                {
                    // Multiplies the polynomial by (x + exp[k]) for k from 1 to errLen: each
                    // coefficient becomes the one below it plus itself times exp[k]. For errLen 1
                    // this gives generator = {2, 1}, that is x + 2.
                    generator[0] = 1;
                    for (int k = 1; k <= errLen; k++)
                    {
                        generator[k] = generator[k - 1];
                        for (int m = k - 1; m >= 1; m--)
                        {
                            generator[m] = generator[m - 1] ^ this.multiply(generator[m], expTable[k], logTable, expTable, gf);
                        }
                        generator[0] = this.multiply(generator[0], expTable[k], logTable, expTable, gf);
                    }
                    break;
                }
                case 0x11d:
                {
                    // Stored tables run from the highest non-leading power down, so they are
                    // reversed into ascending order here, with the leading 1 set after.
                    int[] table = this.getGenerator(errLen);
                    for (int n = 0; n < errLen; n++)
                    {
                        generator[n] = table[(errLen - n) - 1];
                    }
                    generator[errLen] = 1;
                    break;
                }
                default:
                    return;
            }
            // Clears the remainder register and the extra slot after it; that slot stays zero and
            // feeds the last register stage.
            for (int w = len; w <= (len + errLen); w++)
            {
                data[w] = 0;
            }
            // Shift-register division: the top register stage XOR the next data symbol is the
            // feedback. Each stage then takes the next stage's value plus the feedback times its
            // generator coefficient. Example with errLen 1 and generator x + 2: one data symbol d
            // leaves data[len] = 2·d in the field.
            for (int x = 0; x < len; x++)
            {
                int feedback = data[len] ^ data[x];
                for (int z = 0; z < errLen; z++)
                {
                    data[len + z] = data[(len + z) + 1] ^ this.multiply(feedback, generator[(errLen - z) - 1], logTable, expTable, gf);
                }
            }
        }
    }
}
