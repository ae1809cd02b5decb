/*
 * Converts an array of server XML operations into a sequence of operation views.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationListBuilder
    {
        IEnumerable<IOperation> CreateOperationList(XmlOperation[] xmlOperations);
    }
}
