/*
 * Lets end-of-stream errors from DataInputStream be caught as EndOfStreamException.
 */
using System.IO;

namespace java.io
{
	public class EOFException : global::System.IO.EndOfStreamException
	{
		public EOFException() : base()
		{
			
		}
		
		public EOFException(string message) : base(message)
		{
			
		}
	}
}
