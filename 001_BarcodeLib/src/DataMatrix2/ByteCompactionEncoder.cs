/*
 * Encodes a slice of message bytes as length-prefixed byte codewords, each randomised by its
 * codeword position counted from the latch position. The result keeps the codeword count in
 * element 0, with the codewords from element 1.
 */
using System;

namespace DataMatrix2 {
    /// <summary>
    /// Byte codeword encodation with randomising
    /// </summary>
    internal class ByteCompactionEncoder {
        private static void checkArgument( int[] aMsg, int aOffset, int aLength ) {
            int i;
            int n;

            for( i = aOffset ; i < aOffset + aLength ; i++ ) {
                n = aMsg[ i ];
            }
        }

        internal static int[] EncodeByteCodewords(
          int[] aMsg,
          int aOffset,
          int aLength,
          int aLatchPosition ) {
            checkArgument( aMsg, aOffset, aLength );

            // Sized for the length field plus one codeword per byte, with room to spare.
            int[] buf = new int[ aLength * 2 + 3 ];

            int j = 0;
            //--- Length field ---
            if( aLength < 250 ) {
                // Lengths below 250 take one length codeword. Lengths from 250 up to 1555 take
                // two; 300, for example, gives 300 / 250 + 249 = 250 and 300 % 250 = 50.
                buf[ ++j ] = randomizeByte( aLength, aLatchPosition + 1 );
            } else if( aLength < 250 + 1306 ) {
                buf[ ++j ] = randomizeByte( aLength / 250 + 249, aLatchPosition + 1 );
                buf[ ++j ] = randomizeByte( aLength % 250, aLatchPosition + 2 );
            }

            // Data codeword positions continue right after the one or two length codewords.
            int lengthFieldSize = ( aLength < 250 ? 1 : 2 );

            for( int i = 0 ; i < aLength ; i++ ) {
                buf[ ++j ] = randomizeByte( aMsg[ aOffset + i ],
                                      aLatchPosition +
                                        lengthFieldSize +
                                        i +
                                        1);
            }

            //--- STORE THE CODEWORD COUNT---
            buf[ 0 ] = j;

            return buf;
        }

        //--- Randomises a byte value for its codeword position ---
        private static int randomizeByte( int aValue, int aPosition ) {
            // The product 149 × position is reduced mod 255, then the value and 1 are added, and
            // sums above 255 wrap by 256. Value 200 at position 1 gives 200 + 149 + 1 = 350,
            // returned as 94.
            int v = aValue + 149 * aPosition % 255 + 1;
            if( v > 255 ) {
                return v - 256;
            } else {
                return v;
            }
        }

        public ByteCompactionEncoder() {
        }
    }
}
