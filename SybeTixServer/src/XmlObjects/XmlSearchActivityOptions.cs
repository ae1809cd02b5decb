/*
 * Defines the options block of a search activity. XmlSearchActivityOptions holds a search filter,
 * a search type, a FindIn list of ArsToken objects and one optional child element per kind of
 * scope or criterion, each backed by a small class here. On read, XmlSerializer builds each class
 * with its parameterless constructor and then sets only the members present in the XML, so
 * constructor and initializer defaults survive for anything missing. The copy constructors copy
 * every member; since these are value types or strings, a copy shares no mutable state with its
 * source.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	/// <summary>
	/// Holds the inactive-account criteria. All five settings are attributes, and the parameterless
	/// constructor supplies the values used when an attribute is absent.
	/// </summary>
	[XmlRoot (ElementName = XmlElementNames.InactiveAccounts, Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsInactiveAccounts
	{
		[XmlAttribute (AttributeName = XmlAttibuteNames.IsEnabled)]
		public bool IsEnabled { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.Flags)]
		public InactiveAccountFlags Flags { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.DaysSinceAccountExpiration)]
		public int DaysSinceAccountExpiration { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.DaysSincePasswordChange)]
		public int DaysSincePasswordChange { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.DaysSinceLastLogon)]
		public int DaysSinceLastLogon { get; set; }

		/// <summary>
		/// Example: an element carrying only the IsEnabled attribute set to true deserializes with
		/// Flags All, 120 days since last logon, 120 days since password change and 30 days since
		/// account expiration. A new instance starts disabled.
		/// </summary>
		public XmlSearchActivityOptionsInactiveAccounts()
		{
			IsEnabled = false;
			Flags = InactiveAccountFlags.All;
			DaysSinceLastLogon = 120;
			DaysSincePasswordChange = 120;
			DaysSinceAccountExpiration = 30;
		}

		/// <summary>
		/// Copies all five settings from obj. A null obj throws.
		/// </summary>
		public XmlSearchActivityOptionsInactiveAccounts (XmlSearchActivityOptionsInactiveAccounts obj)
		{
			IsEnabled = obj.IsEnabled;
			Flags = obj.Flags;
			DaysSinceAccountExpiration = obj.DaysSinceAccountExpiration;
			DaysSincePasswordChange = obj.DaysSincePasswordChange;
			DaysSinceLastLogon = obj.DaysSinceLastLogon;
		}
	}
	/// <summary>
	/// This class has no constructor, so a missing Flags attribute reads as the enum's default
	/// value and a missing Keywords element stays null.
	/// </summary>
	[XmlRoot (ElementName = XmlElementNames.Groups, Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsGroup
	{
		[XmlAttribute (AttributeName = XmlAttibuteNames.IsEnabled)]
		public bool IsEnabled { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.Flags)]
		public GroupFlags Flags { get; set; }

		[XmlElement (XmlElementNames.Keywords)]
		public string Keywords { get; set; }
	}

	/// <summary>
	/// Role is written as an element rather than an attribute, unlike most of the enum settings
	/// here.
	/// </summary>
	[XmlRoot (ElementName = XmlElementNames.Computers, Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsComputers
	{
		[XmlElement (XmlElementNames.Role)]
		public ComputerRole Role { get; set; }
	}

	[XmlRoot (ElementName = XmlElementNames.Printers, Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsPrinters
	{
		[XmlElement (XmlElementNames.Model)]
		public string Model { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.Caps)]
		public PrinterCaps Caps { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.PaperSize)]
		public string PaperSize { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.Resolution)]
		public string Resolution { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.Speed)]
		public int Speed { get; set; }

		/// <summary>
		/// Explicit parameterless constructor for XmlSerializer, needed because the copy
		/// constructor below replaces the implicit one.
		/// </summary>
		public XmlSearchActivityOptionsPrinters()
		{
		}

		public XmlSearchActivityOptionsPrinters (XmlSearchActivityOptionsPrinters obj)
		{
			Model = obj.Model;
			Caps = obj.Caps;
			PaperSize = obj.PaperSize;
			Resolution = obj.Resolution;
			Speed = obj.Speed;
		}
	}

	/// <summary>
	/// The root name is a literal, as is the matching ASQ element name in XmlSearchActivityOptions.
	/// </summary>
	[XmlRoot (ElementName = "ASQ", Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsASQ
	{
		[XmlAttribute (AttributeName = XmlAttibuteNames.Attribute)]
		public string Attribute;

		public XmlSearchActivityOptionsASQ()
		{
		}

		public XmlSearchActivityOptionsASQ (XmlSearchActivityOptionsASQ obj)
		{
			Attribute = obj.Attribute;
		}
	}

	/// <summary>
	/// XmlRoot applies only when this class is serialized on its own. Inside
	/// XmlSearchActivityOptions, the Exchange member's XmlElement name is used instead.
	/// </summary>
	[XmlRoot (ElementName = "ExchangeGeneral", Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsExchangeGeneral
	{
		[XmlAttribute (AttributeName = XmlAttibuteNames.IsEnabled)]
		public bool IsEnabled { get; set; }

		[XmlAttribute (AttributeName = XmlAttibuteNames.Flags)]
		public ExchangeRecipients Flags { get; set; }
	}

	[XmlRoot (ElementName = XmlElementNames.ExchangeStorage, Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsExchangeStorage
	{
		[XmlElement (XmlElementNames.Type)]
		public ExchangeStorageType Type { get; set; }

		/// <summary>
		/// Server and Store are Guid elements, so reading fails on text that is not a valid GUID.
		/// </summary>
		[XmlElement (XmlElementNames.Server)]
		public Guid Server { get; set; }

		[XmlElement (XmlElementNames.Store)]
		public Guid Store { get; set; }

		public XmlSearchActivityOptionsExchangeStorage()
		{}

		public XmlSearchActivityOptionsExchangeStorage(XmlSearchActivityOptionsExchangeStorage obj)
		{
			this.Type = obj.Type;
			this.Server = obj.Server;
			this.Store = obj.Store;
		}
	}

	[XmlRoot (ElementName = XmlElementNames.ManagedResourcesScope, Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsManagedResourcesScope
	{
		[XmlAttribute (AttributeName = XmlAttibuteNames.Flags)]
		public ManagedResourcesFlags Flags { get; set; }
	}

	[XmlRoot (ElementName = XmlElementNames.ContainerScope, Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsContainerScope
	{
		[XmlAttribute (AttributeName = XmlAttibuteNames.SearchLevel)]
		public SearchLevel SearchLevel { get; set; }
	}

	[XmlRoot (ElementName = XmlElementNames.GroupForMembersScope, Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptionsGroupForMembersScope
	{
		[XmlAttribute (AttributeName = XmlAttibuteNames.Flags)]
		public GroupForMembersFlags Flags { get; set; }
	}

	/// <summary>
	/// Every scope and criterion member is a reference that stays null when its element is absent,
	/// and XmlSerializer omits null members on write. As a result, a document carries only the
	/// blocks that were set.
	/// </summary>
	[XmlRoot (ElementName = XmlElementNames.SearchActivityOptions, Namespace = Schemas.V10.MessagesNamespace)]
	public class XmlSearchActivityOptions
	{
		[XmlElement (XmlElementNames.SearchFilter)]
		public AdvancedConditionOperationFilter SearchFilter;

		/// <summary>
		/// Type, like the enum attributes in the classes above, must use names the enum defines, or
		/// deserialization throws.
		/// </summary>
		[XmlAttribute (AttributeName = XmlAttibuteNames.Type)]
		public SearchActivityType Type { get; set; }

		/// <summary>
		/// FindIn is wrapped in one element with an Object child per ArsToken. An empty array
		/// writes an empty wrapper, and a null array writes nothing.
		/// </summary>
		[XmlArray (XmlElementNames.FindIn)]
		[XmlArrayItem (XmlElementNames.Object)]
		public ArsToken[] FindIn{ get; set; }

		[XmlElement(ElementName = XmlElementNames.ContainerScope)]
		public XmlSearchActivityOptionsContainerScope ContainerScope { get; set; }

		[XmlElement (ElementName = XmlElementNames.ManagedResourcesScope)]
		public XmlSearchActivityOptionsManagedResourcesScope ManagedResourcesScope { get; set; }

		[XmlElement (ElementName = XmlElementNames.GroupForMembersScope)]
		public XmlSearchActivityOptionsGroupForMembersScope GroupForMembersScope { get; set; }

		[XmlElement (ElementName = XmlElementNames.ExchangeStorage)]
		public XmlSearchActivityOptionsExchangeStorage ExchangeStorage { get; set; }

		[XmlElement (ElementName = XmlElementNames.Exchange)]
		public XmlSearchActivityOptionsExchangeGeneral Exchange { get; set; }

		[XmlElement (ElementName = XmlElementNames.InactiveAccounts)]
		public XmlSearchActivityOptionsInactiveAccounts InactiveAccounts { get; set; }

		[XmlElement (ElementName = XmlElementNames.Groups)]
		public XmlSearchActivityOptionsGroup Groups { get; set; }

		[XmlElement (ElementName = XmlElementNames.Computers)]
		public XmlSearchActivityOptionsComputers Computers { get; set; }

		[XmlElement (ElementName = XmlElementNames.Printers)]
		public XmlSearchActivityOptionsPrinters Printers { get; set; }

		[XmlElement (ElementName = "ASQ")]
		public XmlSearchActivityOptionsASQ ASQ { get; set; }

		/// <summary>
		/// Initialized to AllAD, so a document without this element deserializes with AllAD. As a
		/// value type, it is always written.
		/// </summary>
		[XmlElement (ElementName = XmlElementNames.FindAndCheckCategory)]
		public FindAndCheckCategory FindAndCheckCategory = FindAndCheckCategory.AllAD;
	}
}
