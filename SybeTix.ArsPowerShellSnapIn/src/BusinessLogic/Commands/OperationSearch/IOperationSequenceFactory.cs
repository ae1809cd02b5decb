/*
 * Creates an operation sequence from a search request.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationSequenceFactory
    {
        IOperationSequence Create(IOperationSearchRequest request);

        /// <summary>
        /// Returns a sequence for a given sequence and size limit, matching the config's SizeLimit.
        /// </summary>
        IOperationSequence Limit(IOperationSequence sequence, int sizeLimit);
    }
}
