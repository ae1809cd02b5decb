/*
 * Reply to a get-attributes request: the returned controls and the attributes that were read, with
 * their values.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
    [XmlRoot("GetResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlGetAttributesResponse
	{
		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		[XmlArray("Attributes"), XmlArrayItem("Attribute")]
		public XmlArsAttribute[] Attributes;
	}
}
