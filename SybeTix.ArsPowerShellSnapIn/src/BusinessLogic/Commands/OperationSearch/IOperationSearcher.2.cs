/*
 * Declares running a search from an IOperationSearchConfig and returning an IOperationSequence.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationSearcher
    {
        IOperationSequence Execute(IOperationSearchConfig config);
    }
}
