/*
 * Holds an approval task and the small workflow types that travel with it, each able to turn into
 * an XML transfer object and back. ApprovalTask adds a rule Guid, an approver list and an optional
 * operation fragment to Task. FromXmlObject reads an XmlApprovalTask, ToXmlObject writes one, and
 * Clone goes through the copy constructor. TaskActionRecord pairs an initiator with an
 * execute-action request, and the response is reached through that request. Two static classes
 * hold name strings for task properties and workflow views.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Xml;
using SybeTixServer.Common;
using SybeTixServer.Logging;
using SybeTixServer.Meta;
using SybeTixServer.OpContexts;
using SybeTixServer.Organization;
using SybeTixServer.OrgExplorer;
using SybeTixServer.Scripting;
using SybeTixServer.Security;
using SybeTixServer.XmlObjects;
using SybeTixServer.XPath;

namespace SybeTixServer.Workflow
{
	public class ApprovalTask: Task
	{
		public ApprovalTask()
		{
		}

		/// <summary>
		/// Approvers are added one by one into this instance's own list, so later changes to either
		/// task's list do not show in the other. The fragment is cloned only when the source has
		/// one, and otherwise stays null.
		/// </summary>
		protected ApprovalTask(ApprovalTask source)
			: base(source)
		{
			this._ruleGuid = source.RuleGuid;

			foreach (var approver in source.Approvers)
				this._approvers.Add(approver);

			if (source._operationFragment != null)
				this._operationFragment = source._operationFragment.Clone();
		}

		Guid _ruleGuid;
		public Guid RuleGuid
		{
			get { return _ruleGuid; }
			set { _ruleGuid = value; }
		}

		/// <summary>
		/// Gets the list of approvers assigned to the approval task.
		/// </summary>
		readonly ObjectInformationList _approvers = new ObjectInformationList();
		/// <summary>
		/// There is no setter, and the field is readonly, so one list lives for the whole life of
		/// the task. Callers change its contents rather than replacing it.
		/// </summary>
		public ObjectInformationList Approvers
		{
			get { return _approvers; }
		}

		OperationFragment _operationFragment;
		public OperationFragment OperationFragment
		{
			get { return _operationFragment; }
			set { _operationFragment = value; }
		}

		/// <summary>
		/// Each null text field is skipped, so the matching property keeps whatever the new
		/// instance already holds. ID, Status, CompletedBy and CompletionReason are copied as they
		/// are, even when null. Time strings are parsed in UTC mode.
		/// </summary>
		public static ApprovalTask FromXmlObject(XmlApprovalTask o)
		{
			var result = new ApprovalTask();
			if (o.Guid != null)
				result.Guid = new Guid(o.Guid);
			if (o.OperationGuid != null)
				result.OperationGuid = new Guid(o.OperationGuid);
			result.ID = o.ID;
			result.Status = o.Status;
			if (o.CreationTime != null)
				result.CreationTime = XmlConvert.ToDateTime(o.CreationTime, XmlDateTimeSerializationMode.Utc);
			if (o.ModificationTime != null)
				result.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime, XmlDateTimeSerializationMode.Utc);
			if (o.CompletionTime != null)
				result.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime, XmlDateTimeSerializationMode.Utc);
			result.CompletedBy = o.CompletedBy;
			result.CompletionReason = o.CompletionReason;
			if (o.RuleGuid != null)
				result.RuleGuid = new Guid(o.RuleGuid);
			// The parsed fragment is assigned straight to the field. This matches what the
			// property setter would do.
			if (o.OperationFragment != null)
				result._operationFragment = OperationFragment.FromXmlObject(o.OperationFragment);
			// A null approver array is treated as empty. Notification status below is handled the
			// same way.
			if (o.Approvers != null)
			{
				foreach (var approver in o.Approvers)
					result._approvers.Add(approver);
			}
			if (o.NotificationStatus != null)
			{
				foreach (var item in o.NotificationStatus)
					result.NotificationStatus.Add(TaskNotificationStatusRecord.FromXmlObject(item));
			}
			return result;
		}

		/// <summary>
		/// Guid, OperationGuid, RuleGuid, CreationTime and ModificationTime are always written. A
		/// task read from XML that lacked them is therefore written back with the values it held.
		/// </summary>
		public override object ToXmlObject()
		{
			var result = new XmlApprovalTask();
			result.Guid = this.Guid.ToString();
			result.OperationGuid = this.OperationGuid.ToString();
			result.ID = this.ID;
			result.Status = this.Status;
			result.RuleGuid = this.RuleGuid.ToString();
			result.CreationTime = XmlConvert.ToString(this.CreationTime, XmlDateTimeSerializationMode.Utc);
			result.ModificationTime = XmlConvert.ToString(this.ModificationTime, XmlDateTimeSerializationMode.Utc);
			// CompletionTime is nullable and is written only when it has a value. Otherwise the
			// XML field stays unset.
			if (this.CompletionTime != null)
				result.CompletionTime = XmlConvert.ToString(this.CompletionTime.Value, XmlDateTimeSerializationMode.Utc);
			result.CompletedBy = this.CompletedBy;
			result.CompletionReason = this.CompletionReason;
			if (this._operationFragment != null)
				result.OperationFragment = this._operationFragment.ToXmlObject();
			// The approver array is always created, even with zero length. NotificationStatus is
			// left null when it is empty, and FromXmlObject accepts both forms.
			result.Approvers = new ObjectInformation[this._approvers.Count];
			this._approvers.CopyTo(result.Approvers, 0);
			if (NotificationStatus.Count > 0)
			{
				result.NotificationStatus = new XmlTaskNotificationStatusRecord[NotificationStatus.Count];
				// The index fills the array in the order the collection enumerates. For example,
				// with two records they land in slots 0 and 1.
				int i = 0;
				foreach (var item in NotificationStatus)
					result.NotificationStatus[i++] = item.ToXmlObject();
			}
			return result;
		}

		public override Task Clone()
		{
			return new ApprovalTask(this);
		}
	}

	/// <summary>
	/// A plain data holder with no logic of its own: an action name, a participant list and two
	/// availability flags that callers set.
	/// </summary>
	public class AvailableAction
	{
		string _name;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		readonly IList<string> _participants = new List<string>();

		public IList<string> Participants
		{
			get { return _participants; }
		}

		bool _isAvailable;

		public bool IsAvailable
		{
			get { return _isAvailable; }
			set { _isAvailable = value; }
		}

		bool _isAvailableToCurrentUser;

		public bool IsAvailableToCurrentUser
		{
			get { return _isAvailableToCurrentUser; }
			set { _isAvailableToCurrentUser = value; }
		}

		public AvailableAction()
		{
		}
	}

	/// <summary>
	/// Represents a task action and its response.
	/// </summary>
	public class TaskActionRecord
	{
		ExecuteTaskActionRequest _request;

		public InitiatorInformation Initiator { get; set; }

		public ExecuteTaskActionRequest Request
		{
			get { return _request; }
			set { _request = value; }
		}

		/// <summary>
		/// Derived from the request each time it is read, so it is null whenever no request is set.
		/// </summary>
		public ExecuteTaskActionResponse Response
		{
			get { return (_request == null) ? null : _request.Response; }
		}

		/// <summary>
		/// Without a request only the initiator is written. With one, the request is converted
		/// first and the response is converted with that request as an argument, and both results
		/// are cast to their XML types.
		/// </summary>
		public XmlTaskActionRecord ToXmlObject()
		{
			var result = new XmlTaskActionRecord();
			result.Initiator = Initiator;
			if (_request != null)
			{
				result.Request = (XmlExecuteTaskActionRequest) _request.ToXmlObject();
				result.Response = (XmlExecuteTaskActionResponse)_request.Response.ToXmlObject(_request);
			}
			return result;
		}

		/// <summary>
		/// Deserialises with the shared request serializer and then rebuilds through FromXmlObject.
		/// ToXml runs the reverse path, so the two round-trip through the same XML types.
		/// </summary>
		public static TaskActionRecord FromXml(string xml)
		{
			var obj = SybeTixServer.Requests.Request.XmlSerializer.Deserialize(typeof(XmlTaskActionRecord), xml);
			return FromXmlObject((XmlTaskActionRecord) obj);
		}

		public string ToXml()
		{
			var obj = ToXmlObject();
			return SybeTixServer.Requests.Request.XmlSerializer.Serialize(obj);
		}

		/// <summary>
		/// No response is created here. The response object reached through the rebuilt request is
		/// filled from source.Response, with the request passed in.
		/// </summary>
		public static TaskActionRecord FromXmlObject(XmlTaskActionRecord source)
		{
			var result = new TaskActionRecord();
			result.Initiator = source.Initiator;
			if (source.Request != null)
			{
				result._request = (ExecuteTaskActionRequest) SybeTixServer.Requests.Request.FromXmlObject(source.Request);
				result._request.Response.InitFromXmlObject(result._request, source.Response);
			}
			return result;
		}
	}

	/// <summary>
	/// Each value is the same text as its field name. The fields are static but not readonly.
	/// </summary>
	public static class TaskPropertyNames
	{
		public static string ActiveNotificationConfigs = "ActiveNotificationConfigs";
		public static string ApproverSid = "ApproverSid";
		public static string AttestationReviewGuid = "AttestationReviewGuid";
		public static string AttrValue = "AttrValue";
		public static string Completed = "Completed";
		public static string CompletedBy = "CompletedBy";
		public static string Created = "Created";
		public static string GroupID = "GroupID";
		public static string MemberID = "MemberID";
		public static string Modified = "Modified";
		public static string OperationType = "OperationType";
		public static string ReviewerSid = "ReviewerSid";
		public static string RuleGuid = "RuleGuid";
		public static string TaskID = "TaskID";
		public static string TaskStatus = "TaskStatus";
		public static string StartTime = "StartTime";
		public static string EndTime = "EndTime";
		public static string ServerGuid = "ServerGuid";
	}

	/// <summary>
	/// As above, each view name string equals its field name.
	/// </summary>
	public static class WorkflowObjectViewNames
	{
		public static string CompletedTasks = "CompletedTasks";
		public static string ManagementHistory = "ManagementHistory";
		public static string MyGroups = "MyGroups";
		public static string MyOperations = "MyOperations";
		public static string PendingTasks = "PendingTasks";
		public static string HardcodedScheduledMemberTasks = "HardcodedScheduledMemberTasks";
		public static string HardcodedScheduledMemberOfTasks = "HardcodedScheduledMemberOfTasks";
	}
}
