using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    /// <summary>
    /// The tasks a search yields, read page by page; disposing it ends the search.
    /// </summary>
    public interface ITaskSequence : IEnumerable<ITask>, IDisposable
    {
    }
}
