/*
 * Create makes an ITaskSequence from a search request; Limit and Filter each take a sequence and
 * return another, so they can be chained over the result of Create.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSequenceFactory
    {
        ITaskSequence Create(ITaskSearchRequest request);

        ITaskSequence Limit(ITaskSequence taskSequence, int sizeLimit);

        ITaskSequence Filter(
            ITaskSequence taskSequence,
            ITaskSearchConfig config);
    }
}
