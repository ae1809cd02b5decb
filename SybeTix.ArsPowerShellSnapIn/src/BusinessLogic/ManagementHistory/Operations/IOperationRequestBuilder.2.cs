/*
 * Converts a server XML operation request into an operation request view.
 */
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationRequestBuilder
    {
        IOperationRequest CreateOperationRequest(XmlOperationRequest xmlRequest);
    }
}
