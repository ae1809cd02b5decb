/*
 * Defines XML-serializable shapes: a principal with optional account, policy and application parts
 * whose fields are written as attributes, and root request and response elements for renaming the
 * object named by dn.
 */
using System;

using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	public class XmlPrincipalAccount
	{
		[XmlAttribute("sid")]
		public string SidString;

		[XmlAttribute("isDSAdmin")]
		public bool IsAdministrator = false;
	}

	public class XmlPrincipalApplication
	{
		[XmlAttribute("objectGUID")]
		public string GuidString;
	}

	public class XmlPrincipalPolicy
	{
		[XmlAttribute("policyObjectGUID")]
		public string PolicyObjectGuidString;

		[XmlAttribute("policyID")]
		public string PolicyID;
	}
	
	// Object used for serializing request parameters
	[XmlRoot("RenameRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlRenameObjectRequest : IXmlObjectRequestType
	{
		[XmlAttribute("dn")]
		public string DN;

		[XmlAttribute("newRDN")]
		public string NewRdn;

		[XmlArray("Controls")]
		[XmlArrayItem("Control")]
		public XmlArsControl[] Controls;

		/// <summary>
		/// Fixed value that identifies this payload as a rename request through
		/// IXmlObjectRequestType.
		/// </summary>
		public string RequestType
		{
			get { return "RenameObject"; }
		}
	}

	// Object used for deserializing response payload
	[XmlRoot("RenameResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlRenameObjectResponse
	{
		[XmlArrayItem("Control")]
		[XmlArray("Controls")]
		public XmlArsControl[] Controls;

		/// <summary>
		/// Error is an element beside Controls, and either may be absent in a response.
		/// </summary>
		[XmlElement("Error")]
		public XmlError Error;
	}
	public class XmlPrincipal
	{
		[XmlElement("Account")]
		public XmlPrincipalAccount Account;
		[XmlElement("Policy")]
		public XmlPrincipalPolicy Policy;
		[XmlElement("Application")]
		public XmlPrincipalApplication Application;
	}
}
