/*
 * One page of operation search results, with a cookie and a flag telling whether more results are
 * available.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface IOperationSearchResponse
    {
        IEnumerable<IOperation> Operations { get; }
        
        string Cookie { get; }

        bool MoreResultsAvailable { get; }
    }
}
