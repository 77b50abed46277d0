/*
 * Emulates a record store with files under /Documents, keeping records in memory and writing them
 * out as a count followed by length-prefixed byte arrays. Open stores are cached in a static
 * dictionary under their prefixed path. Opening a cached name returns the same instance and raises
 * its open count. closeRecordStore lowers that count, and only at zero does it drop the store from
 * the cache and close its file. Every public instance method except getSizeAvailable throws
 * RecordStoreNotOpenException once the count has reached zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace javax.microedition.rms
{
	/// <summary>
	/// This emulates a record store. Each name maps to a file under /Documents, and records live in
	/// an in-memory list indexed from zero, which is written to that file and read back on open.
	/// </summary>
	public class RecordStore
	{
		public const Int32 AUTHMODE_PRIVATE = 0;
		public const Int32 AUTHMODE_ANY = 1;

		/// <summary>
		/// Keys are prefixed paths such as /Documents/WWSYSDAT, the form openRecordStore builds. An
		/// entry stays from the first open until the open count returns to zero.
		/// </summary>
		private static Dictionary<String, RecordStore> openedRecordStores = new Dictionary<String, RecordStore>();

		private Int64 sizeAvailable = 4 * 1024 * 1024;

		private String name;

		private Int32 version;

		private Int64 recordStorePk;

		private Int32 numRecords;

		private Int32 size;

		private Int64 lastModified;

		private Int32 authMode;

		private Int32 nextRecordID = 1;

		/// <summary>
		/// Counts opens not yet matched by closeRecordStore; isClosed treats zero or less as
		/// closed.
		/// </summary>
		private Int32 openCount = 0;

		private List<RecordListener> listeners = new List<RecordListener>();


		//new
		private FileStream m_vFile;
		/// <summary>
		/// Records are kept in memory here, and a record ID is its position in this list. The file
		/// holds their count, then each record's length and bytes.
		/// </summary>
		private List<byte[]> m_vListString = new List<byte[]>();

		public RecordStore(String name, Int64 pk)
		{
			this.name = name;
			this.recordStorePk = pk;
		}

		protected Boolean isClosed()
		{
			return (this.openCount <= 0);
		}

		public static RecordStore openRecordStore(String recordStoreName, Boolean createIfNecessary)
		{
			// Only null is rejected here; an empty name passes because the prefix added below
			// makes it non-empty.
			if (recordStoreName == null)
			{
				throw new ArgumentException("Parameter 'recordStoreName' must not be null or empty.");
			}

			// fixup record store name
			if (recordStoreName.StartsWith("/"))
			{
				recordStoreName = recordStoreName.Substring(1);
			}
			recordStoreName = "/Documents/" + recordStoreName;

			// The check sees the prefixed path, so after the 11-character /Documents/ a bare name
			// may have at most 21 characters; WWSYSDAT gives 19 and passes.
			if (recordStoreName.Length < 1 || recordStoreName.Length > 32)
			{
				throw new ArgumentException("Parameter 'recordStoreName' must have a length between 1 and 32.");
			}

			// A cache hit raises the open count and returns the same instance, so each open needs
			// its own closeRecordStore.
			RecordStore recordStore = openRecordStoreFromCache(recordStoreName);
			if (recordStore != null)
			{
				return recordStore;
			}
			else
			{
				if (File.Exists(recordStoreName))
				{
					recordStore = new RecordStore(recordStoreName, 1024 /* random number */);
					recordStore.m_vFile = File.Open(recordStoreName, FileMode.Open);
					BinaryReader vReader = new BinaryReader(recordStore.m_vFile);
					// The file starts with a record count, then holds each record as an Int32
					// length and that many bytes, the layout addRecord writes.
					for (int i = vReader.ReadInt32(); i > 0; i--)
					{
						byte[] vRecord = vReader.ReadBytes(vReader.ReadInt32());
						recordStore.m_vListString.Add(vRecord);
						recordStore.size += vRecord.Length;
					}

					recordStore.openCount++;
					openedRecordStores.Add(recordStoreName, recordStore); // new
					return recordStore;
				}
				else
				{
					if (createIfNecessary)
					{
						FileStream vFile = File.Open(recordStoreName, FileMode.OpenOrCreate);
						try
						{
							// A new file is pre-sized to 1024 zero bytes and closed, then reopened
							// below as the handle the store keeps.
							vFile.SetLength(1024);
							vFile.Close();
						}
						finally
						{
							if (vFile != null) ((IDisposable)vFile).Dispose();
						}

						recordStore = new RecordStore(recordStoreName, 1024 /* random number */);
						recordStore.m_vFile = File.Open(recordStoreName, FileMode.Open);

						recordStore.openCount++;
						openedRecordStores.Add(recordStoreName, recordStore); // new
						return recordStore;
					}
					else
					{
						throw new RecordStoreNotFoundException("No record store with name '" + recordStoreName + "' found.");
					}
				}
			}
		}

		private static RecordStore openRecordStoreFromCache(String recordStoreName)
		{
			RecordStore recordStore = null;

			openedRecordStores.TryGetValue(recordStoreName, out recordStore);			// new: TryGetValue

			if (recordStore != null)
			{
				recordStore.openCount++;
			}

			return recordStore;
		}

		// done
		public String getName()
		{
			if (this.isClosed())
			{
				throw new RecordStoreNotOpenException();
			}

			return name;
		}

		// done
		public Int32 getVersion()
		{
			if (this.isClosed())
			{
				throw new RecordStoreNotOpenException();
			}

			return this.version;
		}

		// done
		public int getNumRecords()
		{
			if (this.isClosed())
			{
				throw new RecordStoreNotOpenException();
			}

			return this.m_vListString.Count;
		}

		// done
		public int getSize()
		{
			if (this.isClosed())
			{
				throw new RecordStoreNotOpenException();
			}

			return this.size;
		}

		// done
		public int getSizeAvailable()
		{
			// sizeAvailable starts at 4 MiB, 4194304, below int.MaxValue; unlike the other
			// accessors this one also answers on a closed store.
			if (this.sizeAvailable > int.MaxValue)
			{
				return int.MaxValue;
			}
			else return (int)this.sizeAvailable;
		}
		
		//new
		public byte[] getRecord(int recordId)
		{
			if (this.isClosed())
			{
				throw new RecordStoreNotOpenException();
			}
			// IDs are zero-based list positions: a negative ID throws InvalidRecordIDException,
			// while one at or past the count fails in the List indexer with
			// ArgumentOutOfRangeException.
			if (recordId < 0)
			{
				throw new InvalidRecordIDException();
			}		
			// The stored array itself is returned, so writing into it changes the in-memory record
			// but not the file.
			byte[] data = m_vListString[recordId];
			return data;
		}

		//done
		public void closeRecordStore()
		{
			if (this.isClosed())
			{
				throw new RecordStoreNotOpenException();
			}

			// Only the close that brings the open count to zero closes the file; earlier closes
			// just decrement it.
			Boolean reallyClosed = this.closeChachedRecordStore();

			if (reallyClosed)
			{
				m_vFile.Close();
			}
		}

		private Boolean closeChachedRecordStore()
		{
			this.openCount--;

			if (this.openCount > 0)
			{
				return false;
			}

			openedRecordStores.Remove(this.name);
			return true;
		}

		/// <summary>
		/// Checks the cache with the name exactly as passed, without the /Documents/ prefix that
		/// openRecordStore adds to keys, and throws RecordStoreException on a match; it touches no
		/// file or record.
		/// </summary>
		public static void deleteRecordStore(String recordStoreName)
		{
			// assure that this record store has not been opened yet
			RecordStore recordStore = getOpenedRecordStoreFromCache(recordStoreName);
			if (recordStore != null)
			{
				throw new RecordStoreException("The record store '" + recordStoreName + "' is not closed.");
			}
		}


		private static RecordStore getOpenedRecordStoreFromCache(String recordStoreName)
		{
			RecordStore recordStore;
			openedRecordStores.TryGetValue(recordStoreName, out recordStore);				// new: TryGetValue
			return recordStore;
		}

		public int addRecord(byte[] data, int offset, int numBytes)
		{

			if (this.isClosed())
			{
				throw new RecordStoreNotOpenException("The record store is not open because it was closed. This RecordStore object is invalid and will stay so.");
			}

			// A null array is treated as empty, and the offset check skips empty arrays, so (null,
			// 0, 0) adds a zero-length record.
			if (data == null)
			{
				data = new byte[0];
			}
			// 0 pointer: 0 length is allowed
			if (data.Length != 0 && offset >= data.Length)
			{
				throw new RecordStoreException("The offset '" + offset + "' is beyond the size of the data array of '" + data.Length + "'");
			}
			if (numBytes < 0)
			{
				throw new RecordStoreException("The number of bytes '" + numBytes + "' must not be negative.");
			}
			if (offset < 0)
			{
				throw new RecordStoreException("The offset '" + offset + "' must not be negative.");
			}
			// Example: with 10 bytes, offset 4 and numBytes 7 give 4 + 7 = 11 > 10, so the call
			// throws.
			if ((offset + numBytes) > data.Length)
			{
				throw new RecordStoreException("The Parameter numBytes with value '" + numBytes + "' exceeds the number of available bytes if counted from offset '" + offset + "'");
			}

			byte[] databytes = new byte[numBytes];
			System.Array.Copy(data, offset, databytes, 0, numBytes);

			this.m_vListString.Add(databytes);
			this.size += numBytes;

			// Every record is written again from the start of the file, the pre-sized zeros of a
			// new store reading as no records.
			m_vFile.Position = 0;
			// The writer is flushed but not disposed, since disposing a BinaryWriter closes the
			// FileStream that later calls still use.
			BinaryWriter vWriter = new BinaryWriter(m_vFile);
			vWriter.Write(m_vListString.Count);
			foreach (byte[] vRecord in m_vListString)
			{
				vWriter.Write(vRecord.Length);
				vWriter.Write(vRecord);
			}
			vWriter.Flush();

			// The new record is last in the list, so the first record added to an empty store gets
			// ID 0.
			int recordId = m_vListString.Count-1;
			return recordId;
		}

        public static byte[] GetBytes(string str)
        {
            // Copies the raw UTF-16 code units, two bytes per character in machine byte order, so
            // "AB" becomes 4 bytes.
            byte[] ret = new byte[str.Length * 2];
            Buffer.BlockCopy(str.ToCharArray(), 0, ret, 0, ret.Length);
            return ret;
        }

        public static string GetString(byte[] bytes)
        {
            // An odd byte count leaves the char buffer one byte too small for the copy, and
            // BlockCopy throws ArgumentException.
            char[] ret = new char[bytes.Length / 2];
            Buffer.BlockCopy(bytes, 0, ret, 0, bytes.Length); return new string(ret);
        }
	}
}
