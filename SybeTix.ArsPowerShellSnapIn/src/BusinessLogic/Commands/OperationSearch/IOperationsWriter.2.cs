/*
 * Declares writing a whole IOperationSequence, where IOperationWriter writes a single operation.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationsWriter
    {
        void Write(IOperationSequence operations);
    }
}
