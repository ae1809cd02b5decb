/*
 * Creates a task sequence from a search request; Limit and Filter each take an existing sequence
 * and return a sequence, by size limit or by search config.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSequenceFactory
    {
        ITaskSequence Create(ITaskSearchRequest request);
        ITaskSequence Limit(ITaskSequence taskSequence, int sizeLimit);
        ITaskSequence Filter(ITaskSequence taskSequence,
                             ITaskSearchConfig config);
    }
}
