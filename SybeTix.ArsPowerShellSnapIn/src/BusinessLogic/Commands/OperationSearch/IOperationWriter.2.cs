/*
 * Declares writing a single IOperation; IOperationsWriter handles whole sequences.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    using ManagementHistory.Operations;

    public interface IOperationWriter
    {
        void Write(IOperation operation);
    }
}
