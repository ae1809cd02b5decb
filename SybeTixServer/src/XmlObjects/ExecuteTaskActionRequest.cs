/*
 * Request and response envelopes for running a named action on either a task or an operation. Each
 * request carries string identifiers and a list of name/value parameters, and the task request
 * also carries attributes. Both requests implement IXmlObjectRequestType and return a fixed
 * RequestType string for callers to tell them apart. The two response types have no members, so
 * they serialize as an empty root element.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("ExecuteTaskActionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecuteTaskActionRequest : IXmlObjectRequestType
    {
        [XmlAttribute("taskID")]
        public string TaskID;


        [XmlAttribute("action")]
        public string Action;


        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public XmlActionParameter[] Parameters;


        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlArsAttribute[] Attributes;

        /// <summary>
        /// XmlSerializer skips this property because it has no setter. The value is only visible to
        /// code working through IXmlObjectRequestType.
        /// </summary>
        public string RequestType
        {
            get
            {
                return "ExecuteTaskAction";
            }
        }
    }


    [XmlRoot("ExecuteOperationActionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecuteOperationActionRequest : IXmlObjectRequestType
    {
        [XmlAttribute("operationID")]
        public string OperationID;


        [XmlAttribute("action")]
        public string Action;

        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public XmlActionParameter[] Parameters;
        public string RequestType
        {
            get
            {
                return "ExecuteOperationAction";
            }
        }
    }


    /// <summary>
    /// A parameter is written as &lt;Parameter name="..."&gt;value&lt;/Parameter&gt;, with the
    /// value taken from the element's text content.
    /// </summary>
    public class XmlActionParameter
    {
        [XmlAttribute("name")]
        public string Name;

        [XmlText]
        public string Value;
    }


    [XmlRoot("ExecuteTaskActionResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecuteTaskActionResponse
    {
    }


    [XmlRoot("ExecuteOperationActionResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlExecuteOperationActionResponse
    {
    }
}
