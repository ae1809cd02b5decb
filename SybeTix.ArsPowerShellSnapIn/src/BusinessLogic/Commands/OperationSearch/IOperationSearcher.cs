/*
 * Runs an operation search from a config and returns an operation sequence.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationSearcher
    {
        IOperationSequence Execute(IOperationSearchConfig config);
    }
}
