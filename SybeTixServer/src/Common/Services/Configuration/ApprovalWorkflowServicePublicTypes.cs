using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;

using SybeTixServer.Common.Services.Configuration;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration
{
	// Serves as a Task Context for all tasks in the service.
	public class TaskContext
	{
		/// <summary>
		/// The context only counts as initialized when the flags allow task tokens and a task is
		/// given. Otherwise every property returns an empty default (an empty string, null,
		/// MinValue or an empty collection), so a template still renders when task data is absent.
		/// </summary>
		public TaskContext(
			NotificationPreviewRequestFlags flags,
			ApprovalTask task,
			ArsDirectoryObject dirObjHelper
			)
		{
			if (!NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable(flags))
				return;

			if (task == null)
				return;

			_task = task;
			_dirObjHelper = dirObjHelper;
			_contextInitialized = true;
		}

		public string ID
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				return _task.ID;
			}
		}

		public DateTime? CompletionTime
		{
			get
			{
				// When uninitialized this returns DateTime.MinValue, not null. Only a null from
				// the task itself means "not completed".
				if (!_contextInitialized)
					return DateTime.MinValue;
				return _task.CompletionTime;
			}
		}

		public InitiatorInformation CompletedBy
		{
			get
			{
				if (!_contextInitialized)
					return null;
				return _task.CompletedBy;
			}
		}

		public string ApproverDisplayName
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				const string attributeDisplayName = "displayName";
				const string attributeName = "name";
				string attributeValue = null;

				// The cache holds the raw name and encoding happens on every return. A non-null
				// cached value, including an empty one, short-circuits the lookup.
				if (_approverDisplayName != null)
					return MailMessageTemplate.Encode(_approverDisplayName);
				// Setting this to empty before the lookup means that if the task has no completer
				// or no attributes are found, later calls return empty without querying the
				// directory again.
				_approverDisplayName = string.Empty;

				if (_task.CompletedBy == null)
					return MailMessageTemplate.Encode(_approverDisplayName);

				// initialize from display name
				string dn = _task.CompletedBy.DN;
				// Without a DN, the NT account string is used as the display name.
				if (string.IsNullOrEmpty(dn))
				{
					// there's no DN - use the name
					_approverDisplayName = _task.CompletedBy.NTAccountString;
					return MailMessageTemplate.Encode(_approverDisplayName);
				}

				ArsAttributeCollection attributes = OperationContext.GetObjectAttributes(dn, _dirObjHelper);
				if (attributes == null)
					return MailMessageTemplate.Encode(_approverDisplayName);

				// Prefers displayName and falls back to name. If both are missing the cache
				// becomes null again, so the next call repeats the directory lookup.
				attributeValue = attributes.GetStringValue(attributeDisplayName) ?? attributes.GetStringValue(attributeName);
				_approverDisplayName = attributeValue;
				return MailMessageTemplate.Encode(_approverDisplayName);
			}
		}

		public String Reason
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				return MailMessageTemplate.Encode(_task.CompletionReason);
			}
		}

		public string DesignatedApprovers
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				// Built once from the task's approvers and joined with ", ", for example "Ann,
				// Bob". It is encoded on each read.
				if (_designatedApprovers == null)
				{
					StringBuilder sb = new StringBuilder();
					foreach (ObjectInformation approver in _task.Approvers)
					{
						if (sb.Length > 0)
							sb.Append(", ");
						sb.Append(approver.FriendlyName);
					}
					_designatedApprovers = sb.ToString();
				}
				return MailMessageTemplate.Encode(_designatedApprovers);
			}
		}

		public OperationContext.SafeObjectCollection DesignatedApproversProperties
		{
			get
			{
				// Both arguments are null here, giving an empty collection so templates can
				// enumerate it without a null check.
				if (!_contextInitialized)
					return new OperationContext.SafeObjectCollection(null, null);

				if (_designatedApproversProperties == null)
					_designatedApproversProperties = new OperationContext.SafeObjectCollection(_task.Approvers, _dirObjHelper);
				return _designatedApproversProperties;
			}
		}

		public OperationContext.SafePropertyCollection CompletedByProperty
		{
			get
			{
				if (!_contextInitialized)
					return new OperationContext.SafePropertyCollection();

				// The result is cached only after a completer exists. While CompletedBy is null,
				// each call logs a warning and returns a fresh empty collection.
				if (_completedByProperty == null)
				{
					if (_task.CompletedBy == null)
					{
						Trace.TraceWarning("[TaskContext.CompletedByProperty]: _task == null OR _task.CompletedBy == null");
						return new OperationContext.SafePropertyCollection();
					}

					// The completer is resolved by SID rather than by the stored DN, and its
					// properties are then loaded from that DN.
					string dn = _dirObjHelper.GetDNBySid(_task.CompletedBy.ObjectSidString);
					_completedByProperty = OperationContext.InitializeObjectProperties(dn, null, false, _dirObjHelper);

					Trace.TraceInformation("[OperationContext.CompletedByProperty]: DN={0}, attributes count={1}", dn, _completedByProperty.Count);
				}

				return _completedByProperty;
			}
		}

		public string EscalationInitiatorDisplayName
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				if (_escalationInitiatorDisplayName == null)
				{
					_escalationInitiatorDisplayName = string.Empty;

					if (_task == null)
					{
						Trace.TraceWarning("[TaskContext.EscalationInitiatorDisplayName]: approvalTask == null");
						return _escalationInitiatorDisplayName;
					}

					InitiatorInformation initiator = ApprovalTaskHelper.GetLastEscalationInitiator(_task);
					if (initiator != null)
						_escalationInitiatorDisplayName = initiator.FriendlyName;
				}
				return MailMessageTemplate.Encode(_escalationInitiatorDisplayName);
			}
		}

		public string ReassignmentInitiatorDisplayName
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				// Computed once per context. If there is no reassignment initiator, the cached
				// value stays empty.
				if (_reassignmentInitiatorDisplayName == null)
				{
					_reassignmentInitiatorDisplayName = string.Empty;
					InitiatorInformation initiator = ApprovalTaskHelper.GetLastReassignmentInitiator(_task);
					if (initiator != null)
						_reassignmentInitiatorDisplayName = initiator.FriendlyName;
				}
				return MailMessageTemplate.Encode(_reassignmentInitiatorDisplayName);
			}
		}

		public string AddedApproversDisplayName
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				if (_addedApproversDisplayName == null)
				{
					_addedApproversDisplayName = string.Empty;
					// Lists only the approvers from the last add-approvers action, not every
					// designated approver.
					ObjectInformationList approvers = ApprovalTaskHelper.GetLastAddedApprovers(_task);
					if (approvers != null)
					{
						StringBuilder sb = new StringBuilder();
						foreach (ObjectInformation approver in approvers)
						{
							if (sb.Length > 0)
								sb.Append(", ");
							sb.Append(approver.FriendlyName);
						}
						_addedApproversDisplayName = sb.ToString();
					}
				}
				return MailMessageTemplate.Encode(_addedApproversDisplayName);
			}
		}

		public string EscalationReason
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				EscalationLevel currentLevel = ApprovalTaskHelper.GetCurrentLevel(_task);
				if (currentLevel == null)
					return string.Empty;
				return MailMessageTemplate.Encode(currentLevel.EscalationReason);
			}
		}

		public string ReassignmentReason
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				EscalationLevel currentLevel = ApprovalTaskHelper.GetCurrentLevel(_task);
				if (currentLevel == null)
					return string.Empty;
				// Only the most recent reassignment on the current escalation level supplies the
				// reason.
				if (currentLevel.Reassignment.Count == 0)
					return string.Empty;
				return MailMessageTemplate.Encode(currentLevel.Reassignment[currentLevel.Reassignment.Count - 1].ReassignmentReason);
			}
		}

		public string EscalationCause
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				EscalationLevel currentLevel = ApprovalTaskHelper.GetCurrentLevel(_task);
				if (currentLevel == null)
					return string.Empty;
				return MailMessageTemplate.Encode(currentLevel.EscalationCause);
			}
		}

		public string ConfigurationOptions
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				// These are fixed words and are returned without encoding.
				return (_task.IsConfigurationOptionsBasic) ? _configurationOptionsBasic : _configurationOptionsAdvanced;
			}
		}

		public string EscalationOnDemand
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				// Plain fixed words, also not encoded.
				return (_task.AllowEscalationOnDemand) ? "Allowed" : "Disallowed";
			}
		}

		public string ApproverAction
		{
			get
			{
				if (!_contextInitialized)
					return string.Empty;
				if (_task.RFIActivatedButton == null)
					return string.Empty;
				return MailMessageTemplate.Encode(_task.RFIActivatedButton.DisplayName);
			}
		}

		private const string _configurationOptionsBasic = "Basic";
		private const string _configurationOptionsAdvanced = "Advanced";

		private readonly ApprovalTask _task;
		private string _designatedApprovers;
		private string _approverDisplayName;
		private string _escalationInitiatorDisplayName;
		private string _reassignmentInitiatorDisplayName;
		private string _addedApproversDisplayName;

		private readonly ArsDirectoryObject _dirObjHelper;
		private OperationContext.SafeObjectCollection _designatedApproversProperties;
		private OperationContext.SafePropertyCollection _completedByProperty;

		private readonly bool _contextInitialized;
	}
}

namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// Base class for the filters describing an operation.
	/// </summary>
	[XmlInclude(typeof(MoveObjectOperationFilter))]
	[XmlInclude(typeof(AnyOperationFilter))]
	[XmlInclude(typeof(ModifyObjectOperationFilter))]
	[XmlInclude(typeof(UserDeprovisioningOperationFilter))]
	[XmlInclude(typeof(UserUnDeprovisionOperationFilter))]
	[XmlInclude(typeof(AdvancedConditionOperationFilter))]
	[XmlInclude(typeof(UserGroupMembershipChangeOperationFilter))]
	[XmlInclude(typeof(CreateObjectOperationFilter))]
	[XmlInclude(typeof(DeleteObjectOperationFilter))]
	[XmlInclude(typeof(UnDeleteObjectOperationFilter))]
	[XmlInclude(typeof(GroupMembershipChangeOperationFilter))]
	public abstract class OperationFilter
	{
		protected OperationFilter() { }

		/// <summary>
		/// Gets the type of the operation.
		/// </summary>
		public abstract string OperationType { get; }

		/// <summary>
		/// Indicates whether this filter is valid.
		/// </summary>
		public abstract bool IsValid();
	}

	[XmlType("UnDeleteObject")]
	public class UnDeleteObjectOperationFilter : OperationFilter, IOperationFilterObjectClass
	{
		/// <summary>
		/// Starts empty, so a filter made with the parameterless constructor (as XmlSerializer
		/// does) is invalid until objectClass is set.
		/// </summary>
		private string _objectClass = string.Empty;

		public UnDeleteObjectOperationFilter() { }

		public UnDeleteObjectOperationFilter(String objectClass)
		{
			this.ObjectClass = objectClass;
		}

		[XmlAttribute("objectClass")]
		public string ObjectClass
		{
			get { return _objectClass; }
			set
			{
				// Null is rejected, but an empty string is accepted and only caught by IsValid.
				ExceptionHelpers.ThrowIfNull(value);
				_objectClass = value;
			}
		}

		public override string OperationType
		{
			get { return "UnDeleteObject"; }
		}

		public override bool IsValid()
		{
			return (_objectClass != string.Empty);
		}
	}
}

namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// Builds the web-interface links and link placeholders that are inserted into notification
	/// messages. Each property returns an empty string when the matching token group is not enabled
	/// in the flags.
	/// </summary>
	public class WebUIContext
	{
		public WebUIContext(NotificationPreviewRequestFlags flags, string operationID, string taskID, string webInterfaceUrl, bool approvalByLinks)
		{
			_flags = flags;
			_operationID = operationID;
			_taskID = taskID;
			_webInterfaceUrl = webInterfaceUrl;
			_approvalByLinks = approvalByLinks;
		}

		public string OperationDetailsURL
		{
			get
			{
				if (!NotificationPreviewRequestFlagsHelper.IsOperationTokensAvaiable(_flags) || string.IsNullOrEmpty(_webInterfaceUrl))
					return string.Empty;

				string baseUrl = _webInterfaceUrl.Trim();
				if (!baseUrl.EndsWith("/"))
					baseUrl += '/';

				string url = string.Empty;
				// A malformed or relative base URL makes Uri throw. The error is traced and the
				// link becomes an empty string instead of failing the whole message.
				try
				{
					Uri baseUri = new Uri(baseUrl, UriKind.Absolute);
					Uri relativeUri = new Uri(baseUri, string.Format(WebUIConstants.OperationDetailsURL, _operationID));
					url = relativeUri.ToString();
				}
				catch (Exception e)
				{
					Trace.TraceError("[WebUIContext.OperationDetailsURL]: {0}", e.Message);
				}
				return MailMessageTemplate.Encode(url);
			}
		}

		public string TaskDetailsURL
		{
			get
			{
				if (!NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable(_flags) || string.IsNullOrEmpty(_webInterfaceUrl))
					return string.Empty;

				string baseUrl = _webInterfaceUrl.Trim();
				if (!baseUrl.EndsWith("/"))
					baseUrl += '/';

				string url = string.Empty;
				try
				{
					Uri baseUri = new Uri(baseUrl, UriKind.Absolute);
					Uri relativeUri = new Uri(baseUri, string.Format(WebUIConstants.TaskDetailsURL, _taskID));
					url = relativeUri.ToString();
				}
				catch (Exception e)
				{
					Trace.TraceError("[WebUIContext.TaskDetailsURL]: {0}", e.Message);
				}
				return MailMessageTemplate.Encode(url);
			}
		}

		public string PendingTasksURL
		{
			get
			{
				if (!NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable(_flags) || string.IsNullOrEmpty(_webInterfaceUrl))
					return string.Empty;

				string baseUrl = _webInterfaceUrl.Trim();
				if (!baseUrl.EndsWith("/"))
					baseUrl += '/';

				string url = string.Empty;
				try
				{
					Uri baseUri = new Uri(baseUrl, UriKind.Absolute);
					Uri relativeUri = new Uri(baseUri, WebUIConstants.PendingTasksURL);
					url = relativeUri.ToString();
				}
				catch (Exception e)
				{
					Trace.TraceError("[WebUIContext.PendingTasksURL]: {0}", e.Message);
				}
				return MailMessageTemplate.Encode(url);
			}
		}

		public string ApproveTaskURL
		{
			get
			{
				if (!NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable(_flags))
					return string.Empty;

				// With approval by links, a placeholder id is returned in place of a URL. This
				// happens before the web interface URL is checked, so that URL is not needed in
				// this mode.
				if (_approvalByLinks)
					return ApprovalLinkIds.ApproveLink;

				if (string.IsNullOrEmpty(_webInterfaceUrl))
					return string.Empty;
				string baseUrl = _webInterfaceUrl.Trim();
				if (!baseUrl.EndsWith("/"))
					baseUrl += '/';

				string url = string.Empty;
				try
				{
					Uri baseUri = new Uri(baseUrl, UriKind.Absolute);
					Uri relativeUri = new Uri(baseUri, string.Format(WebUIConstants.ApproveTaskURL, _taskID));
					url = relativeUri.ToString();
				}
				catch (Exception e)
				{
					Trace.TraceError("[WebUIContext.ApproveTaskURL]: {0}", e.Message);
				}
				return MailMessageTemplate.Encode(url);
			}
		}

		public string RejectTaskURL
		{
			get
			{
				if (!NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable(_flags))
					return string.Empty;

				// Same placeholder rule as ApproveTaskURL.
				if (_approvalByLinks)
					return ApprovalLinkIds.RejectLink;

				if (string.IsNullOrEmpty(_webInterfaceUrl))
					return string.Empty;
				string baseUrl = _webInterfaceUrl.Trim();
				if (!baseUrl.EndsWith("/"))
					baseUrl += '/';

				string url = string.Empty;
				try
				{
					Uri baseUri = new Uri(baseUrl, UriKind.Absolute);
					Uri relativeUri = new Uri(baseUri, string.Format(WebUIConstants.RejectTaskURL, _taskID));
					url = relativeUri.ToString();
				}
				catch (Exception e)
				{
					Trace.TraceError("[WebUIContext.RejectTaskURL]: {0}", e.Message);
				}
				return MailMessageTemplate.Encode(url);
			}
		}

		public string EscalateTaskURL
		{
			get
			{
				if (!NotificationPreviewRequestFlagsHelper.IsTaskTokensAvaiable(_flags))
					return string.Empty;

				// Same placeholder rule as ApproveTaskURL.
				if (_approvalByLinks)
					return ApprovalLinkIds.EscalateLink;

				if (string.IsNullOrEmpty(_webInterfaceUrl))
					return string.Empty;
				string baseUrl = _webInterfaceUrl.Trim();
				if (!baseUrl.EndsWith("/"))
					baseUrl += '/';

				string url = string.Empty;
				try
				{
					Uri baseUri = new Uri(baseUrl, UriKind.Absolute);
					Uri relativeUri = new Uri(baseUri, string.Format(WebUIConstants.EscalateTaskURL, _taskID));
					url = relativeUri.ToString();
				}
				catch (Exception e)
				{
					Trace.TraceError("[WebUIContext.EscalateTaskURL]: {0}", e.Message);
				}
				return MailMessageTemplate.Encode(url);
			}
		}

		public string WorkflowRunHistoryURL
		{
			get
			{
				// This link is gated by the workflow token flag, not by the task or operation
				// flags, and it is keyed by the operation id.
				if (!NotificationPreviewRequestFlagsHelper.IsWorkflowTokensAvaiable(_flags) || string.IsNullOrEmpty(_webInterfaceUrl))
					return string.Empty;

				string baseUrl = _webInterfaceUrl.Trim();
				if (!baseUrl.EndsWith("/"))
					baseUrl += '/';

				string url = string.Empty;
				try
				{
					Uri baseUri = new Uri(baseUrl, UriKind.Absolute);
					Uri relativeUri = new Uri(baseUri, string.Format(WebUIConstants.RunHistoryURL, _operationID));
					url = relativeUri.ToString();
				}
				catch (Exception e)
				{
					Trace.TraceError("[WebUIContext.WorkflowRunHistoryURL]: {0}", e.Message);
				}
				return MailMessageTemplate.Encode(url);
			}
		}

		private readonly string _operationID;
		private readonly string _taskID;
		private readonly string _webInterfaceUrl;
		private readonly bool _approvalByLinks;
		private readonly NotificationPreviewRequestFlags _flags;
	}
}

