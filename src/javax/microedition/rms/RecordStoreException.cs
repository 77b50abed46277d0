/*
 * RecordStoreException derives from System.Exception and the other four derive from it, so
 * catching RecordStoreException covers all five. Each type only forwards its optional message to
 * the base constructor.
 */
using System;

namespace javax.microedition.rms
{
	public class RecordStoreException : Exception
	{
		public RecordStoreException()
			: base()
		{}

		public RecordStoreException(String message)
			: base(message)
		{}
	}

	public class RecordStoreFullException : RecordStoreException
	{
		public RecordStoreFullException()
			: base()
		{}

		public RecordStoreFullException(String message)
			: base(message)
		{}
	}

	public class RecordStoreNotFoundException : RecordStoreException
	{
		public RecordStoreNotFoundException()
			: base()
		{}

		public RecordStoreNotFoundException(String message)
			: base(message)
		{}
	}

	/// <summary>
	/// RecordStore throws this when a store is used after its open count has dropped to zero.
	/// </summary>
	public class RecordStoreNotOpenException : RecordStoreException
	{
		public RecordStoreNotOpenException()
			: base()
		{}

		public RecordStoreNotOpenException(String message)
			: base(message)
		{}
	}

	public class InvalidRecordIDException : RecordStoreException
	{
		public InvalidRecordIDException()
			: base()
		{}

		public InvalidRecordIDException(String message)
			: base(message)
		{}
	}
}
