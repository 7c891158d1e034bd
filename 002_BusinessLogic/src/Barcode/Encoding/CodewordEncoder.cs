namespace Barcode.Encoding
{
	using System;

	/// <summary> Encodes the validated message values into a codeword sequence, choosing
	/// text, byte or numeric compaction for each part of the message.
	/// </summary>
	internal class CodewordEncoder
	{
		public int sysMode; /* Reset value = 0 (automatic selection)
		1) Text compaction
		2) Byte compaction
		3) Numeric compaction
		*/
		
		private int[] codewords; /* Encoded codeword sequence */
		private int codewordCount; /* Number of codewords used in the above array */
		private int[] messageValues; /* Validated message codewords  to be encoded*/
		private int subMode; /* Current compaction sub-mode */
		private Barcodes3.ControlItemList ctrlFuncMgr; /* Reference to control and function char handler to be set from proc message*/
		
		/// <summary> * Constructor of the encoder. The method calls the reset() method to
		/// * reset the parameters before actual encoding of codewords.
		/// * 
		/// </summary>
		public CodewordEncoder()
		{
			sysMode = 0;
			// Fixed capacity of 2700 codewords. addCodeword never resizes it, so all output for
			// one message must fit.
			codewords = new int[2700];
			reset();
		}
		
		/// <summary> * Reset the sub modes used while encoding.
		/// * 
		/// </summary>
		private void reset()
		{
			codewordCount = 0;
			messageValues = null;
			ctrlFuncMgr = null;
			switch (sysMode)
			{
				
				case 1: 
				case 2: 
				case 3: 
					// A fixed sysMode also fixes the starting sub-mode. Automatic selection starts
					// in text.
					subMode = sysMode;
					break;
				
				default: 
					subMode = 1;
					break;
				
			}
		}
		
		
		/// <summary> * Return the encoded codeword array
		/// </summary>
		/// <returns> int[] - The encoded codewords
		/// </returns>
		public int[] getValues()
		{
			return codewords;
		}
		
		
		/// <summary> * Return the number of encoded codewords
		/// </summary>
		/// <returns> int - the number of encoded codewords
		/// </returns>
		public int getLength()
		{
			return codewordCount;
		}
		
		
		/// <summary> * Main Encoding method
		/// * 
		/// * @param userInput - The initialized class contains the necessary
		/// * inputs and parameters. The object takes care of control and function
		/// * character handling.
		/// </summary>
		public void  processMessage(Barcodes3.BarcodeMessage userInput)
		{
			messageValues = userInput.getValidMsgValSeq(true);
			ctrlFuncMgr = userInput.getCtrlFuncMgr();
			
			// The reader initialisation codeword must come before any latch codeword, so this runs
			// before encoding.
			addLeadingControlCodeword();
			
			if (sysMode == 0)
			{
				encodeAuto(messageValues, 0, messageValues.Length);
			}
			else
			{
				encodeWithSubMode(messageValues, 0, messageValues.Length, sysMode);
			}
		}
		
		
		/// <summary> * Adds the control codeword when the matching control item stands
		/// * at the start of the message.
		/// </summary>
		private void  addLeadingControlCodeword()
		{
			Barcodes3.ControlItem ctrlItem = ctrlFuncMgr.getCtrlItem(Barcodes3.BarcodeMessage.ReaderInitCtrl);
			
			if (ctrlItem != null)
			{
				// A reader initialisation item at any other position adds nothing.
				if (ctrlItem.getPos() == 0)
				{
					addCodeword(ControlCodes.ReaderInit);
				}
			}
		}
		
		
		/// <summary> * Method used to encode the values with a fixed compaction
		/// * 
		/// * @param userInput Contains an array of integers to be encoded using the latch codeword.
		/// * the latch codeword depends on the value of the parameter submode, which can have the
		/// * values 1 - Text, 2 - Byte, and 3 - Numeric Compaction.
		/// * @param offset The starting offset of the processed buffer
		/// * @param length The number of values to process
		/// * @param submode The sub mode applicable to the codeword.
		/// </summary>
		private void  encodeWithSubMode(int[] userInput, int offset, int length, int submode)
		{
			switch (submode)
			{
				
				case 1: 
					encodeText(userInput, offset, length);
					break;
				
				case 2: 
					encodeBytes(userInput, offset, length);
					break;
				
				case 3: 
					encodeNumeric(userInput, offset, length);
					break;
				
				default: 
					break;
				
			}
		}
		
		
		/// <summary> * Main function choosing the compaction for each part of the message
		/// * 
		/// * @param srcStream Int Array containing the valid message values.
		/// * @param offset The starting offset of the processed buffer
		/// * @param length The number of values to process
		/// </summary>
		private void  encodeAuto(int[] srcStream, int offset, int length)
		{
			// Chooses a compaction per segment, in this order: a run of 13 or more digits goes to
			// numeric, then 5 or more text values go to text, otherwise byte. The byte branch
			// always takes at least one value, because its first value is either not
			// text-compactable or already failed the text test, so the loop ends.
			int processed = 0;
			subMode = 1;
			while (processed < length)
			{
				int segment = offset + processed;
				int remainingLen = length - processed;
				
				int len = countDigits(srcStream, segment, remainingLen);
				
				if (len >= 13)
				{
					encodeNumeric(srcStream, segment, len);
					processed += len;
					continue;
				}
				
				len = countTextChars(srcStream, segment, remainingLen);
				
				if (len >= 5)
				{
					encodeText(srcStream, segment, len);
					processed += len;
					continue;
				}
				
				len = countByteChars(srcStream, segment, remainingLen);
				
				encodeBytes(srcStream, segment, len);
				processed += len;
			}
		}
		
		
		/// <summary> * Encoding method to encode digits
		/// * 
		/// * @param srcStream Int Array containing the valid message values.
		/// * @param offset The starting offset of the processed buffer
		/// * @param length The number of values to process
		/// </summary>
		private void  encodeNumeric(int[] srcStream, int offset, int length)
		{
			// Always emits the latch codeword, even when already in numeric mode.
			subMode = 3;
			int[] val = NumericCompaction.convert(srcStream, offset, length, ctrlFuncMgr); //call numeric compaction algorithm
			
			addCodeword(ControlCodes.LatchToNumeric); //latch to the numeric compaction mode
			addCodewords(val, false);
		}
		
		
		/// <summary> * Encoding method to encode text characters
		/// * 
		/// * @param srcStream Int Array containing the valid message values.
		/// * @param offset The starting offset of the processed buffer
		/// * @param length The number of values to process
		/// </summary>
		private void  encodeText(int[] srcStream, int offset, int length)
		{
			// Always emits the latch codeword, even when already in text mode.
			subMode = 1;
			
			int[] dest = TextCompaction.convert(srcStream, offset, length); //call text compaction 
			
			addCodeword(ControlCodes.LatchToText); //latch to the text compaction mode
			addCodewords(dest, false);
		}
		
		
		/// <summary> * Encoding method to encode bytes
		/// * 
		/// * @param srcStream Int Array containing the valid message values.
		/// * @param offset The starting offset of the processed buffer
		/// * @param length The number of values to process
		/// </summary>
		private void  encodeBytes(int[] srcStream, int offset, int length)
		{
			int[] val;
			
			//A single byte in text mode only needs a shift
			if (length == 1 && subMode == 1)
			{
				// A single byte while in text mode uses the shift codeword and leaves subMode at
				// text. Every other case latches into byte mode.
				val = ByteCompaction.convert(srcStream, offset, length);
				addCodeword(ControlCodes.ShiftToByte);
				//shift to the byte compaction mode
			}
			else
			{
				subMode = 2;
				val = ByteCompaction.convert(srcStream, offset, length);
				
				// 924 marks a byte count that is a multiple of 6, so every byte is packed 6 to 5;
				// otherwise 901 is used. Example: 12 bytes give 924 and then 10 codewords; 8 bytes
				// give 901, 5 codewords and 2 raw bytes.
				if (length % 6 == 0)
				{
					addCodeword(ControlCodes.LatchToByteMultipleOf6);
				}
				else
				{
					addCodeword(ControlCodes.LatchToByte);
				}
			}
			addCodewords(val, false);
		}
		
		
		/// <summary> * Get the number of consecutive digits 
		/// * 
		/// * @param srcStream the source Integer array
		/// * @param offset the source offset 
		/// * @param length the number of values to check
		/// * 
		/// * @return the number of consecutive digits
		/// </summary>
		private int countDigits(int[] srcStream, int offset, int length)
		{
			int codeLength = 0;
			for (; codeLength < length; codeLength++)
			{
				if (!isNumber(srcStream[offset + codeLength]))
				{
					break;
				}
			}
			return codeLength;
		}
		
		
		/// <summary> * Get the number of values suited for text compaction
		/// * 
		/// * @param srcStream the source Integer array
		/// * @param offset the source offset 
		/// * @param length the number of values to check
		/// * 
		/// * @return the number of values for text compaction
		/// </summary>
		private int countTextChars(int[] srcStream, int offset, int length)
		{
			int codeLength = 0;
			for (; codeLength < length; codeLength++)
			{
				if (!isStringTextCompactionPossible(srcStream[offset + codeLength]))
				{
					break;
				}
				else if (isNumber(srcStream[offset + codeLength]))
				{
					// The text run stops where a run of 13 or more digits begins.
					int count = countDigits(srcStream, offset + codeLength, length - codeLength);
					
					if (count >= 13)
					{
						break;
					}
				}
			}
			return codeLength;
		}
		
		
		/// <summary> * Get the number of values suited for byte compaction 
		/// * 
		/// * @param srcStream the source Integer array
		/// * @param offset the source offset 
		/// * @param length the number of values to check
		/// * 
		/// * @return the number of values for byte compaction
		/// </summary>
		private int countByteChars(int[] srcStream, int offset, int length)
		{
			int codeLength = 0;
			
			for (; codeLength < length; codeLength++)
			{
				if (isStringTextCompactionPossible(srcStream[offset + codeLength]))
				{
					// A text-compactable value stays in the byte run unless 5 or more text values
					// start at it.
					if (countTextChars(srcStream, offset + codeLength, length - codeLength) < 5)
					{
						continue;
					}
					else
					{
						break;
					}
				}
				else if (isNumber(srcStream[offset + codeLength]) && countDigits(srcStream, offset + codeLength, length - codeLength) >= 13)
				{
					break;
				}
			}
			return codeLength;
		}
		
		
		/// <summary> * Returns true for 0- 9 characters
		/// * 
		/// * @param c - Character whose type is required to be checked.
		/// </summary>
		private bool isNumber(int c)
		{
			return (c >= 48 && c <= 57);
		}
		
		
		/// <summary> * Returns true for all the characters that can appear in Text.
		/// * 
		/// * @param c - Character whose type is required to be checked.
		/// </summary>
		private bool isStringTextCompactionPossible(int c)
		{
			// Printable ASCII 32..126, plus tab, line feed and carriage return.
			if ((c < 32 || c > 126))
			{
				if ((c != 9 && c != 10 && c != 13))
				{
					return false;
				}
			}
			return true;
		}
		
		
		/// <summary> * This method adds a value to the encoded stream
		/// * 
		/// * @param codeword - Value to be added to hold the codeword
		/// </summary>
		private void  addCodeword(int codeword)
		{
			codewords[codewordCount++] = codeword;
		}
		
		
		/// <summary> * overloaded method
		/// * 
		/// * @param codewordStream - Array containing codewords to be added to hold the codeword
		/// * @param noLengthPrefix - Specifies the nature of the input codeWordStream.
		/// If true, codewordStream does not contain an element storing the number of
		/// codewords in the first element.
		/// </summary>
		private void  addCodewords(int[] codewordStream, bool noLengthPrefix)
		{
			if (noLengthPrefix)
			{
				for (int i = 0; i < codewordStream.Length; i++)
				{
					addCodeword(codewordStream[i]);
				}
			}
			else
			{
				// Every caller here passes false. Element 0 of the converter output holds the
				// count, so entries past it are ignored.
				for (int i = 1; i <= codewordStream[0]; i++)
				{
					addCodeword(codewordStream[i]);
				}
			}
		}
		
		
		/// <summary> * This method creates the macro field codewords for the current segment.
		/// * Returns null when no macro control item is present.
		/// * 
		/// </summary>
		public int[] getMacroCodewords()
		{
			// Call only after processMessage, because ctrlFuncMgr is null until then. The item
			// value packs segmentNumber * 100000 + totalSegments.
			Barcodes3.ControlItem ctrlItem = ctrlFuncMgr.getMacroCtrlItem();
			
			if (ctrlItem == null)
			{
				return (null);
			}
			
			int totalSegments = ctrlItem.getValue() % 100000;
			int segmentNumber = ctrlItem.getValue() / 100000;
			
			int[] macroCodewordsArray;
			
			// Segment numbers count from zero, so the last segment is totalSegments - 1 and gets a
			// fifth codeword, the terminator. Example: value 200003 is segment 2 of 3, so it is
			// the last.
			if (segmentNumber == totalSegments - 1)
			{
				macroCodewordsArray = new int[5];
				macroCodewordsArray[4] = ControlCodes.MacroTerminator;
			}
			else
			{
				macroCodewordsArray = new int[4];
			}
			
			Barcodes3.ControlItem fileIdCtrlItem = ctrlFuncMgr.getFileIdCtrlItem();
			
			int fileId = 0;
			if (fileIdCtrlItem != null)
			{
				fileId = fileIdCtrlItem.getValue();
			}
			
			macroCodewordsArray[0] = ControlCodes.MacroControlBlock;
			
			int value = 100000 + (segmentNumber % 100000);
			
			// The segment index is offset by 100000 and split into two base-900 codewords.
			// Example: segment 2 gives 100002, which becomes 111 and 102.
			macroCodewordsArray[1] = (value / 900);
			macroCodewordsArray[2] = (value % 900);
			// The file id gets one codeword, so only fileId % 900 is kept. It is 0 when there is
			// no file id item.
			macroCodewordsArray[3] = (fileId % 900);
			
			return (macroCodewordsArray);
		}
	}
}
