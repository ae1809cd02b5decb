/*
 * Declares a handler that is passed an exception to deal with.
 */
using System;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers
{
    public interface IErrorHandler
    {
        void HandleException(Exception e);
    }
}
