/*
 * Turns a LookupRequest into an XML-serializable copy and writes it as indented XML text. Create
 * builds an instance and calls Initialize, which copies the computer name and the five Return
 * flags, then converts the lookup items through XmlLookupItem.Create and the controls through
 * RequestSerializationHelpers. ToXml then runs a serializer that all instances share over those
 * copied fields.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace SybeTixServer.XmlObjects
{
    using Requests;

    /// <summary>
    /// Represents lookup request in a serializable form.
    /// </summary>
    [XmlRoot("LookupRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlLookupRequest
    {
        public XmlLookupRequest()
        {
        }

        [XmlAttribute("computerName")]
        public string ComputerName;

        [XmlAttribute("returnGuid")]
        public bool ReturnGuid;

        [XmlAttribute("returnSid")]
        public bool ReturnSid;

        [XmlAttribute("returnObjectClass")]
        public bool ReturnObjectClass;

        [XmlAttribute("returnDN")]
        public bool ReturnDN;

        [XmlAttribute("returnAccountName")]
        public bool ReturnAccountName;

        [XmlArray("LookupItems"), XmlArrayItem("LookupItem")]
        public XmlLookupItem[] Items;

        [XmlArray("Controls"), XmlArrayItem("Control")]
        public XmlArsControl[] Controls;

        /// <summary>
        /// Returns a copy of lookup request in a serializable form.
        /// </summary>
        /// <param name="request">Actual lookup request.</param>
        /// <returns>Instance of XmlLookupRequest type.</returns>
        public static XmlLookupRequest Create(LookupRequest request)
        {
            XmlLookupRequest result = new XmlLookupRequest();
            result.Initialize(request);
            return result;
        }

        /// <summary>
        /// A null request returns at once and leaves every field at its default: null strings,
        /// false flags, and null arrays.
        /// </summary>
        public void Initialize(LookupRequest lookupRequest)
        {
            if (lookupRequest == null) return;

            this.ComputerName = lookupRequest.ComputerName;
            this.ReturnGuid = lookupRequest.ReturnGuid;
            this.ReturnSid = lookupRequest.ReturnSid;
            this.ReturnObjectClass = lookupRequest.ReturnObjectClass;
            this.ReturnDN = lookupRequest.ReturnDN;
            this.ReturnAccountName = lookupRequest.ReturnAccountName;

            // When Objects is null, Items stays null, and XmlSerializer then writes no LookupItems
            // element instead of an empty one.
            if (lookupRequest.Objects != null)
            {
                System.Collections.Generic.List<XmlLookupItem> objList = new System.Collections.Generic.List<XmlLookupItem>();
                foreach (LookupItem item in lookupRequest.Objects)
                {
                    // Items keep the request's order. A null entry still adds an XmlLookupItem,
                    // but all its fields stay at their defaults because XmlLookupItem.Initialize
                    // returns early on null.
                    objList.Add(XmlLookupItem.Create(item));
                }
                this.Items = objList.ToArray();
            }

            // Runs even when Objects is null, so controls are copied independently of the items.
            this.Controls = RequestSerializationHelpers.ConvertArsControlCollectionToXmlObjectArray(lookupRequest.Controls);
        }

        /// <summary>
        /// Built once per type and shared, because constructing an XmlSerializer for a type is
        /// costly.
        /// </summary>
        private static System.Xml.Serialization.XmlSerializer _serializer = new System.Xml.Serialization.XmlSerializer(typeof(XmlLookupRequest));

        /// <summary>
        /// Serializes the XmlLookupRequest object into XML.
        /// </summary>
        /// <returns>XmlLookupRequest object as XML text.</returns>
        public string ToXml()
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings cfg = new XmlWriterSettings();
            cfg.Indent = true;

            // The writer targets a StringBuilder, so the XML declaration it emits names utf-16 as
            // the encoding.
            using (XmlWriter writer = XmlWriter.Create(sb, cfg))
            {
                _serializer.Serialize(writer, this);
                return sb.ToString();
            }
        }

    }
}
