/*
 * One page of task search results, with a cookie and a flag telling whether more results remain.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface ITaskSearchResponse
    {
        IEnumerable<ITask> Tasks { get; }
        
        string Cookie { get; }

        bool MoreResultsAvailable { get; }
    }
}
