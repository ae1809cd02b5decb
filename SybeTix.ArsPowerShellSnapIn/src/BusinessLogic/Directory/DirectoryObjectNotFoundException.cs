/*
 * Not-found exception that also records the ID of the missing object, so a handler can report
 * which object was missing. The constructor without a message uses the base's parameterless
 * constructor.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
	public class DirectoryObjectNotFoundException : ObjectNotFoundException
	{
		private readonly string objectID;
		public DirectoryObjectNotFoundException(string objectID)
		{
			this.objectID = objectID;
		}
		public DirectoryObjectNotFoundException(string objectID, string message)
			: base(message)
		{
			this.objectID = objectID;
		}

		public DirectoryObjectNotFoundException(string objectID, string message, Exception innerException)
			: base(message, innerException)
		{
			this.objectID = objectID;
		}

		public string ObjectID
		{
			get
			{
				return objectID;
			}
		}
	}
}
