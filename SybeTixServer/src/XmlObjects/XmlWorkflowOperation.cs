/*
 * Defines the XML form of a workflow execution report and of the operation snapshots it embeds.
 * XmlExecutionReport holds a version string and top-level sections. Every report item derives from
 * XmlExecutionReportBaseItem, whose Items array can hold further items, so a report is a tree of
 * sections with nested text, operation, attribute table, object list and list items. An operation
 * item carries an XmlReportOperationFragment that describes the operation's identity, state,
 * initiator, target, links, previous attribute values and request.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;
using SybeTixServer.ARSAdministration;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName="WorkflowOperationFragment", Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlReportOperationFragment
	{
		[XmlAttribute ("id")]
		public string												Id { get; set; }

		[XmlAttribute ("guid")]
		public string												Guid { get; set; }

		[XmlAttribute ("parentID")]
		public string												ParentId { get; set; }

		[XmlAttribute ("parentType")]
		public string												ParentType { get; set; }

		[XmlAttribute ("type")]
		public string												Type { get; set; }

		[XmlAttribute ("status")]
		public string												Status { get; set; }

		/// <summary>
		/// This is a DateTime attribute, so XmlSerializer writes and reads it in xs:dateTime text
		/// form, unlike the string times of the task classes.
		/// </summary>
		[XmlAttribute ("modified")]
		public DateTime												LastModified { get; set; }

		[XmlElement ("Initiator")]
		public InitiatorInformation									Initiator { get; set; }

		[XmlAttribute ("saved")]
		public bool													Saved { get; set; }

		[XmlElement ("Target")]
		public ObjectInformation									Target { get; set; }

		[XmlArrayItem ("TargetLink")]
		[XmlArray ("TargetLinks")]
		public LinkInformation[]									TargetLinks { get; set; }

		[XmlArray ("PreviousAttributes")]
		[XmlArrayItem ("PreviousAttribute")]
		public XmlArsAttribute[]									PreviousAttributes;

		[XmlElement ("Request")]
		public XmlOperationRequest									RequestFragment { get; set; }
	}

	[XmlRoot (ElementName=XmlElementNames.ExecutionReport, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlExecutionReport
	{
		[XmlAttribute("version")]
		public string												Version;

		[XmlArrayItem ("Section")]
		[XmlArray ("Sections")]
		public XmlExecutionReportSection[]							Sections;
	}
	
	public class XmlExecutionReportBaseItem
	{
		[XmlAttribute ("id")]
		public string												ID;

		/// <summary>
		/// Status and Type are enum attributes written by enum name; text that names no enum value
		/// throws on read.
		/// </summary>
		[XmlAttribute ("status")]
		public ExecutionReportItemStatus							Status;

		[XmlAttribute ("type")]
		public ExecutionReportItemType								Type;

		[XmlAttribute ("collapsed")]
		public bool													Collapsed;

		[XmlAttribute ("link")]
		public string												LinkName;

		[XmlAttribute ("modifiedTime")]
		public DateTime												ModifiedTime;

		[XmlElement ("Title")]
		public string												Title;

		[XmlElement ("Description")]
		public string												Description;

		/// <summary>
		/// Each child element name maps to one item class. Because XmlExecutionReportSection is not
		/// listed, sections can appear only under a report's Sections, not inside Items. Items of
		/// the listed classes may hold their own Items, to any depth.
		/// </summary>
		[XmlArrayItem ("TextItem", typeof (XmlExecutionReportTextItem))]
		[XmlArrayItem ("OperationItem", typeof (XmlExecutionReportOperationItem))]
		[XmlArrayItem ("AttributeTableItem", typeof (XmlExecutionReportAttributeTableItem))]
		[XmlArrayItem ("ObjectListItem", typeof (XmlExecutionReportObjectListItem))]
		[XmlArrayItem ("List", typeof (XmlExecutionReportList))]
		[XmlArray ("Items")]
		public XmlExecutionReportBaseItem[]							Items;
	}

	/// <summary>
	/// A section adds workflow details to the base item. WorkflowGuid is a System.Guid, so its
	/// attribute text must be a valid GUID on read.
	/// </summary>
	public class XmlExecutionReportSection : XmlExecutionReportBaseItem
	{
		[XmlAttribute ("workflowName")]
		public string												WorkflowName;

		[XmlAttribute ("workflowGuid")]
		public Guid													WorkflowGuid;

		[XmlAttribute ("isActivitySection")]
		public bool													IsActivitySection;

		[XmlAttribute ("activityTarget")]
		public string												ActivityTarget;

		[XmlAttribute ("internalCount")]
		public int													InternalCount;
	}

	[XmlRoot (ElementName=XmlElementNames.TextItem, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlExecutionReportTextItem : XmlExecutionReportBaseItem
	{
		[XmlAttribute ("isCustomText")]
		public bool													IsCustomText;

		[XmlAttribute ("hasOperationDetails")]
		public bool													HasOperationDetails;
	}

	[XmlRoot (ElementName=XmlElementNames.OperationItem, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlExecutionReportOperationItem : XmlExecutionReportBaseItem
	{
		/// <summary>
		/// This OperationFragment element holds an XmlReportOperationFragment, a different class
		/// from the XmlOperationFragment that the task classes place under the same element name.
		/// </summary>
		[XmlElement("OperationFragment")]
		public XmlReportOperationFragment							Operation;
	}
}
