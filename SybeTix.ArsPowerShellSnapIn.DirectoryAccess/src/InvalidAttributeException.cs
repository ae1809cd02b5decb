/*
 * A DirectoryAccessException subtype whose only constructor takes a message and an inner
 * exception.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class InvalidAttributeException : DirectoryAccessException
	{
		public InvalidAttributeException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
