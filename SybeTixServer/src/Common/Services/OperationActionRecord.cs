using System;
using System.Xml.Serialization;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;


namespace SybeTixServer.Common.Services
{
    /// <summary>
    /// Contains information about each executed operation
    /// </summary>
    public class OperationActionRecord
    {
        #region Properties

        private ExecuteOperationActionRequest _request;
        private InitiatorInformation _initiator;

        /// <summary>
        /// Information about initiator of operation
        /// </summary>
        public InitiatorInformation Initiator 
        {
            get
            {
                return _initiator;
            }
            set
            {
                _initiator = value;
            }
        }

        /// <summary>
        /// Full request containing information about operation request.
        /// </summary>
        public ExecuteOperationActionRequest Request 
        { 
             get
            {
                return _request;
            }
            set
            {
                _request = value;
            }
        }

        /// <summary>
        /// Response of operation action execution
        /// </summary>
        public ExecuteOperationActionResponse Response
        {
            get
            {
                if(_request == null)
                    return null;

                return _request.Response;
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Converts operation action record into serializable structure
        /// </summary>
        /// <returns></returns>
        public XmlObjects.XmlOperationActionRecord ToXmlObject()
        {
            XmlObjects.XmlOperationActionRecord xmlObject = new XmlObjects.XmlOperationActionRecord();

            xmlObject.Initiator = Initiator;

            if(_request !=null)
            {
                // Response is read from the request without a null check, so this block expects a
                // request to always carry a response object.
                xmlObject.Request  = (XmlObjects.XmlExecuteOperationActionRequest)_request.ToXmlObject();
                xmlObject.Response = (XmlObjects.XmlExecuteOperationActionResponse)_request.Response.ToXmlObject(_request);
            }

            return xmlObject;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationActionRecord "/> class from XML-serialized data.
        /// </summary>
        /// <param name="xml">XML-serialized object containing operation action record information.</param>
        public static OperationActionRecord FromXml(string xml)
        {
            // The shared Request serializer is used here, so this XML format matches whatever
            // ToXml writes through the same serializer.
            object xmlObject =
                Requests.Request.XmlSerializer.Deserialize(
                    typeof(XmlObjects.XmlOperationActionRecord), xml);

            return FromXmlObject((XmlObjects.XmlOperationActionRecord)xmlObject);
        }

        /// <summary>
        /// Converts operation action record information into XML form.
        /// </summary>
        /// <returns>String containing operation action record information in XML form.</returns>
        public string ToXml()
        {
            return Requests.Request.XmlSerializer.Serialize(ToXmlObject());
        }

        /// <summary>
        /// Creates a operation action record information based on XML object data.
        /// </summary>
        /// <param name="source">Source XML object to create operation action record from.</param>
        /// <returns>Operation action record information.</returns>
        public static OperationActionRecord FromXmlObject(XmlObjects.XmlOperationActionRecord source)
        {
            // With a null request in the XML, the record keeps a null request, and Response then
            // also reads as null.
            var result = new OperationActionRecord();
            
            result._initiator = source.Initiator;

            if(source.Request != null)
            {
                // The response must be filled after the request is rebuilt, because
                // InitFromXmlObject receives the rebuilt request along with the XML response.
                result._request = (ExecuteOperationActionRequest)Requests.Request.FromXmlObject(source.Request);
                
                // Invoke InitFromXmlObject of Response as well as the Request to populate response collection which 
                // resides on Response.
                result._request.Response.InitFromXmlObject(result._request, source.Response);
            }

            return result;
        }
        #endregion
    }
}
