/*
 * Writes a service identifier as the guid attribute; the Guid property parses that string on every
 * read.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    public class XmlAdministrationService
    {
        [XmlAttributeAttribute("guid")]
        public string GuidString;
        [XmlIgnore]
        public Guid Guid { get { return new Guid(GuidString);} set { GuidString = value.ToString(); } }	
    }
}
