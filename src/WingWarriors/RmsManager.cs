using System;
using System.IO;

using javax.microedition.rms;

namespace WingWarriors
{
	/// <summary>
	/// This class stores game settings in one file per store under /Documents. A single method
	/// walks the fields for both save and load, so the field order in RmsLoadSaveData is the file
	/// format. All state is static, so only one save or load may run at a time.
	/// </summary>
	public class RmsManager
	{
		public const String STORE_NAME_SYS					= "WWSYSDAT";
		public const String STORE_NAME_REC					= "WWRECDAT";
		public const String STORE_NAME_PLY					= "WWPLYDAT";

		public static Int32 	MODE_SAVE					= 0;
		public static Int32 	MODE_LOAD					= 1;
		
		private static Int32 			ms_iRmsOffset;
		private static Int32 			ms_iRmsMode;
		private static Byte[]			ms_iRmsData;
		private static Byte[]			ms_iSaveData;
		private static String			ms_zRmsId;
		private static RecordStore		ms_RecordStore				= null;

		//used only here
		private static Int64 longFromBytes(Byte[] data, Int32 offset)
		{
			// The value is read big-endian over 8 bytes. The last three bytes are shifted as int
			// and then added, which stays below 2^24 and so never turns negative.
			Int64 l = (Int64)(data[offset] & 0xff) << 56;
			l += (Int64)(data[offset + 1] & 0xff) << 48;
			l += (Int64)(data[offset + 2] & 0xff) << 40;
			l += (Int64)(data[offset + 3] & 0xff) << 32;
			l += (Int64)(data[offset + 4] & 0xff) << 24;
			l += (data[offset + 5] & 0xff) << 16;
			l += (data[offset + 6] & 0xff) << 8;
			l += data[offset + 7] & 0xff;
			return l;
		}

		//used only here
		private static Int32 intFromBytes(Byte[] data, Int32 offset)
		{
			// This is big-endian, so bytes 00 00 01 2C give 300.
			Int32 i = (data[offset] & 0xff) << 24;
			i += (data[offset + 1] & 0xff) << 16;
			i += (data[offset + 2] & 0xff) << 8;
			i += data[offset + 3] & 0xff;
			return i;
		}

		//used only here
		private static Int16 shortFromBytes(Byte[] data, Int32 offset)
		{
			Int32 s = (data[offset] & 0xff) << 8;
			s += data[offset + 1] & 0xff;
			// The sign comes from the Int16 cast: bytes FF FE give 65534 as an int, then -2.
			return (Int16)(s);
		}

		/**
		 * read boolean from byte[] data and increment offset by 1
		 */
		//used only here
		private static Boolean boolFromBytes(Byte[] data, Int32[] offset)
		{
			// Here any nonzero byte reads as true. The offset is passed as a one-element array so
			// the caller sees it advance.
			Boolean b = (data[offset[0]] == 0 ? false : true);
			offset[0]++;
			return b;
		}

		/**
		 * write int to byte[] and return the amount of written bytes
		 */
		//used only here
		private static Int32 asBytes(Int32 i, Byte[] data, Int32 offset)
		{
			// The most significant byte is written first, matching intFromBytes. The method
			// returns 4 so callers can add it to their offset.
			data[offset++] = (Byte)((i >> 24) & 0xff);
			data[offset++] = (Byte)((i >> 16) & 0xff);
			data[offset++] = (Byte)((i >> 8) & 0xff);
			data[offset]   = (Byte)((i >> 0) & 0xff);
			return 4;
		}

		//used only here
		private static Int32 asBytes(Int16 i, Byte[] data, Int32 offset)
		{
			data[offset++] = (Byte)((i >> 8) & 0xff);
			data[offset] = (Byte)((i >> 0) & 0xff);
			return 2;
		}

		//used only here				// new: - no longer 1 bytes is only 1 byte (there is no 0 byte termination and it is a byte not a char, endsequence \0 does not aply now)

		private static Int32 asBytes(Byte i, Byte[] data, Int32 offset)
		{
			data[offset] = i;
			return 1;
		}


		//used only here
		private static Int32 asBytes(Boolean i, Byte[] data, Int32 offset)
		{
			data[offset] = (i ? (Byte)1 : (Byte)0);
			return 1;
		}

		//used only here						// new: no longer 1 bytes is only 1 byte (there is no 0 byte termination and it is a byte not a char)