#region [Types for operation filters]
namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// Contains types of operation extensions.
	/// </summary>
	public class OperationExtensionTypes
	{
		/// <summary>
		/// Type describing an extension which deprovisions an AD object.
		/// </summary>
		public static string Deprovision = "Deprovision";

		/// <summary>
		/// Type describing an extension which undoes deprovision of an AD object.
		/// </summary>
		public static string UndoDeprovision = "UndoDeprovision";

		/// <summary>
		/// Type describing an extension which writes execution report to ARS Management History, Debug Log and MS Event Log for an operation.
		/// </summary>
		public static string ExecutionReport = "ExecutionReport";

		/// <summary>
		/// Type describing an extension which writes execution report to ARS Management History, Debug Log and MS Event Log for an operation.
		/// </summary>
		public static string ExecutionReportEx = "ExecutionReportEx";
	}

	/// <summary>
	/// Contains well-known IDs of cleanup tasks.
	/// </summary>
	public static class CleanupTaskID
	{
		/// <summary>
		/// Cleanup task that is included by default with each registered ARS add-on.
		/// </summary>
		public static Guid Default = new Guid("02DD3A73-287A-45ee-8CC3-A4970A86B8DE");

		/// <summary>
		/// Cleanup task that is used to trigger object deprovisioning.
		/// </summary>
		public static Guid Deprovision = new Guid("1C20CF86-6149-4bca-AE53-E7D897E9C4EA");

		/// <summary>
		/// Cleanup task that is used to revert state of an AD object to predeprovisioning.
		/// </summary>
		public static Guid UndoDeprovision = new Guid("43DC9115-FE34-4aa6-B6B7-9974B017D4AD");

		/// <summary>
		/// Cleanup task that is used to mark the completion of Attestation Review Extension.
		/// </summary>
		public static Guid AttestationReview = new Guid("2A2A29CD-D567-4332-800E-CFF4E6F94888");

		/// <summary>
		/// Cleanup task that is included by default with each registered ARS add-on( Used for workflow Queues).
		/// </summary>
		public static Guid ScheduledWorkflowRun = new Guid("6F9E681A-2E5E-472E-965E-D47E1023515A");
	}
}
#endregion

