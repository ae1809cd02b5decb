/*
 * Emits one operation to the host. The UI builder wraps it in its type-specific UI object, and the
 * host services write that object to the output.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	using SybeTix.ArsPowerShellSnapIn.UI;

    public class OperationWriter : IOperationWriter
    {
		private readonly IOperationUIBuilder uiBuilder;
        private readonly IHostServices hostServices;

        public OperationWriter(IHostServices hostServices, IOperationUIBuilder uiBuilder)
        {
            this.hostServices = hostServices;
            this.uiBuilder = uiBuilder;
        }

        public void Write(IOperation operation)
        {
			OperationUI operationUI = uiBuilder.CreateOperationUI(operation);
			hostServices.WriteObject(operationUI);
        }
    }
}
