/*
 * Handles errors raised while managed resources are read. A DirectoryObjectNotFoundException is
 * reported through the host's WriteError, tagged with the missing object's ID, and is not
 * rethrown. Any other exception is thrown again to the caller.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    
    class GetManagedResourcesErrorHandler : IErrorHandler
    {
        #region Construction

        public GetManagedResourcesErrorHandler(IHostServices hostServices)
        {
            this.hostServices = hostServices;
        }
        #endregion

        #region IErrorHandler Members
        public void HandleException(Exception e)
        {
            // The is test means subclasses of this exception are reported the same way.
            if (e is DirectoryObjectNotFoundException)
            {
                HandleDirectoryObjectNotFound(e as DirectoryObjectNotFoundException);
            }
            else
            {
                throw e;
            }
        }

        #endregion

        #region Helpers

        private void HandleDirectoryObjectNotFound(DirectoryObjectNotFoundException e)
        {
            hostServices.WriteError(e, null, e.ObjectID);
        }
        #endregion

        #region Data
        private readonly IHostServices hostServices;

        #endregion
    }
}
