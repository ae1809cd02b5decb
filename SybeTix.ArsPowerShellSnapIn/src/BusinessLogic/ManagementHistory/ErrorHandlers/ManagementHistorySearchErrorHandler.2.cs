/*
 * Handles errors from a management history search. A directory object that cannot be found is
 * reported through the host's WriteError along with the object's ID; any other exception is
 * rethrown.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers
{
    internal class ManagementHistorySearchErrorHandler : IErrorHandler
    {
        private readonly IHostServices hostServices;

        public ManagementHistorySearchErrorHandler(IHostServices hostServices)
        {
            this.hostServices = hostServices;
        }

        public void HandleException(Exception e)
        {
            if (e is DirectoryObjectNotFoundException)
            {
                HandleDirectoryObjectNotFound(e as DirectoryObjectNotFoundException);
            }
            else
            {
                throw e;
            }
        }

        private void HandleDirectoryObjectNotFound(DirectoryObjectNotFoundException e)
        {
            // No custom message is supplied here; only the exception and the object's ID are
            // passed to the host.
            hostServices.WriteError(e, null, e.ObjectID);
        }
    }
}
