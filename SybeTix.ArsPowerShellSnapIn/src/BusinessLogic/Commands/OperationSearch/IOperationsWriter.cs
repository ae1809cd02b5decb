/*
 * Writes a whole operation sequence, as opposed to IOperationWriter's single item.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationsWriter
    {
        void Write(IOperationSequence operations);
    }
}
