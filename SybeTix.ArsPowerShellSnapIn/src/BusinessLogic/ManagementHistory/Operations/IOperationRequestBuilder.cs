/*
 * Declares conversion of one XmlOperationRequest record into an IOperationRequest.
 */
using SybeTixServer.XmlObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations
{
    public interface IOperationRequestBuilder
    {
        IOperationRequest CreateOperationRequest(XmlOperationRequest xmlRequest);
    }
}
