/*
 * Declares conversion of an XmlOperation array into a sequence of IOperation values.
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
