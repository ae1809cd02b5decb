using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    /// <summary>
    /// The operations a search yields, read page by page; disposing it ends the search.
    /// </summary>
    public interface IOperationSequence : IEnumerable<IOperation>, IDisposable
    {
    }
}
