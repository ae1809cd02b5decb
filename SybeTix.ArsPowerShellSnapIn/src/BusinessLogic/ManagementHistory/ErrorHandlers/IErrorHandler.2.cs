/*
 * Receives exceptions raised during management history processing for handling.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ErrorHandlers
{
    public interface IErrorHandler
    {
        void HandleException(Exception e);
    }
}
