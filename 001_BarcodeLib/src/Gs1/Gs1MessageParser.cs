/*
 * Turns bracketed GS1 text such as "(01)12345678901234(10)AB" into a Gs1Message of key/value
 * elements, checking each key against a table of application identifiers and their required data
 * lengths. parseStringToGS1Message widens the string to int code points and passes them to
 * ParseCodePoints. ParseCodePoints walks the characters, collecting keys inside parentheses and
 * values outside them, and checks each finished pair with isValidAI. isValidAI finds the pair's
 * table row through getAIIndex. Any malformed pair makes the whole parse return null rather than a
 * partial message.
 */
using System;
using Gs1Messages;

namespace Gs1 {
   internal class Gs1MessageParser {

      /// <summary>
      /// Each row holds an identifier or pattern and its required value length as a string, where
      /// "0" allows any length. A trailing "x" stands for any single digit, so "310x" covers "3100"
      /// to "3109".
      /// </summary>
      private static string[][] applicationIdentifiers = {
														new string[] {"00", "18"}, 
														new string[] {"01", "14"}, 
														new string[] {"02", "14"}, 
														new string[] {"10", "0"}, 
														new string[] {"11", "6"}, 
														new string[] {"12", "6"}, 
														new string[] {"13", "6"}, 
														new string[] {"15", "6"}, 
														new string[] {"17", "6"}, 
														new string[] {"20", "2"}, 
														new string[] {"21", "0"}, 
														new string[] {"22", "0"}, 
														new string[] {"240", "0"}, 
														new string[] {"241", "0"}, 
														new string[] {"242", "0"}, 
														new string[] {"243", "0"}, 
														new string[] {"250", "0"}, 
														new string[] {"251", "0"}, 
														new string[] {"253", "0"}, 
														new string[] {"254", "0"}, 
														new string[] {"255", "0"}, 
														new string[] {"30", "0"}, 
														new string[] {"310x", "6"}, 
														new string[] {"311x", "6"}, 
														new string[] {"312x", "6"}, 
														new string[] {"313x", "6"}, 
														new string[] {"314x", "6"}, 
														new string[] {"315x", "6"}, 
														new string[] {"316x", "6"}, 
														new string[] {"320x", "6"}, 
														new string[] {"321x", "6"}, 
														new string[] {"322x", "6"}, 
														new string[] {"323x", "6"}, 
														new string[] {"324x", "6"}, 
														new string[] {"325x", "6"}, 
														new string[] {"326x", "6"}, 
														new string[] {"327x", "6"}, 
														new string[] {"328x", "6"}, 
														new string[] {"329x", "6"}, 
														new string[] {"330x", "6"}, 
														new string[] {"331x", "6"}, 
														new string[] {"332x", "6"}, 
														new string[] {"333x", "6"}, 
														new string[] {"334x", "6"}, 
														new string[] {"335x", "6"}, 
														new string[] {"336x", "6"}, 
														new string[] {"337x", "6"}, 
														new string[] {"340x", "6"}, 
														new string[] {"341x", "6"}, 
														new string[] {"343x", "6"}, 
														new string[] {"344x", "6"}, 
														new string[] {"345x", "6"}, 
														new string[] {"346x", "6"}, 
														new string[] {"347x", "6"}, 
														new string[] {"348x", "6"}, 
														new string[] {"349x", "6"}, 
														new string[] {"350x", "6"}, 
														new string[] {"351x", "6"}, 
														new string[] {"352x", "6"}, 
														new string[] {"353x", "6"}, 
														new string[] {"354x", "6"}, 
														new string[] {"355x", "6"}, 
														new string[] {"356x", "6"}, 
														new string[] {"357x", "6"}, 
														new string[] {"360x", "6"}, 
														new string[] {"361x", "6"}, 
														new string[] {"362x", "6"}, 
														new string[] {"363x", "6"}, 
														new string[] {"364x", "6"}, 
														new string[] {"365x", "6"}, 
														new string[] {"366x", "6"}, 
														new string[] {"367x", "6"}, 
														new string[] {"368x", "6"}, 
														new string[] {"369x", "6"}, 
														new string[] {"37", "0"}, 
														new string[] {"390x", "0"}, 
														new string[] {"391x", "0"}, 
														new string[] {"392x", "0"}, 
														new string[] {"393x", "0"}, 
														new string[] {"400", "0"}, 
														new string[] {"401", "0"}, 
														new string[] {"402", "0"}, 
														new string[] {"403", "0"}, 
														new string[] {"410", "13"}, 
														new string[] {"411", "13"}, 
														new string[] {"412", "13"}, 
														new string[] {"413", "13"}, 
														new string[] {"414", "13"}, 
														new string[] {"415", "13"}, 
														new string[] {"420", "0"}
      };


