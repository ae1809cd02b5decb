/*
 * Converts one server XML operation into an operation view.
 */
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationBuilder
    {
        IOperation CreateOperation(XmlOperation operation);
    }
}
