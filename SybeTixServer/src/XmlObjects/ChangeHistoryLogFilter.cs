/*
 * Deserialization shape of an ObjectHistoryFilter document: a Classes list, each class named by an
 * attribute and carrying its own list of attribute names.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    public class XmlChangeHistoryLogClassFilter
    {
        [XmlAttribute("name")]
        public string Name;


        [XmlArray("Attributes")]
        [XmlArrayItem("Attribute")]
        public XmlArsAttributeName[] Attributes;


    }


    [XmlRoot("ObjectHistoryFilter")]
    public class XmlChangeHistoryLogFilter
    {
        [XmlArray("Classes")]
        [XmlArrayItem("Class")]
        public XmlChangeHistoryLogClassFilter[] Classes;
    }
}
