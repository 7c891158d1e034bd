/*
 * Turns a slice of message values into ASCII-mode codewords, inserting ECI codeword sequences
 * wherever the control item list marks a position. Digit pairs are packed into one codeword, and
 * values 128–255 take an upper shift. Element 0 of the result holds the codeword count, and the
 * codewords follow it.
 */
using System;

namespace DataMatrix2 {
    /// <summary>
    /// ASCII encodation with ECI support
    /// </summary>
    internal class EciEncoder {
        private static void checkArgument( int[] aMsg,
                                           int aOffset,
                                           int aLength ) {
            int i;
            int wk;

            for( i = aOffset ; i < aOffset + aLength ; i++ ) {
                wk = aMsg[ i ];
            }
        }

        internal static int[] EncodeEciCodewords( int[] aMsg,
                                                  int aOffset,
                                                  int aLength,
                                                  Barcodes3.ControlItemList controlItems ) {
            checkArgument( aMsg, aOffset, aLength );

            // Sized for up to two codewords per value plus extra room for ECI sequences.
            int[] buf = new int[ aLength * 2 + 1 + 10 ];

            int count = 0;
            for( int i = 0 ; i < aLength ; i++ ) {
                // An ECI sequence is written before the codeword for the value at that position.
                Barcodes3.ControlItem eciCtrlItem = controlItems.getECICtrlItem( aOffset + i );
                if( eciCtrlItem != null ) {
                    int[] ECICodewordSeq = EciCodewords.getECICodewordSeq( eciCtrlItem.getValue() );
                    System.Array.Copy( ECICodewordSeq,
                                       0,
                                       buf,
                                       count + 1,
                                       ECICodewordSeq.Length );
                    count += ECICodewordSeq.Length;
                }

                // Two digits are packed only when the second has no ECI of its own, so a pair
                // never spans an ECI. The digits '1' and '2' give 12 + 130 = 142, and i skips the
                // second digit.
                if( i < aLength - 1 &&
                    controlItems.getECICtrlItem( aOffset + i + 1 ) == null &&
                    aMsg[ aOffset + i ] >= 48 &&
                    aMsg[ aOffset + i ] <= 57 &&
                    aMsg[ aOffset + i + 1 ] >= 48 &&
                    aMsg[ aOffset + i + 1 ] <= 57 ) {
                    //--- NUMERIC DOUBLE DIGITS ---
                    int digitPair = ( aMsg[ aOffset + i ] - 47 - 1 ) * 10 + ( aMsg[ aOffset + i + 1 ] - 47 - 1 );
                    buf[ ++count ] = digitPair + 130;
                    i++;
                } else {
                    // A value below 0x80 gives value + 1 ('A', 65, gives 66). Values from 0x80 to
                    // 0xFF give the upper shift then value − 127 (0xE9 gives 106). A value of
                    // 0x100 or more adds a codeword only when it equals Gs1Separator.
                    int c = aMsg[ aOffset + i ];

                    if( c < 0x80 ) {
                        //--- ASCII VALUE ---
                        buf[ ++count ] = c + 1;
                    } else if( c < 0x100 ) {
                        //--- EXTEND ASCII ---
                        buf[ ++count ] = CodewordTools.UpperShiftCodeword;
                        buf[ ++count ] = c - 0x80 + 1;
                    } else if( c == Barcodes3.BarcodeMessage.Gs1Separator ) {
                        //--- GS1 FNC1 ---
                        buf[ ++count ] = CodewordTools.Fnc1Codeword;
                    }
                }
            }
            // Element 0 stores how many codewords follow.
            buf[ 0 ] = count;
            return buf;
        }
 
        public EciEncoder() {
        }
    }
}
