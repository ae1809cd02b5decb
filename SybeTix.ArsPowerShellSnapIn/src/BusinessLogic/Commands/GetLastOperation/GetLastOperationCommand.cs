/*
 * Writes one object describing the last operation recorded in the session, built from the ID and
 * status held in the session variables. The work is done in BeginProcessing, while ProcessRecord
 * and EndProcessing do nothing, so exactly one object is written per invocation whatever the
 * pipeline input.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetLastOperation
{
    internal class GetLastOperationCommand : ICommand
    {
        private readonly ISessionVariables sessionVariables;
        private readonly IHostServices hostServices;

        public GetLastOperationCommand(ISessionVariables sessionVariables, IHostServices hostServices)
        {
            this.sessionVariables = sessionVariables;
            this.hostServices = hostServices;
        }

        #region ICommand Members

        public void BeginProcessing(IParameterCollection parameters)
        {
            // The values are read when processing begins, so the output reflects the session state
            // at the moment the command starts.
            var info = new OperationInfo(sessionVariables.LastOperationID, sessionVariables.LastOperationStatus);
            hostServices.WriteObject(info);
        }

        public void ProcessRecord(IParameterCollection record)
        {
        }

        public void EndProcessing()
        {
        }

        #endregion
    }
}
