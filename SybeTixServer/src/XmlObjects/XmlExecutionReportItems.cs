using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.ARSAdministration;

namespace SybeTixServer.XmlObjects
{
	/// <summary>
	/// Report node holding a table of attribute changes (name, old values, new values).
	/// </summary>
	public class XmlExecutionReportAttributeTableItem : XmlExecutionReportBaseItem
	{
		[XmlAttribute ("column1Name")]
		public string												Column1Name;

		[XmlAttribute ("column2Name")]
		public string												Column2Name;

		[XmlAttribute ("column3Name")]
		public string												Column3Name;

		[XmlAttribute ("twoColumns")]
		public bool													TwoColumns;

		[XmlArrayItem ("Attribute")]
		[XmlArray ("Attributes")]
		public XmlExecutionReportAttributeItem[]					Attributes;
	}

	/// <summary>
	/// One row of an attribute table.
	/// </summary>
	public class XmlExecutionReportAttributeItem
	{
		[XmlAttribute ("name")]
		public string												Name;

		[XmlAttribute ("type")]
		public ArsAttributeType										Type;

		[XmlArrayItem ("Value")]
		[XmlArray ("OldValues")]
		public XmlArsAttributeValue[]								OldValues;

		[XmlArrayItem ("Value")]
		[XmlArray ("NewValues")]
		public XmlArsAttributeValue[]								NewValues;
	}

	/// <summary>
	/// Report node holding a list of directory objects.
	/// </summary>
	public class XmlExecutionReportObjectListItem : XmlExecutionReportBaseItem
	{
		[XmlArrayItem ("Object")]
		[XmlArray ("Objects")]
		public XmlExecutionReportObjectItem[]						Objects;
	}

	/// <summary>
	/// One object of an object list.
	/// </summary>
	public class XmlExecutionReportObjectItem
	{
		[XmlAttribute ("type")]
		public ExecutionReportObjectItemType						Type;

		[XmlAttribute ("linkTo")]
		public string												LinkTo;

		[XmlElement ("DisplayName")]
		public string												DisplayName;

		[XmlElement ("Description")]
		public string												Description;
	}

	/// <summary>
	/// Report node holding a list of named entries.
	/// </summary>
	public class XmlExecutionReportList : XmlExecutionReportBaseItem
	{
		[XmlArrayItem ("ListItem")]
		[XmlArray ("ListItems")]
		public XmlExecutionReportListItem[]							ListItems;
	}

	/// <summary>
	/// One entry of a list: a name and its description.
	/// </summary>
	public class XmlExecutionReportListItem
	{
		[XmlAttribute ("name")]
		public string												Name;

		[XmlElement ("Description")]
		public string												Description;
	}
}
