/*
 * Writes one operation; IOperationsWriter handles a whole sequence.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationWriter
    {
        void Write(IOperation operation);
    }
}
