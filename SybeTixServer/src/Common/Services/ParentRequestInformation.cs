/*
 * Holds the operation ID, operation type and initiator of a parent request; the constructor only
 * stores its three arguments, and all three stay settable.
 */
using System.Xml.Serialization;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    public class ParentRequestInformation
    {
        public string OperationID {get;set;}
        public string OperationType { get; set; }
        public InitiatorInformation Initiator { get; set; }

        public ParentRequestInformation(string operationID, string operationType, InitiatorInformation initiator)
        {
            this.OperationID = operationID;
            this.OperationType = operationType;
            this.Initiator = initiator;
        }
    }
}
