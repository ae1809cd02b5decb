/*
 * Error handler for management history searches. A missing directory object is written to the host
 * through WriteError with the object's ID, and the handler then returns normally. Every other
 * exception is rethrown to the caller.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers
{
	internal class ManagementHistorySearchErrorHandler : IErrorHandler
	{
		public ManagementHistorySearchErrorHandler(IHostServices hostServices)
		{
			this.hostServices = hostServices;
		}
		public void HandleException(Exception e)
		{
			// Subclasses of DirectoryObjectNotFoundException also match this check and are
			// reported rather than rethrown.
			if (e is DirectoryObjectNotFoundException)
			{
				HandleDirectoryObjectNotFound(e as DirectoryObjectNotFoundException);
				return;
			}

			throw e;
		}

		private void HandleDirectoryObjectNotFound(DirectoryObjectNotFoundException e)
		{
			hostServices.WriteError(e, null, e.ObjectID);
		}

		private readonly IHostServices hostServices;
	}
}
