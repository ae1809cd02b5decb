/*
 * Maps an ApplicationData XML element to an object: a nullable Guid travels as a string guid
 * attribute, and any embedded XML document goes in a Data element.
 */
using System;
using System.Xml.Serialization;
using System.Xml;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("ApplicationData", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
    public class XmlApplicationData
    {
        [XmlAttribute("guid")]
        public string GuidString
        {
            get
            {
                // A null return makes XmlSerializer leave the guid attribute out entirely.
                if (!Guid.HasValue)
                {
                    return null;
                }
                return Guid.Value.ToString();
            }
            set
            {
                // Missing or empty attribute text clears Guid; other text must parse as a Guid, or
                // FormatException is thrown.
                if (string.IsNullOrEmpty(value))
                {
                    Guid = null;
                }
                else
                {
                    Guid = new System.Guid(value);
                }
            }
        }

        /// <summary>
        /// Kept out of serialization so that only GuidString writes the attribute.
        /// </summary>
        [XmlIgnore]
        public System.Guid? Guid = null;

        [XmlElement("Data")]
        public System.Xml.XmlDocument Data = null;
    }
}
