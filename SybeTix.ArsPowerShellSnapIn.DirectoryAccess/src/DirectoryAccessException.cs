/*
 * Base type for directory-access failures; every exception shown here derives from it except the
 * two ArgumentNullException subtypes.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class DirectoryAccessException : Exception
	{
		public DirectoryAccessException()
		{
		}

		public DirectoryAccessException(string message)
			: base(message)
		{
		}

		public DirectoryAccessException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
