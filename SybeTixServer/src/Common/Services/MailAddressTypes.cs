using System.Xml.Serialization;

namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// The line of a message a recipient address goes on.
	/// </summary>
	public enum ArsMailAddressType
	{
		To,
		CC,
		BCC
	}

	/// <summary>
	/// The change history settings, one of the XML objects the workflow requests carry.
	/// </summary>
	[XmlRoot("ChangeHistoryConfiguration", Namespace = XmlNamespaceNames.ActiveRolesServer)]
	public class ChangeHistoryConfiguration
	{
	}
}
