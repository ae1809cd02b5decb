/*
 * Declares conversion of one XmlOperation record into an IOperation.
 */
using SybeTixServer.XmlObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationBuilder
    {
        IOperation CreateOperation(XmlOperation operation);
    }
}
