/*
 * A DirectoryAccessException subtype offering no-argument, message, and
 * message-plus-inner-exception constructors; it adds no data of its own.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class ObjectNotFoundException : DirectoryAccessException
	{
		public ObjectNotFoundException() { }

		public ObjectNotFoundException(string message)
			: base(message) { }

		public ObjectNotFoundException(string message, Exception innerException)
			: base(message, innerException) { }
	}
}
