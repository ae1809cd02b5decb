/*
 * Declares creating an IOperationSequence from an IOperationSearchRequest, and deriving a
 * size-limited sequence from an existing one.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;

    public interface IOperationSequenceFactory
    {
        IOperationSequence Create(IOperationSearchRequest request);
        IOperationSequence Limit(IOperationSequence sequence, int sizeLimit);
    }
}