		/// <summary>
		/// Only checks that the sequence is non-empty and starts with '('. It does not look at the
		/// elements, so "(01)" passes here.
		/// </summary>
		public static bool isValidGS1Message( int[] srcValSeq ) {

			if ( srcValSeq == null || srcValSeq.Length == 0 ) {
				return false;
			}
			if ( srcValSeq[ 0 ] != 0x28 ) {
				return false;
			}

			return true;
		}

		
		public static Gs1Message parseStringToGS1Message( string inputMessage ) {

			if ( inputMessage == null || inputMessage.Length == 0 ) {
				return null;
			}

			// Each UTF-16 char becomes one entry, so a surrogate pair stays as two code points.
			int[] codePoints = new int[ inputMessage.Length ];
			for ( int i=0; i < codePoints.Length; i++ ) {
				codePoints[i] = inputMessage[i];
			}

			return ParseCodePoints( codePoints );
		}


		internal static Gs1Message ParseCodePoints( int[] codePoints ) {

			// simple validation
			if ( codePoints == null || codePoints.Length == 0 ) {
				return null;
			}
			if ( codePoints[0] != 0x28 ) {
				return null;
			}

			Gs1Message message = new Gs1Message();
			// key gathers text between '(' and ')', and val gathers text after ')'. inner is true
			// while inside the parentheses.
			string key = "";
			string val = "";
			bool inner = false;
			
			// collect elements
			for ( int i=0; i < codePoints.Length; i++ ) {
				int ch = codePoints[i];
				
				if ( ch == 0x28 ) { // (
					// A new '(' closes the pending pair, which must have both parts. For example,
					// "(01)(10)X" reaches here with key "01" and val "", so the whole parse
					// returns null.
					if ( !key.Equals( "" ) || !val.Equals("") ) {
						if ( !key.Equals( "" ) && !val.Equals("") ) {
							if ( isValidAI( key, val ) ) {
							   message.addElement( new Gs1Element( key, val ) );
							} else {
							   return null;
							}							
						} else {
						   return null;
						}
						
						// Both buffers are cleared only after a pair is stored, so the next
						// identifier starts empty.
						key = "";
						val = "";
					}
					inner = true;
				} else if ( ch == 0x29 ) { // )
				   // A ')' with no opening '(' only resets inner. Text after it then keeps
				   // appending to val.
				   inner = false;
				} else if ( inner ) {
					key = key + (char)ch;
				} else {
					val = val + (char)ch;
				}
			}
			// process last element if exist
			if ( !inner ) {
				if ( !key.Equals( "" ) && !val.Equals("") ) {
					if ( isValidAI( key, val ) ) {
					   message.addElement( new Gs1Element( key, val ) );
					} else {
					   return null;
					}
				}				
			} else {
				return null;
			}
			
			return message;

		}


		/// <summary>
		/// Identifiers missing from the table are accepted with any value. Known ones must match
		/// their fixed length, so "(01)123" fails because "01" needs 14 characters.
		/// </summary>
		private static bool isValidAI( string ai, string val ) {

			if ( ai == null || ai.Length == 0 ) {
				return false;
			}
			if ( val == null ) {
				return false;
			}

			// Any exception while looking up or parsing the table row counts as invalid rather
			// than propagating.
			try {
   			int i = getAIIndex( ai );
	   		if ( i != -1 ) {
               int l = int.Parse( applicationIdentifiers[i][1] );
               return l == 0 || l == val.Length;
            }
			}
			catch ( Exception ) { 
			   return false;   
			}

			return true;
		}


		/// <summary>
		/// Scans the table linearly and returns the first row that matches, or -1. Only rows of the
		/// same length as ai are compared.
		/// </summary>
		private static int getAIIndex( string ai ) {

			if ( ai == null || ai.Length == 0 ) {
				return -1;
			}

			for ( int i=0; i < applicationIdentifiers.Length; i++ ) {
				
				if ( ai.Length == applicationIdentifiers[i][0].Length ) {
			      if ( applicationIdentifiers[i][0].Equals( ai ) ) {
				      return i;
			      } else {
			      	// Pattern rows match when every character except the last is equal. For
			      	// example, "3103" matches "310x" because "310" agrees and '3' is a digit.
			      	if ( applicationIdentifiers[i][0][ applicationIdentifiers[i][0].Length-1] == 0x78 ) { // "x" symbol at the end
						   bool searched = true;
				         for ( int j=0; j < applicationIdentifiers[i][0].Length-1; j++ ) {
				            if ( ai[j] != applicationIdentifiers[i][0][j] ) {
					            searched = false;
					            break;   
				            }
			            }
                     // 0x30 to 0x39 are '0' to '9', so "310A" does not match "310x".
                     if ( searched && ( ai[ai.Length-1] >= 0x30 && ai[ai.Length-1] <= 0x39 ) ) {
				    	      return i;
			           } 
					   }
			      }
				}
				
			}

			return -1;
		
		}



   }

}
