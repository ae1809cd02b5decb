/*
 * One page of operation search results: the operations found, a Cookie for the next request, and
 * whether this is the LastPage.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using System.Collections.Generic;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
    public interface IOperationSearchResponse
    {
        IEnumerable<IOperation> Operations { get; }
        string Cookie { get; }
        bool LastPage { get; }
    }
}
