using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    using Requests;
    using System.Text;

    /// <summary>
    /// Represents response to lookup request in serializable form.
    /// </summary>
    [XmlRoot("LookupResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlLookupResponse
    {
        public XmlLookupResponse()
        {
        }

        /// <summary>
        /// Lookup items syncronised with the original collection of lookup
        /// items passed with actual lookup request.
        /// </summary>
        [XmlArray("Results"), XmlArrayItem("Result")]
        public XmlLookupItem[] Results;

        [XmlArray("Controls"), XmlArrayItem("Control")]
        public XmlArsControl[] Controls;


        /// <summary>
        /// Returns a copy of lookup response in a serializable form.
        /// </summary>
        /// <param name="lookupResponse">Actual lookup response.</param>
        /// <returns>Instance of XmlLookupResponse type.</returns>
        public static XmlLookupResponse Create(LookupResponse lookupResponse)
        {
            XmlLookupResponse result = new XmlLookupResponse();
            result.Initialize(lookupResponse);
            return result;
        }

        /// <summary>
        /// One serializer per type is built once and shared, because building an XmlSerializer is
        /// expensive.
        /// </summary>
        private static System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(XmlLookupResponse));

        public void Initialize(LookupResponse lookupResponse)
        {
            // A null response leaves the fields at their default values.
            if (lookupResponse == null) return;

            // When Results is null, the Results element is omitted. Order is kept, so index i
            // matches request item i.
            if (lookupResponse.Results != null)
            {
                System.Collections.Generic.List<XmlLookupItem> objList = new System.Collections.Generic.List<XmlLookupItem>();
                foreach (LookupItem item in lookupResponse.Results)
                {
                    objList.Add(XmlLookupItem.Create(item));
                }
                this.Results = objList.ToArray();
            }

            // Controls are copied whether or not any results are present.
            this.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(lookupResponse.Controls);
        }

        /// <summary>
        /// Serializes the XmlLookupResponse into XML.
        /// </summary>
        /// <returns>XmlLookupResponse object as XML text.</returns>
        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings cfg = new XmlWriterSettings();
            cfg.Indent = true;

            // The string is read inside the using block. It has an indented layout and an XML
            // declaration.
            using (XmlWriter writer = XmlWriter.Create(sb, cfg))
            {
                _serializer.Serialize(writer, this);
                return sb.ToString();
            }
        }
    }

    /// <summary>
    /// Represents lookup item. Lookup item can be determined either by distinguished name,
    /// GUID, security identifier, or account name.
    /// </summary>
    public class XmlLookupItem
    {
        /// <summary>
        /// NTAccount to search for the object.
        /// </summary>
        [XmlAttribute("ntAccount")]
        public string NTAccount;

        /// <summary>
        /// Lookup result: object's distinguished name. Null, if no matching object found.
        /// </summary>
        [XmlAttribute("dn")]
        public string DN;

        /// <summary>
        /// Lookup result: the standard partition object belongs to. Null, if no matching object found.
        /// </summary>
        [XmlAttribute("namingContext")]
        public string NamingContext;

        /// <summary>
        /// Lookup result: object class. Null, if no matching object found, or if the ReturnObjectClass
        /// parameter of the lookup was set to false.
        /// </summary>
        [XmlAttribute("objectClass")]
        public string ObjectClass;

        /// <summary>
        /// Lookup result: the objectGUID attribute of the object. Null, if no matching
        /// object found, of if the ReturnGuid parameter of the lookup was set to false.
        /// </summary>
        [XmlAttribute("guid")]
        public string Guid;

        /// <summary>
        /// Lookup result: the objectSid attribute of the object. Null, if no matching
        /// object found, of if the ReturnSid parameter of the lookup was set to false.
        /// </summary>
        [XmlAttribute("sid")]
        public string Sid;

        /// <summary>
        /// Lookup result: te lastKnownParent attribute of the object. May be set for deleted objects,
        /// usually is null.
        /// </summary>
        [XmlAttribute("lastKnownParent")]
        public string LastKnownParent;

        /// <summary>
        /// The result of operation.
        /// </summary>
        [XmlAttribute("status")]
        public LookupItemStatus Status;

        /// <summary>
        /// Returns a copy of lookup item in a serializable form.
        /// </summary>
        /// <param name="lookupItem">Actual lookup item.</param>
        /// <returns>Instance of XmlLookupItem type.</returns>
        public static XmlLookupItem Create(LookupItem lookupItem)
        {
            XmlLookupItem result = new XmlLookupItem();
            result.Initialize(lookupItem);
            return result;
        }

        public void Initialize(LookupItem lookupItem)
        {
            // A null item is left empty, with Status at its enum default.
            if (lookupItem == null) return;

            // Only the account's Value text is kept. When NTAccount is null, the attribute is left
            // out.
            if (lookupItem.NTAccount != null)
                this.NTAccount = lookupItem.NTAccount.Value;

            this.DN = lookupItem.DN;
            this.NamingContext = lookupItem.NamingContext;
            this.ObjectClass = lookupItem.ObjectClass;

            // Guid holds a nullable value here. When no GUID was returned, the attribute is left
            // null and omitted.
            if (lookupItem.Guid != null)
                this.Guid = lookupItem.Guid.Value.ToString();

            // The SID goes out in its ToString form. When it is null, the attribute is left out.
            if (lookupItem.Sid != null)
                this.Sid = lookupItem.Sid.ToString();

            this.LastKnownParent = lookupItem.LastKnownParent;
            // Status is always written, even for an item that has no match.
            this.Status = lookupItem.Status;
        }
    }
}
