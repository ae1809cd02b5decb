using System.Collections.Generic;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	/// <summary>
	/// Serialized state of one workflow task: its workflow definition, the workflow instance it
	/// runs in, and the run data of its activities.
	/// </summary>
	[XmlRoot (ElementName="WorkflowTask", Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlWorkflowTask : XmlArsVersioningSupport
	{
		[XmlAttribute ("guid")]
		public string													Guid;

		[XmlAttribute ("type")]
		public string													Type;

		[XmlAttribute ("operation")]
		public string													OperationGuid;

		[XmlAttribute ("id")]
		public string													ID;

		[XmlAttribute ("status")]
		public string													Status;

		[XmlAttribute ("creationTime")]
		public string													CreationTime;

		[XmlAttribute ("modificationTime")]
		public string													ModificationTime;

		[XmlAttribute ("completionTime")]
		public string													CompletionTime;

		[XmlAttribute ("currentActivity")]
		public string													CurrentActivityName;

		[XmlAttribute ("workflowInstance")]
		public string													WorkflowInstanceID;

		[XmlAttribute ("workflowDefinition")]
		public string													WorkflowDefinitionID;

		[XmlElement ("Definition")]
		public string													Definition;

		[XmlElement ("InstanceData")]
		public string													InstanceData;

		[XmlElement ("OperationFragment")]
		public XmlOperationFragment										OperationFragment;

		[XmlElement ("WorkflowData")]
		public XmlArWorkflowData										WorkflowData;

		[XmlArray ("Notifications")]
		[XmlArrayItem ("Notification")]
		public List<ActivityNotificationConfiguration>					Notifications;
	}

	/// <summary>
	/// Run data of a workflow instance: its state, parameters, activities and the display names of
	/// its activities.
	/// </summary>
	public class XmlArWorkflowData
	{
		[XmlAttribute ("state")]
		public ArWorkflowState											State;

		[XmlAttribute ("name")]
		public string													WorkflowName;

		[XmlAttribute ("rootActivity")]
		public string													RootActivity;

		[XmlAttribute ("initialized")]
		public bool														Initialized;

		[XmlAttribute ("type")]
		public ArsWorkflowType											WorkflowType;

		[XmlArray ("Parameters")]
		[XmlArrayItem ("Parameter")]
		public List<XmlWorkflowParameterDefinition>						Parameters = new List<XmlWorkflowParameterDefinition>();

		[XmlArray ("Activities")]
		[XmlArrayItem ("Activity")]
		public List<XmlArActivityData>									Activities = new List<XmlArActivityData>();

		[XmlArray ("ActivityMap")]
		[XmlArrayItem ("Entry")]
		public List<XmlArActivityMapEntry>								ActivityMap = new List<XmlArActivityMapEntry>();
	}

	/// <summary>
	/// Run data of one activity. The enums travel as numbers, so a value the reader does not know
	/// is skipped rather than failing the read.
	/// </summary>
	public class XmlArActivityData
	{
		[XmlAttribute ("name")]
		public string													Name;

		[XmlAttribute ("id")]
		public string													Id;

		[XmlAttribute ("executionResult")]
		public int														ExecutionResult;

		[XmlAttribute ("completionCause")]
		public int														CompletionCause;

		[XmlArray ("Properties")]
		[XmlArrayItem ("Property")]
		public XmlUnifiedProperty[]										Properties;
	}

	public class XmlArActivityMapEntry
	{
		[XmlAttribute ("qualifiedName")]
		public string													ActivityQualifiedName;

		[XmlAttribute ("displayName")]
		public string													ActivityDisplayName;
	}
}
