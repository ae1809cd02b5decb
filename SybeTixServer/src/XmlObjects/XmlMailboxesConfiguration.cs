/*
 * Models a snapshot of mailbox and Exchange topology for XML exchange. It holds mailbox database
 * entries plus organizations nested into administrative groups, servers, and storage groups;
 * databases are linked to servers and storage groups by GUID lists, not by containment.
 * XmlArsMailboxesConfiguration is the top-level type and owns the shared serializer. ToXml writes
 * it as indented text without a declaration, and FromXml reads it back from a reader or a string.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	/// <summary>
	/// One mailbox database, with its storage group and the servers that host it given by GUID.
	/// </summary>
	[XmlRoot("MailboxConfiguration", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlArsMailboxConfiguration
	{
		[XmlAttribute("Name")]
		public string Name;
		[XmlAttribute("DN")]
		public string DN;
		[XmlAttribute("GUID")]
		public Guid GUID;
		[XmlAttribute("ServerName")]
		public string ServerName;
		[XmlAttribute("DisplayName")]
		public string DisplayName;
		[XmlAttribute("StorageGroupGuid")]
		public Guid StorageGroupGuid;
		/// <summary>
		/// Each GUID is written as its own GUID element inside a ServerGUIDs wrapper.
		/// </summary>
		[XmlArray("ServerGUIDs"), XmlArrayItem("GUID")]
		public Guid[] ServerGUIDs;
	}

	public class XmlArsExchangeStorageGroup
	{
		[XmlAttribute("GUID")]
		public Guid GUID;
		[XmlAttribute("DisplayName")]
		public string DisplayName;
		/// <summary>
		/// Refers to databases by GUID, to be matched against MailboxConfiguration entries.
		/// </summary>
		[XmlArray("MailboxDatabases"), XmlArrayItem("GUID")]
		public Guid[] MailboxDatabases;
	}

	public class XmlArsExchangeServer
	{
		[XmlAttribute("DisplayName")]
		public string DisplayName;
		[XmlAttribute("GUID")]
		public Guid GUID;
		[XmlAttribute("DN")]
		public string DN;
		[XmlAttribute("Version")]
		public string Version;
		/// <summary>
		/// XmlElement on an array writes each group as a repeated StorageGroups element with no
		/// wrapper element around them.
		/// </summary>
		[XmlElement("StorageGroups")]
		public XmlArsExchangeStorageGroup[] StorageGroups;
	}

	public class XmlArsExchangeAdminGroup
	{
		[XmlAttribute("DisplayName")]
		public string DisplayName;
		[XmlAttribute("DN")]
		public string DN;
		[XmlArray("ExchangeServers"), XmlArrayItem("ExchangeServer")]
		public XmlArsExchangeServer[] Servers;
		[XmlArray("MailboxDatabases"), XmlArrayItem("GUID")]
		public Guid[] MailboxDatabases;
	}

	public class XmlArsExchangeOrganization
	{
		/// <summary>
		/// Element names are spelled AdminstrativeGroups and AdminstrativeGroup, and incoming XML
		/// must use that exact spelling to be read.
		/// </summary>
		[XmlArray("AdminstrativeGroups"), XmlArrayItem("AdminstrativeGroup")]
		public XmlArsExchangeAdminGroup[] AdminGroups;
		[XmlAttribute("DisplayName")]
		public string DisplayName;
		[XmlAttribute("DN")]
		public string DN;
		[XmlAttribute("GUID")]
		public Guid GUID;
	}

	[XmlRoot("ArsMailboxesConfiguration", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlArsMailboxesConfiguration
	{
		/// <summary>
		/// Typed as Guid, so the Version attribute must hold GUID text, or deserialization fails.
		/// </summary>
		[XmlAttribute("Version")]
		public Guid Version;
		[XmlArray("MailboxDatabases"), XmlArrayItem("MailboxDatabase")]
		public XmlArsMailboxConfiguration[] MailboxConfigurations;
		[XmlArray("ExchangeOrganizations"), XmlArrayItem("ExchangeOrganization")]
		public XmlArsExchangeOrganization[] ExchangeOrganizations;
		/// <summary>
		/// Shared by every call to ToXml and FromXml, which avoids rebuilding the serializer each
		/// time.
		/// </summary>
		private static XmlSerializer _serializer = new XmlSerializer(typeof(XmlArsMailboxesConfiguration));
		public string ToXml()
		{
			var sb = new StringBuilder();
			var cfg = new XmlWriterSettings();
			cfg.Indent = true;
			cfg.OmitXmlDeclaration = true;
			// The writer is disposed before the builder is read, so all buffered output is flushed
			// into sb first.
			using (XmlWriter writer = XmlWriter.Create(sb, cfg))
				this.ToXml(writer);
			return sb.ToString();
		}
		public void ToXml(XmlWriter destination)
		{
			_serializer.Serialize(destination, this);
		}
		/// <summary>
		/// The cast holds because the serializer is built for this type; malformed XML makes
		/// Deserialize throw InvalidOperationException.
		/// </summary>
		public static XmlArsMailboxesConfiguration FromXml(XmlReader source)
		{
			return (XmlArsMailboxesConfiguration)(_serializer.Deserialize(source));
		}
		public static XmlArsMailboxesConfiguration FromXml(string xml)
		{
			using (StringReader sr = new StringReader(xml))
			using (XmlTextReader xtr = new XmlTextReader(sr))
			{
				// With no resolver, external DTDs and entities that the text refers to are not
				// fetched while it is read.
				xtr.XmlResolver = null;
				return XmlArsMailboxesConfiguration.FromXml(xtr);
			}
		}
	}
}