		private static Byte byteFromBytes(Byte[] data, Int32[] offset)
		{
			Byte b = data[offset[0]];
			offset[0]++;
			return b;
		}

		/**
		 * init RMS data manager for saving or loading
		 * @see RmsLoadData
		 * @see RmsSaveData
		 * @param	zFile
		 * 			filename to load from or save to.
		 * @param	iRmsMode
		 * 			Mode-flag to switch the behaviour of processData method.
		 * 			One of: MODE_SAVE,MODE_LOAD
		 */
		//used
		private static void RmsInit(String _zFile, Int32 _iRmsMode)
		{
			ms_zRmsId					= _zFile;
			ms_iRmsMode					= _iRmsMode;
			ms_iRmsOffset				= 0;

			// If the file is missing, ms_iRmsData stays null. RmsLoadSaveData then returns and the
			// current values are kept.
			if(ms_iRmsMode == MODE_LOAD)
			{	// LOAD
				ms_iRmsData				= null; // new
				ms_RecordStore			= null;

				try
				{
					String zFileNamePath = "/Documents/" + ms_zRmsId;

					if (File.Exists(zFileNamePath))
					{
						using (FileStream vFile = File.Open(zFileNamePath, FileMode.Open))
						{
							if (vFile != null)
							{
								// The whole file is read in one call, with its length cast to
								// Int32.
								Int64 throughput = vFile.Length;
								ms_iRmsData = new Byte[throughput];
								vFile.Read(ms_iRmsData, 0, (Int32)throughput);
								vFile.Close();
							}
						}
					}
				}
				catch(Exception e)
				{
					// On any read failure the store is recreated through RmsDelete, and the buffer
					// is dropped so that the load keeps the current values.
					ms_iRmsData = null;
					RmsDelete(_zFile);
				}
			}
			else
			{	// SAVE
				// The save buffer is a fixed 512 bytes. Writing past it throws, so all the fields
				// of one store together must fit in 512 bytes.
				ms_iRmsData				= new Byte[512];
			}
		}

		/**
		 * closes save/load method
		 */
		//used
		private static void RmsClose()
		{
			if(ms_iRmsMode == MODE_SAVE)
			{
				// Only the bytes actually written are kept, because the offset equals the exact
				// payload length.
				ms_iSaveData = new Byte[ms_iRmsOffset];
				Array.Copy(ms_iRmsData, 0, ms_iSaveData, 0, ms_iRmsOffset);

				ms_iRmsData = null;

				String zFileNamePath = "/Documents/" + ms_zRmsId;
				if (File.Exists(zFileNamePath))
				{
					// The old file is deleted first and SetLength trims, so a shorter save leaves
					// no stale tail bytes.
					File.Delete(zFileNamePath);
				}
				using (FileStream vFile = File.Open(zFileNamePath, FileMode.OpenOrCreate))
				{
					vFile.SetLength(ms_iRmsOffset);
					vFile.Write(ms_iSaveData, 0, ms_iRmsOffset);
					vFile.Close();
				}
			}
		}

		/**
		 * handling boolean data (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */

		private static Boolean RmsProcessData(Boolean _bData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// Only the byte 1 reads as true. Any other value, including other nonzero values,
				// loads as false.
				_bData = ( ms_iRmsData[ms_iRmsOffset++] == 1 ? true : false);
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)(_bData ? 1 : 0);
			}
			