#region [xml object converters]
namespace SybeTixServer.Common.Services.Configuration
{
	#region ApprovalDefinition

	public class ApprovalDefinition : Common.Services.Configuration.Activities.ActivityDefinition
	{
		/// <summary>
		/// Each new instance gets its own identifier. Deserialization then overwrites it with the
		/// stored one.
		/// </summary>
		private Guid _guid = Guid.NewGuid();
		private string _name;
		private string _description = string.Empty;
		private RFIReviewDefinition _rfIdefinition;
		private NotificationConfigurationCollection _notifications = new NotificationConfigurationCollection();
		private readonly EscalationLevelDefinitionCollection _escalationLevels = new EscalationLevelDefinitionCollection();
		public Guid? MailConfiguration;
		public string WebInterfaceUrl;

		public ApprovalDefinition() { }

		public Guid Guid
		{
			get { return _guid; }
			set
			{
				// An empty Guid is rejected, so a stored definition must carry a non-empty guid to
				// load.
				if (value == Guid.Empty)
					throw new ArgumentException("Guid");
				_guid = value;
			}
		}

		public string Name
		{
			get { return _name; }
			set
			{
				// Null or empty input is silently ignored and the previous name is kept. A fresh
				// instance therefore keeps a null name.
				if (value == null || value == "")
					return;
				ExceptionHelpers.ThrowIfNullOrEmpty(value);
				_name = value;
			}
		}

		public string Description
		{
			get { return _description; }
			set
			{
				ExceptionHelpers.ThrowIfNull(value);
				_description = value;
			}
		}

		public RFIReviewDefinition RFIDefinition
		{
			get
			{
				// Created on first read, so this getter never returns null.
				if (_rfIdefinition == null)
					_rfIdefinition = new RFIReviewDefinition();
				return _rfIdefinition;
			}
			set
			{
				_rfIdefinition = value;
			}
		}

		public EscalationLevelDefinitionCollection EscalationLevels
		{
			get { return _escalationLevels; }
		}

		public string MailConfigurationGuidString
		{
			get
			{
				if (!MailConfiguration.HasValue)
					return null;
				return MailConfiguration.Value.ToString();
			}
			set
			{
				// A string that is not in Guid format makes the Guid constructor throw.
				if (value == null)
					MailConfiguration = null;
				else
					MailConfiguration = new Guid(value);
			}
		}

		public NotificationConfigurationCollection Notifications
		{
			get { return _notifications; }
			set { _notifications = value; }
		}

		public bool IsValid()
		{
			if (_guid == Guid.Empty)
				return false;
			if (_name == string.Empty)
				return false;
			return true;
		}

		private static XmlSerializer serializer = new XmlSerializer(typeof(XmlApprovalDefinition));

