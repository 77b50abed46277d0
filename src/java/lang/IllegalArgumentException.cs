/*
 * Exception type whose two constructors pass straight to System.Exception.
 */
using System;

namespace java.lang
{
	public class IllegalArgumentException : Exception
	{
		public IllegalArgumentException()
			: base()
		{}

		public IllegalArgumentException(String message)
			: base(message)
		{}
	}
}
