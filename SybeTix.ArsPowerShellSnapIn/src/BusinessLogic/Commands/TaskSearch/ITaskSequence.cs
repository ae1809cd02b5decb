using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    /// <summary>
    /// Tasks read lazily from the service; disposing ends the reading.
    /// </summary>
    public interface ITaskSequence : IEnumerable<ITask>, IDisposable
    {
    }
}