		#region Public serialization methods
		public override string ToXml()
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter xw = XmlWriter.Create(sb))
			{
				serializer.Serialize(xw, this.ToXmlObject());
			}
			return sb.ToString();
		}
		public void ToXml(XmlWriter destination)
		{
			serializer.Serialize(destination, this.ToXmlObject());
		}
		public static ApprovalDefinition FromXml(XmlReader source)
		{
			XmlApprovalDefinition xmlObj = (XmlApprovalDefinition)serializer.Deserialize(source);
			return FromXmlObject(xmlObj);
		}
		public static ApprovalDefinition FromXml(String xml)
		{
			using (StringReader stringReader = new StringReader(xml))
			{
				using (XmlTextReader reader = new XmlTextReader(stringReader))
				{
					// Disabling the resolver stops the reader from fetching external entities or
					// DTDs referenced by the input.
					reader.XmlResolver = null;
					return FromXml(reader);
				}
			}
		} 
		#endregion

		#region Serialization helpers
		public XmlApprovalDefinition ToXmlObject()
		{
			XmlApprovalDefinition xmlObj = new XmlApprovalDefinition();
			// Every written definition is stamped with this fixed format version, whatever version
			// it was read from.
			xmlObj.Version = "6.8.0";
			xmlObj.Guid = this.Guid;
			xmlObj.Name = this.Name;
			xmlObj.Description = this.Description;
			// The RFIDefinition getter never returns null, so a default RFI definition is always
			// written out.
			if (this.RFIDefinition != null)
				xmlObj.RFIDefinition = this.RFIDefinition.Clone();
			xmlObj.EscalationLevels = new EscalationLevelDefinitionCollection();
			foreach (EscalationLevelDefinition item in this.EscalationLevels)
			{
				xmlObj.EscalationLevels.Add(item.Clone());
			}
			// The absence of a mail configuration is written as a null string. On read, both null
			// and empty mean "none".
			xmlObj.MailConfigurationGuidString = (!this.MailConfiguration.HasValue) ? null : this.MailConfiguration.Value.ToString();
			xmlObj.WebInterfaceUrl = this.WebInterfaceUrl;
			xmlObj.Notifications = new NotificationConfigurationCollection();
			foreach (NotificationConfiguration item in this.Notifications)
			{
				xmlObj.Notifications.Add(item);
			}
			return xmlObj;
		}
		public static ApprovalDefinition FromXmlObject(XmlApprovalDefinition xmlObj)
		{
			if (xmlObj == null)
				throw new ArgumentNullException("xmlObj");
			ApprovalDefinition apprd = new ApprovalDefinition();
			// The Guid setter throws if the stored guid is empty.
			apprd.Guid = xmlObj.Guid;
			// A missing or empty stored name leaves the new instance's name null, because the Name
			// setter ignores it.
			apprd.Name = xmlObj.Name;
			apprd.Description = xmlObj.Description;
			if (xmlObj.RFIDefinition != null)
				apprd.RFIDefinition = xmlObj.RFIDefinition.Clone();
			// Levels and notifications are cloned into the new instance, so edits to it do not
			// touch the deserialized object.
			if (xmlObj.EscalationLevels != null)
			{
				foreach (EscalationLevelDefinition item in xmlObj.EscalationLevels)
				{
					apprd.EscalationLevels.Add(item.Clone());
				}
			}
			if (!String.IsNullOrEmpty(xmlObj.MailConfigurationGuidString))
				apprd.MailConfiguration = new Guid(xmlObj.MailConfigurationGuidString);
			apprd.WebInterfaceUrl = xmlObj.WebInterfaceUrl;
			if (xmlObj.Notifications != null)
			{
				foreach (NotificationConfiguration item in xmlObj.Notifications)
				{
					apprd.Notifications.Add(item.Clone());
				}
			}
			return apprd;
		} 
		#endregion
	}

	#endregion
}
#endregion

