/*
 * Its only constructor takes a message and an inner exception; it adds nothing beyond its type.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class InvalidDNSyntaxException : DirectoryAccessException
	{
		public InvalidDNSyntaxException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
