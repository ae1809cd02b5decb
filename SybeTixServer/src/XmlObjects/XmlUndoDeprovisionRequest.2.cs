/*
 * Describes a request to reverse deprovisioning of the object at DN, with the attributes to apply
 * and controls; RequestType reports UndoDeprovision.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot("UndoDeprovisionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlUndoDeprovisionRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;
		[XmlArray("Attributes"), XmlArrayItem("Attribute")]
		public XmlArsAttribute[] Attributes;

		[XmlArray("Controls"), XmlArrayItem("Control")]
		public XmlArsControl[] Controls;		

		public string RequestType
		{
			get
			{
				return "UndoDeprovision";
			}
		}
	}
}