#region [WorkflowSettings]
namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// Represents workflow settings.
	/// </summary>
	public class WorkflowSettings
	{
		/// <summary>
		/// Gets or sets the type of account to run the workflow as.
		/// </summary>
		[XmlElement("AccountType")]
		public AccountType RunAs { get; set; }

		/// <summary>
		/// Determines whether a workflow's execution is delayed until a pending approval is processed.
		/// </summary>
		[XmlElement("EnforceApproval")]
		public bool EnforceApproval { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkflowSettings"/> class.
		/// </summary>
		public WorkflowSettings()
		{
			// New settings run as the service account unless changed. EnforceApproval defaults to
			// false.
			RunAs = AccountType.ServiceAccount;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkflowSettings"/> class from an existing instance.
		/// </summary>
		/// <param name="obj">
		/// Object to initialize new instance from.
		/// </param>
		public WorkflowSettings(WorkflowSettings obj)
		{
			// obj must not be null; its members are dereferenced directly.
			this.RunAs = obj.RunAs;
			this.EnforceApproval = obj.EnforceApproval;
		}
	}
}
#endregion

#region [ArsWorkflow]
namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// Represents a workflow in ActiveRoles Server.
	/// </summary>
	public class ArsWorkflow
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ArsWorkflow"/> class.
		/// </summary>
		public ArsWorkflow ()
		{
			// Settings start non-null, but the auto-property accepts null afterwards.
			Settings = new WorkflowSettings ();
		}

		/// <summary>
		/// Gets or sets the identifier of the ARS workflow.
		/// </summary>
		[XmlAttribute ("guid")]
		public System.Guid Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Gets or sets the name of the workflow.
		/// </summary>
		[XmlAttribute ("name")]
		public String Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the XAML definition of the workflow.
		/// </summary>
		[XmlElement ("Xaml")]
		public String Xaml
		{
			get { return _xaml; }
			set { _xaml = value; }
		}

		/// <summary>
		/// Gets or sets the number determining the workflow's priority.
		/// </summary>
		[XmlIgnore]
		public Int32 Priority
		{
			get { return _priority; }
			set { _priority = value; }
		}

		/// <summary>
		/// Gets or sets the conditions which control the workflow's execution.
		/// </summary>
		[XmlElement ("Conditions")]
		public ArsWorkflowConditions Conditions
		{
			get { return _conditions; }
			set
			{
				// Null is refused, so Conditions is never null. An XML document without a
				// Conditions element keeps the default empty set.
				if (value == null)
					throw new ArgumentNullException ("Conditions");
				_conditions = value;
			}
		}

		/// <summary>
		/// Gets or sets the workflow settings.
		/// </summary>
		[XmlElement ("Settings")]
		public WorkflowSettings Settings { get; set; }

		/// <summary>
		/// Gets a collection of the workflow's run-time parameters.
		/// </summary>
		[XmlIgnore]
		public List<WorkflowParameterDefinition> Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Converts this instance into an XML representation.
		/// </summary>
		/// <returns>
		/// An XML representation of this instance.
		/// </returns>
		public String ToXml ()
		{
			StringBuilder xml = new StringBuilder ();
			XmlWriterSettings settings = new XmlWriterSettings ();
			settings.Indent = true;
			settings.OmitXmlDeclaration = true;
			// The output is indented and has no XML declaration, which lets it be embedded in
			// other XML.
			using (XmlWriter output = XmlWriter.Create (xml, settings))
			{
				ToXml (output);
			}
			return xml.ToString ();
		}

		/// <summary>
		/// Converts this instance into an XML representation.
		/// </summary>
		/// <param name="destination">
		/// Destination <see cref="XmlWriter"/> to receive the XML representation.
		/// </param>
		public void ToXml (XmlWriter destination)
		{
			// Priority and Parameters are marked XmlIgnore, so they are not written and come back
			// as 0 and an empty list after FromXml.
			ArsWorkflow._serializer.Serialize (destination, this);
		}

		/// <summary>
		/// Converts an XML representation of an ARS workflow into an instance of the <see cref="ArsWorkflow"/> class.
		/// </summary>
		/// <param name="source">
		/// Source <see cref="XmlReader"/> with the XML representation.
		/// </param>
		/// <returns>
		/// Instance of the <see cref="ArsWorkflow"/> class.
		/// </returns>
		public static ArsWorkflow FromXml (XmlReader source)
		{
			return (ArsWorkflow)_serializer.Deserialize (source);
		}

		/// <summary>
		/// Converts an XML representation of an ARS workflow into an instance of the <see cref="ArsWorkflow"/> class.
		/// </summary>
		/// <param name="xml">
		/// String containing an XML representation of the workflow.
		/// </param>
		/// <returns>
		/// Instance of the <see cref="ArsWorkflow"/> class.
		/// </returns>
		public static ArsWorkflow FromXml (String xml)
		{
			using (StringReader stringReader = new StringReader (xml))
			{
				using (XmlTextReader reader = new XmlTextReader (stringReader))
				{
					// As in ApprovalDefinition.FromXml, external entities and DTDs are not
					// resolved.
					reader.XmlResolver = null;
					return FromXml (reader);
				}
			}
		}

		private static readonly XmlSerializer _serializer = new XmlSerializer (typeof (ArsWorkflow));
		private static readonly IComparer<ArsWorkflow> _workflowComparer = new _WorkflowComparer ();
		public static IComparer<ArsWorkflow> Comparer
		{
			get { return _workflowComparer; }
		}
		private class _WorkflowComparer : IComparer<ArsWorkflow>
		{
			/// <summary>
			/// Orders workflows by name, case-insensitively with ordinal rules. String.Compare
			/// ranks a null name before any non-null name; it does not throw.
			/// </summary>
			public Int32 Compare (ArsWorkflow left, ArsWorkflow right)
			{
				return String.Compare (left.Name, right.Name, StringComparison.OrdinalIgnoreCase);
			}
		}

		private System.Guid _guid;
		private String _name;
		private String _xaml;
		private Int32 _priority;
		private ArsWorkflowConditions _conditions = new ArsWorkflowConditions ();
		private List<WorkflowParameterDefinition> _parameters = new List<WorkflowParameterDefinition> ();
	}
}
#endregion

