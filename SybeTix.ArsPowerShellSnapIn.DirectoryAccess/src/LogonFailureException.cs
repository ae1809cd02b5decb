/*
 * Can only be built from a message together with an inner exception.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class LogonFailureException : DirectoryAccessException
	{
		public LogonFailureException(string message, Exception innerException)
			: base(message, innerException) { }
	}
}
