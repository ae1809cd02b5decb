/*
 * One page of task search results with a Cookie; unlike the operation response, it has no LastPage
 * flag.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using System.Collections.Generic;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface ITaskSearchResponse
    {
        IEnumerable<ITask> Tasks { get; }
        string Cookie { get; }
    }
}
