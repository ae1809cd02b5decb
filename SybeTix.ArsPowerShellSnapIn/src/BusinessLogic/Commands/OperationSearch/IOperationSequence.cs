using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    /// <summary>
    /// Operations read lazily from the service; disposing ends the reading.
    /// </summary>
    public interface IOperationSequence : IEnumerable<IOperation>, IDisposable
    {
    }
}
