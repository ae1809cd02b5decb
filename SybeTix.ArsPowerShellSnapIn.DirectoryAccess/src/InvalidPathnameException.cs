/*
 * A DirectoryAccessException subtype with the three usual constructors: no arguments, a message,
 * or a message plus the underlying exception.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class InvalidPathnameException : DirectoryAccessException
	{
		public InvalidPathnameException()
		{ }

		public InvalidPathnameException(string message)
			: base(message)
		{ }

		public InvalidPathnameException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