#region [ArsWorkflowConditions]
namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// Represents the conditions which control the execution of a workflow.
	/// </summary>
	public class ArsWorkflowConditions
	{
		/// <summary>
		/// Gets or sets a flag indicating whether disable this instance of the workflow.
		/// </summary>
		[XmlIgnore]
		public Boolean IsDisabled
		{
			get
			{
				return _isDisabled;
			}
			set
			{
				_isDisabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the operation filter.
		/// </summary>
		public OperationFilter Operation
		{
			get { return _operation; }
			set { _operation = value; }
		}

		/// <summary>
		/// Gets a collection of identities representing user initiators and their scopes.
		/// </summary>
		public InitiatorAndScopeFilterCollection InitiatorsAndScopes
		{
			get { return _initiatorsAndScopes; }
		}

		/// <summary>
		/// Gets or sets the extended filter.
		/// </summary>
		public AdvancedConditionOperationFilter AdvancedConditions
		{
			get
			{
				return _advancedConditions;
			}
			set
			{
				_advancedConditions = value;
			}
		}

		private bool _isDisabled;
		private OperationFilter _operation;
		private readonly InitiatorAndScopeFilterCollection _initiatorsAndScopes = new InitiatorAndScopeFilterCollection();
		private AdvancedConditionOperationFilter _advancedConditions;
	}
}
#endregion

#region [UserUnDeprovisionOperationFilter]
namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// Represents details of an operation which undeprovisions a user.
	/// </summary>
	public class UserUnDeprovisionOperationFilter : OperationFilter, IOperationFilterObjectClass
	{
		/// <summary>
		/// Defaults to "user", so a filter created by deserialization without the attribute is
		/// still valid.
		/// </summary>
		private string m_objectClass = "user";

		/// <summary>
		/// Instantiates a new instance of the <see cref="UserUnDeprovisionOperationFilter"/> class.
		/// </summary>
		public UserUnDeprovisionOperationFilter()
		{
		}

		/// <summary>
		/// The object class of the user that is undeprovisioned.
		/// </summary>
		[XmlAttribute("objectClass")]
		public string ObjectClass
		{
			get { return m_objectClass; }
			set
			{
				ExceptionHelpers.ThrowIfNull(value);
				m_objectClass = value;
			}
		}

		/// <summary>
		/// Returns "UserUnDeprovision".
		/// </summary>
		public override string OperationType
		{
			get { return "UserUnDeprovision"; }
		}

		/// <summary>
		/// Indicates whether this filter is valid.
		/// </summary>
		public override bool IsValid()
		{
			// Only these two exact, case-sensitive class names count as valid. Any other value,
			// including "User", is invalid.
			return m_objectClass == "user" || m_objectClass == "inetOrgPerson";
		}
	}
}
#endregion

namespace SybeTixServer.Common.Services
{
	/// <summary>
	/// Represents the state of a user at a certain point in time.
	/// </summary>
	[XmlRoot ("userState", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class UserState
	{
		/// <summary>
		/// Gets or sets an array of attributes storing the user's state.
		/// </summary>
		[XmlArray ("Attributes")]
		[XmlArrayItem ("Attribute")]
		public XmlObjects.XmlArsAttribute[] Attributes
		{
			get
			{
				// The getter returns a new array copy in dictionary enumeration order. Changing
				// the array's elements in place does not add or remove entries.
				XmlObjects.XmlArsAttribute[] values = new XmlObjects.XmlArsAttribute[_attributes.Count];
				_attributes.Values.CopyTo (values, 0);
				return values;
			}
			set
			{
				// The old attributes are cleared first and then replaced. A null array throws. Two
				// attributes whose names match case-insensitively make Add throw, leaving only the
				// attributes added before the duplicate.
				_attributes.Clear ();
				foreach (XmlObjects.XmlArsAttribute attribute in value)
				{
					_attributes.Add (attribute.Name, attribute);
				}
			}
		}

		/// <summary>
		/// Gets a collection of attributes representing the user state. The attribute names map to attribute values in a case-insensitive manner.
		/// </summary>
		[XmlIgnore]
		public Dictionary<String, XmlObjects.XmlArsAttribute> AttributeCollection
		{
			get { return _attributes; }
		}

		#region [Constructors]

		/// <summary>
		/// Initializes a new instance of the <see cref="UserState"/> class.
		/// </summary>
		public UserState ()
		{
		}

		#endregion

		#region [Fields]

		/// <summary>
		/// Attribute names are compared case-insensitively, so "mail" and "Mail" refer to the same
		/// entry.
		/// </summary>
		private readonly Dictionary<String, XmlObjects.XmlArsAttribute> _attributes = new Dictionary<String, XmlObjects.XmlArsAttribute> (AttributeNameEqualityComparer.IgnoreCase);

		#endregion
	}
}