			return _bData;
		}

		/**
		 * handling byte data (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */

		private static Byte RmsProcessData(Byte _bData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				_bData = ms_iRmsData[ms_iRmsOffset++];
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = _bData;
			}

			return _bData;
		}

		//used

		private static Int16 RmsProcessData(Int16 _sData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				_sData = shortFromBytes(ms_iRmsData, ms_iRmsOffset);
				ms_iRmsOffset += 2;
			}
			else
			{
				ms_iRmsOffset += asBytes(_sData, ms_iRmsData, ms_iRmsOffset);
			}

			return _sData;
		}

		//used

		private static Int32 RmsProcessData(Int32 _iData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				_iData = intFromBytes(ms_iRmsData, ms_iRmsOffset);
				ms_iRmsOffset += 4;
			}
			else
			{
				ms_iRmsOffset += asBytes(_iData, ms_iRmsData, ms_iRmsOffset);
			}

			return _iData;
		}

		private static String RmsProcessData(String _zData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// The format is a one-byte length prefix, then one byte per char. For example,
				// "ABC" is stored as 03 41 42 43. Only the low 8 bits of each char survive, and
				// the length must stay at or below 255.
				Int32 len= ms_iRmsData[ms_iRmsOffset++];
				_zData ="";
				for (int n=0;n<len;n++)
				{
					_zData+=(char)(ms_iRmsData[ms_iRmsOffset++]);
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++]=(byte)_zData.Length;
                foreach(Char c in _zData.ToCharArray())
                {
                    ms_iRmsData[ms_iRmsOffset++] = (byte)c;
                }
			}
			return _zData;
		}

		/**
		 * handling boolean data arrays (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */
		//used only here

		private static Boolean[] RmsProcessData(Boolean[] _bData)
		{
			if(ms_iRmsMode == MODE_LOAD)
			{
				// Every 1-D array starts with a one-byte element count, so it can hold at most 255
				// elements.
				_bData = new Boolean[(Int32) ms_iRmsData[ms_iRmsOffset++]];
				for(Int32 i = 0; i < _bData.Length; ++i)
				{
					_bData[i]	= (ms_iRmsData[ms_iRmsOffset++] == 1 ? true : false);
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++]					= (Byte) _bData.Length;
				for (Int32 i = 0; i < _bData.Length; ++i)
				{
					ms_iRmsData[ms_iRmsOffset++]				= (Byte) (_bData[i] ? 1 : 0);
				}
			}

			return _bData;
		}

		/**
		 * handling byte data arrays (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */
		//used only here

		private static Byte[] RmsProcessData(Byte[] _bData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// The loaded array takes the length stored in the file, not the length of the
				// array passed in.
				_bData = new Byte[ms_iRmsData[ms_iRmsOffset++]];
				for (int i = 0; i < _bData.Length; ++i)
				{
					_bData[i] = ms_iRmsData[ms_iRmsOffset++];
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData.Length;
				for (int i = 0; i < _bData.Length; ++i)
				{
					ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData[i];
				}
			}

			return _bData;
		}

		/**
		 * handling short_int data arrays (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */
		//used only here

		private static Int16[] RmsProcessData(Int16[] _sData)
		{
			if(ms_iRmsMode == MODE_LOAD)
			{
				// Each element takes 2 big-endian bytes after the count byte. For example, {1, -1}
				// gives 02 00 01 FF FF.
				_sData = new Int16[ms_iRmsData[ms_iRmsOffset++]];
				for(Int32 i = 0; i < _sData.Length; ++i)
				{
					_sData[i]	= shortFromBytes(ms_iRmsData, ms_iRmsOffset); ms_iRmsOffset += 2;
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] 					= (Byte)_sData.Length;
				for(Int32 i = 0; i < _sData.Length; ++i)
				{
					ms_iRmsOffset += asBytes(_sData[i], ms_iRmsData, ms_iRmsOffset);
				}
			}

			return _sData;
		}

		/**
		 * handling int data arrays (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */
		//used only here

		private static Int32[] RmsProcessData(Int32[] _iData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// Each element takes 4 big-endian bytes after the count byte, so an array of 10
				// ints uses 41 bytes.
				_iData = new Int32[ms_iRmsData[ms_iRmsOffset++]];
				for (Int32 i = 0; i < _iData.Length; ++i)
				{
					_iData[i] = intFromBytes(ms_iRmsData, ms_iRmsOffset); ms_iRmsOffset += 4;
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_iData.Length;
				for (Int32 i = 0; i < _iData.Length; ++i)
				{
					ms_iRmsOffset += asBytes(_iData[i], ms_iRmsData, ms_iRmsOffset);
				}
			}

			return _iData;
		}

		/**
		 * handling bool-multi-dimensional-array data  (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: this method must be used with having the same-size-array
		 *       note: without further processing (no small numbers)
		 *             note: not tested
		 */

		private static Boolean[][] RmsProcessData(Boolean[][] _bData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// All row lengths come first, then the elements row by row. For example, rows of 2
				// and 3 are stored as 02 02 03 followed by 5 element bytes. Each length must stay
				// at or below 255.
				_bData = new Boolean[ms_iRmsData[ms_iRmsOffset++]][];
				for (Int32 i = 0; i < _bData.Length; ++i)
				{
					_bData[i] = new Boolean[ms_iRmsData[ms_iRmsOffset++]];
				}

				for (Int32 i = 0; i < _bData.Length; ++i)
				{
					for (Int32 j = 0; j < _bData[i].Length; ++j)
					{
						_bData[i][j] = ( ms_iRmsData[ms_iRmsOffset++]==1?true:false);
					}
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData.Length;
				for (Int32 i = 0; i < _bData.Length; ++i)
				{
					ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData[i].Length;
				}

				for (Int32 i = 0; i < _bData.Length; ++i)
				{
					for (Int32 j = 0; j < _bData[i].Length; ++j)
					{
						ms_iRmsData[ms_iRmsOffset++] = (Byte)(_bData[i][j] ? 1 : 0);
					}
				}
			}

			return _bData;
		}

		/**
		 * handling byte-multi-dimensional-array data  (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: this method must be used with having the same-size-array
		 *       note: without further processing (no small numbers)
		 *             note: not tested
		 */
		//used only here

		private static Byte[][] RmsProcessData(Byte[][] _bData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				_bData = new Byte[ms_iRmsData[ms_iRmsOffset++]][];
				for (Int32 i = 0; i < _bData.Length; ++i)
				{
					_bData[i] = new Byte[ms_iRmsData[ms_iRmsOffset++]];
				}

				for (Int32 i = 0; i < _bData.Length; ++i)
				{
					for (Int32 j = 0; j < _bData[i].Length; ++j)
					{
						_bData[i][j] = ms_iRmsData[ms_iRmsOffset++];
					}
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData.Length;
				for (Int32 i = 0; i < _bData.Length; ++i)
				{
					ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData[i].Length;
				}

				for (Int32 i = 0; i < _bData.Length; ++i)
				{
					for (Int32 j = 0; j < _bData[i].Length; ++j)
					{
						ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData[i][j];
					}
				}
			}

			return _bData;
		}

		/**
		 * handling short_int-multi-dimensional-array data  (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: this method must be used with having the same-size-array
		 *       note: without further processing (no small numbers)
		 *             note: not tested
		 */
		//used only here

		private static Int16[][] RmsProcessData(Int16[][] _sData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// The layout is as above, with 2 bytes per element, so rows of 2 and 3 take 3 + 10
				// bytes.
				_sData = new Int16[ms_iRmsData[ms_iRmsOffset++]][];
				for (Int32 i = 0; i < _sData.Length; ++i)
				{
					_sData[i] = new Int16[ms_iRmsData[ms_iRmsOffset++]];
				}

				for (Int32 i = 0; i < _sData.Length; ++i)
				{
					for (Int32 j = 0; j < _sData[i].Length; ++j)
					{
						_sData[i][j] = shortFromBytes(ms_iRmsData, ms_iRmsOffset);
						ms_iRmsOffset += 2;
					}
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_sData.Length;
				for (Int32 i = 0; i < _sData.Length; ++i)
				{
					ms_iRmsData[ms_iRmsOffset++] = (Byte)_sData[i].Length;
				}

				for (Int32 i = 0; i < _sData.Length; ++i)
				{
					for (Int32 j = 0; j < _sData[i].Length; ++j)
					{
						ms_iRmsOffset += asBytes(_sData[i][j], ms_iRmsData, ms_iRmsOffset);
					}
				}
			}

			return _sData;
		}

		/**
		 * handling int-multi-dimensional-array data  (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: this method must be used with having the same-size-array
		 *       note: without further processing (no small numbers)
		 *             note: not tested
		 */
		//used only here

		private static Int32[][] RmsProcessData(Int32[][] _iData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// The layout is as above, with 4 bytes per element, so rows of 2 and 3 take 3 + 20
				// bytes.
				_iData = new Int32[ms_iRmsData[ms_iRmsOffset++]][];
				for (Int32 i = 0; i < _iData.Length; ++i)
				{
					_iData[i] = new Int32[ms_iRmsData[ms_iRmsOffset++]];
				}

				for (Int32 i = 0; i < _iData.Length; ++i)
				{
					for (Int32 j = 0; j < _iData[i].Length; ++j)
					{
						_iData[i][j] = intFromBytes(ms_iRmsData, ms_iRmsOffset);
						ms_iRmsOffset += 4;
					}
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_iData.Length;
				for (Int32 i = 0; i < _iData.Length; ++i)
				{
					ms_iRmsData[ms_iRmsOffset++] = (Byte)_iData[i].Length;
				}

				for (Int32 i = 0; i < _iData.Length; ++i)
				{
					for (Int32 j = 0; j < _iData[i].Length; ++j)
					{
						ms_iRmsOffset += asBytes(_iData[i][j], ms_iRmsData, ms_iRmsOffset);
					}
				}
			}

			return _iData;
		}

		/**
		 * handling bool-2-dimensional-array data  (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */

		private static Boolean[,] RmsProcessData(Boolean[,] _bData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// C# evaluates arguments left to right, so the first byte is the row count and the
				// second the column count, matching the save order.
				_bData = new Boolean[ms_iRmsData[ms_iRmsOffset++], ms_iRmsData[ms_iRmsOffset++]];
				for (Int32 i = 0; i < _bData.GetLength(0); ++i)
				{
					for (Int32 j = 0; j < _bData.GetLength(1); ++j)
					{
						_bData[i,j] = (ms_iRmsData[ms_iRmsOffset++] == 1 ? true : false);
					}
				}
			}
			else
			{
				// Rows are written before columns, and the elements follow in row-major order.
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData.GetLength(0);
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData.GetLength(1);

				for (Int32 i = 0; i < _bData.GetLength(0); ++i)
				{
					for (Int32 j = 0; j < _bData.GetLength(1); ++j)
					{
						ms_iRmsData[ms_iRmsOffset++] = (Byte)(_bData[i,j] ? 1 : 0);
					}
				}
			}
			
			return _bData;
		}

		/**
		 * handling byte-2-dimensional-array data  (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */
		//used only here

		private static Byte[,] RmsProcessData(Byte[,] _bData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				_bData = new Byte[ms_iRmsData[ms_iRmsOffset++], ms_iRmsData[ms_iRmsOffset++]];
				for (Int32 i = 0; i < _bData.GetLength(0); ++i)
				{
					for (Int32 j = 0; j < _bData.GetLength(1); ++j)
					{
						_bData[i, j] = ms_iRmsData[ms_iRmsOffset++];
					}
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData.GetLength(0);
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData.GetLength(1);

				for (Int32 i = 0; i < _bData.GetLength(0); ++i)
				{
					for (Int32 j = 0; j < _bData.GetLength(1); ++j)
					{
						ms_iRmsData[ms_iRmsOffset++] = (Byte)_bData[i, j];
					}
				}
			}
			
			return _bData;
		}

		/**
		 * handling short_int-2-dimensional-array data  (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */
		//used only here

		private static Int16[,] RmsProcessData(Int16[,] _sData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// The layout is 2 size bytes, then 2 bytes per element. For example, a 2x3 array
				// takes 2 + 12 bytes.
				_sData = new Int16[ms_iRmsData[ms_iRmsOffset++], ms_iRmsData[ms_iRmsOffset++]];
				for (Int32 i = 0; i < _sData.GetLength(0); ++i)
				{
					for (Int32 j = 0; j < _sData.GetLength(1); ++j)
					{
						_sData[i,j]	= shortFromBytes(ms_iRmsData, ms_iRmsOffset); ms_iRmsOffset += 2;
					}
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] 					= (Byte)_sData.GetLength(0);
				ms_iRmsData[ms_iRmsOffset++]					= (Byte)_sData.GetLength(1);

				for (Int32 i = 0; i < _sData.GetLength(0); ++i)
				{
					for (Int32 j = 0; j < _sData.GetLength(1); ++j)
					{
						ms_iRmsOffset += asBytes(_sData[i,j], ms_iRmsData, ms_iRmsOffset);
					}
				}
			}

			return _sData;
		}

		/**
		 * handling int-2-dimensional-array data  (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: without further processing (no small numbers)
		 */
		//used only here

		private static Int32[,] RmsProcessData(Int32[,] _iData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				// The layout is 2 size bytes, then 4 bytes per element. For example, a 2x3 array
				// takes 2 + 24 bytes.
				_iData = new Int32[ms_iRmsData[ms_iRmsOffset++], ms_iRmsData[ms_iRmsOffset++]];
				for (Int32 i = 0; i < _iData.GetLength(0); ++i)
				{
					for (Int32 j = 0; j < _iData.GetLength(1); ++j)
					{
						_iData[i, j] = intFromBytes(ms_iRmsData, ms_iRmsOffset); ms_iRmsOffset += 4;
					}
				}
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_iData.GetLength(0);
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_iData.GetLength(1);

				for (Int32 i = 0; i < _iData.GetLength(0); ++i)
				{
					for (Int32 j = 0; j < _iData.GetLength(1); ++j)
					{
						ms_iRmsOffset += asBytes(_iData[i, j], ms_iRmsData, ms_iRmsOffset);
					}
				}
			}

			return _iData;
		}

		/**
		 * handling string-2-dimensional-array data  (actual data-reading)
		 * mode: SAVE => Save data
		 * mode: LOAD => Load data
		 * note: each element as in RmsProcessData(String)
		 */
		//used only here

		private static String[,] RmsProcessData(String[,] _zData)
		{
			if (ms_iRmsMode == MODE_LOAD)
			{
				_zData = new String[ms_iRmsData[ms_iRmsOffset++], ms_iRmsData[ms_iRmsOffset++]];
			}
			else
			{
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_zData.GetLength(0);
				ms_iRmsData[ms_iRmsOffset++] = (Byte)_zData.GetLength(1);
			}

			for (Int32 i = 0; i < _zData.GetLength(0); ++i)
			{
				for (Int32 j = 0; j < _zData.GetLength(1); ++j)
				{
					_zData[i, j] = RmsProcessData(_zData[i, j]);
				}
			}

			return _zData;
		}

		/**
		 * since this game distributes over several files, we need a method to delete a file ... this file will be calculated if it
		 * does not already exist.
		 */
		//used only here

		private static Boolean RmsDelete(String _File)				// new: = 1K instead of 0K
		{
			// This opens the store, which creates a 1024-byte file if none exists, then closes it.
			// A RecordStoreException from any step, including deleteRecordStore, counts as
			// success. Any other exception returns false.
			ms_RecordStore				= null;
			try
			{
				// open, in case of non-existing record store it gets created automatically
				ms_RecordStore			= RecordStore.openRecordStore(_File, true);
				if(ms_RecordStore != null)
				{
					RecordStore.deleteRecordStore(_File);
					ms_RecordStore.closeRecordStore();
					ms_RecordStore		= null;
				}
			}
			catch(RecordStoreException e)
			{
				return true;
			}
			catch(Exception e)
			{
				return false;
			}
			
			return true;
		}

		/**
		 * since this game distributes over several files, we need a method to find out which file we want to load
		 */
		
		public static void RmsLoadData(String _zFile)
		{
			RmsLoadSaveData(_zFile, MODE_LOAD);
		}

		public static void RmsSaveData(String _zFile)
		{
			RmsLoadSaveData(_zFile, MODE_SAVE);
		}

		/// <summary>
		/// The order of RmsProcessData calls in each branch is that store's file layout.
		/// Reordering, adding or removing a field makes existing files read into the wrong fields.
		/// </summary>
		public static void RmsLoadSaveData(String _zFile, Int32 _iMode)
		{
			RmsInit(_zFile, _iMode);
			// This is null only on a load whose file is missing or was never read. A save always
			// has a buffer.
			if(ms_iRmsData == null)
			{
				return;
			}

			if(_zFile.Equals(STORE_NAME_SYS))
			{
				Game.ms_bVibration				= RmsProcessData(Game.ms_bVibration);
				TxtManager.ms_iLanguage			= RmsProcessData(TxtManager.ms_iLanguage);
				SndManager.ms_bSound			= RmsProcessData(SndManager.ms_bSound);
			}
			else if(_zFile.Equals(STORE_NAME_REC))
			{
				ModeMenu.ms_iScoreChar			= RmsProcessData(ModeMenu.ms_iScoreChar);
				ModeMenu.ms_iScores				= RmsProcessData(ModeMenu.ms_iScores);
				ModeMenu.ms_zScores				= RmsProcessData(ModeMenu.ms_zScores);
			}
			else if(_zFile.Equals(STORE_NAME_PLY))
			{
				ModeMenu.ms_iHiStage					= RmsProcessData(ModeMenu.ms_iHiStage);
			}

			// This also runs for an unknown store name, so a save under such a name writes an
			// empty file.
			RmsClose();
		}
	}
}
