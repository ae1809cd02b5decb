/*
 * Serialized record of an operation: identifiers, status, timestamps kept as strings, initiator
 * and target information, the request and response, links, an execution report, extensions and
 * previous attribute values. The Guid is held as a nullable value and reaches XML only through the
 * GuidString attribute bridge. TaskCountSpecified uses the serializer's Specified pattern to leave
 * out taskCount when it is zero. The request and response wrappers choose their concrete type from
 * the child element's name.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("Operation", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlOperation
    {
        /// <summary>
        /// A nullable Guid cannot be an XML attribute, so this string stands in for it. A null Guid
        /// gives null, and the serializer then leaves the attribute out.
        /// </summary>
        [XmlAttribute("guid")]
        public string GuidString
        {
            get
            {
                if (!Guid.HasValue)
                {
                    return null;
                }

                // Written in the default hyphenated lowercase form. Input such as "{ABCDEF01-...}"
                // with braces and capitals comes back out without braces and in lowercase.
                return Guid.Value.ToString();
            }
            set
            {
                if (value == null)
                {
                    Guid = null;
                    return;
                }

                // A malformed string throws FormatException here, which makes the whole read fail.
                var id = new Guid(value);
                Guid = id;
            }
        }


        /// <summary>
        /// Kept out of XML so only the string form above is written.
        /// </summary>
        [XmlIgnore]
        public Guid? Guid;


        [XmlAttribute("category")]
        public string Category;


        [XmlAttribute("type")]
        public string Type;


        [XmlAttribute("cleanupTaskID")]
        public string CleanupTaskID;


        [XmlAttribute("databaseGuid")]
        public string DatabaseGuid;


        [XmlAttribute("serverGuid")]
        public string ServerGuid;


        [XmlAttribute("importedDatabaseGuid")]
        public string ImportedDatabaseGuid;


        [XmlAttribute("serverName")]
        public string ServerName;


        [XmlAttribute("id")]
        public string ID;


        [XmlAttribute("parentID")]
        public string ParentID;


        [XmlAttribute("parentType")]
        public string ParentType;


        [XmlAttribute("status")]
        public string Status;


        /// <summary>
        /// Written only when TaskCountSpecified is true, that is, when the value is above zero.
        /// </summary>
        [XmlAttribute("taskCount")]
        public int TaskCount;


        /// <summary>
        /// Follows the serializer's Specified convention. A TaskCount of 0 or less leaves out the
        /// taskCount attribute, while 3 writes taskCount="3".
        /// </summary>
        [XmlIgnore]
        public bool TaskCountSpecified
        {
            get
            {
                return (TaskCount > 0);
            }
            //just dummy value
            set
            {
            }
        }


        [XmlElement("Initiator")]
        public InitiatorInformation Initiator;


        [XmlElement("CancellationInitiator")]
        public InitiatorInformation CancellationInitiator;


        [XmlElement("CancellationReason")]
        public string CancellationReason;


        [XmlElement("CancellationCause")]
        public string CancellationCause;


        [XmlElement("Target")]
        public ObjectInformation Target;


        /// <summary>
        /// Times are kept as raw strings and are not parsed or checked here.
        /// </summary>
        [XmlAttribute("creationTime")]
        public string CreationTime;


        [XmlAttribute("modificationTime")]
        public string ModificationTime;


        /// <summary>
        /// Missing from the XML, this reads as false.
        /// </summary>
        [XmlAttribute("readyForCleanup")]
        public bool ReadyForCleanup;


        [XmlAttribute("operationReason")]
        public string OperationReason;


        [XmlElement("Request")]
        public XmlOperationRequest OperationRequest;


        [XmlElement("Response")]
        public XmlOperationResponse OperationResponse;


        [XmlElement("InitialRequest")]
        public XmlOperationRequest InitialOperationRequest;


        [XmlArray("TargetLinks")]
        [XmlArrayItem("TargetLink")]
        public LinkInformation[] TargetLinks;


        [XmlElement("ExecutionReport")]
        public XmlExecutionReport ExecutionReport;


        [XmlArray("Extensions")]
        [XmlArrayItem("Extension")]
        public XmlOperationExtension[] Extensions;


        [XmlArray("RFIInfos")]
        [XmlArrayItem("RFIInfo")]
        public RFIAdditionalInfo[] RFIAdditionalInformation;


        [XmlArray("PreviousAttributes")]
        [XmlArrayItem("PreviousAttribute")]
        public XmlArsAttribute[] PreviousAttributes;
    }


    public class XmlOperationRequest
    {
        /// <summary>
        /// The child element's name picks the concrete request type. For example,
        /// &lt;ModifyRequest&gt; becomes an XmlModifyObjectRequest, and only that one object fills
        /// Request.
        /// </summary>
        [XmlElement(typeof(XmlDeprovisionRequest), ElementName = "DeprovisionRequest")]
        [XmlElement(typeof(XmlUndoDeprovisionRequest), ElementName = "UndoDeprovisionRequest")]
        [XmlElement(typeof(XmlModifyObjectRequest), ElementName = "ModifyRequest")]
        [XmlElement(typeof(XmlMoveObjectRequest), ElementName = "MoveRequest")]
        [XmlElement(typeof(XmlRenameObjectRequest), ElementName = "RenameRequest")]
        [XmlElement(typeof(XmlRunScheduledWorkflowRequest), ElementName = "RunScheduledWorkflowRequest")]
        [XmlElement(typeof(XmlCreateObjectRequest), ElementName = "CreateRequest")]
        [XmlElement(typeof(XmlDeleteObjectRequest), ElementName = "DeleteRequest")]
        [XmlElement(typeof(XmlUnDeleteRequest), ElementName = "UnDeleteRequest")]
        [XmlElement(typeof(XmlCopyObjectRequest), ElementName = "CopyRequest")]
        public object Request;
    }


    public class XmlOperationResponse
    {
        /// <summary>
        /// Same name-to-type scheme as XmlOperationRequest. A Response holding an unlisted type
        /// cannot be serialized.
        /// </summary>
        [XmlElement(typeof(XmlRunScheduledWorkflowResponse), ElementName = "RunScheduledWorkflowResponse")]
        [XmlElement(typeof(XmlCreateObjectResponse), ElementName = "CreateResponse")]
        [XmlElement(typeof(XmlUndoDeprovisionResponse), ElementName = "UndoDeprovisionResponse")]
        [XmlElement(typeof(XmlMoveObjectResponse), ElementName = "MoveResponse")]
        [XmlElement(typeof(XmlRenameObjectResponse), ElementName = "RenameResponse")]
        [XmlElement(typeof(XmlCopyObjectResponse), ElementName = "CopyResponse")]
        [XmlElement(typeof(XmlModifyObjectResponse), ElementName = "ModifyResponse")]
        [XmlElement(typeof(XmlDeleteObjectResponse), ElementName = "DeleteResponse")]
        [XmlElement(typeof(XmlUnDeleteResponse), ElementName = "UnDeleteResponse")]
        [XmlElement(typeof(XmlDeprovisionResponse), ElementName = "DeprovisionResponse")]
        public object Response;
    }


    [XmlRoot("Extension", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlOperationExtension
    {
        [XmlAttribute("name")]
        public string Name;


        /// <summary>
        /// Captures the extension's child element as raw XML, so its content needs no mapped type.
        /// </summary>
        [XmlAnyElement()]
        public System.Xml.XmlDocument XmlData;
    }
}
