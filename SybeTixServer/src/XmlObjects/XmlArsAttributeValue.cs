/*
 * One value held as element text, optionally flagged as base64.
 */
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRootAttribute("Value", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public sealed class XmlArsAttributeValue
    {

        [XmlTextAttribute(typeof(string))]
        public string XmlValue;

        [XmlAttributeAttribute("base64")]
        public bool Base64;
        /// <summary>
        /// A plain field, unlike the Encrypted flags: base64 is written only when this is true, and
        /// reading sets it when the attribute is present.
        /// </summary>
        [XmlIgnoreAttribute]
        public bool Base64Specified;

        public XmlArsAttributeValue()
        {
        }

        public XmlArsAttributeValue(string value)
        {
            XmlValue = value;
        }
    }
}
