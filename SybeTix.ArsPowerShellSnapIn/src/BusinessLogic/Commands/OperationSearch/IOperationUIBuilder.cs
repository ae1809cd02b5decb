/*
 * Maps an operation to its OperationUI object.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationUIBuilder
    {
        OperationUI CreateOperationUI(IOperation operation);
    }
}
