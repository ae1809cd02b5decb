/*
 * Extends the base task with the state of a running workflow: its definition, the persisted
 * instance bytes, the current activity, workflow data, any error and notification settings.
 * FromXmlObject and ToXmlObject convert to and from the XML task form, writing times as UTC, Guids
 * as strings and instance bytes as Base64, and Clone goes through the copy constructor. The
 * workflow data object and both notification lists are created with each task, so their getters
 * hand out live objects that callers change in place.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using SybeTixServer.Common.Services.Configuration;
using SybeTixServer.Common.Services.Configuration.Activities;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
	public class WorkflowTask : Task
	{
		public WorkflowTask()
		{
		}

		/// <summary>
		/// Deep-copies the instance bytes and clones the workflow data so the copy can change them
		/// independently, while definition, exception and operation fragment are shared references;
		/// the two notification lists are not copied, so a clone starts with both empty.
		/// </summary>
		protected WorkflowTask(WorkflowTask source) : base(source)
		{
			_instanceGuid = source._instanceGuid;
			_currentActivityName = source._currentActivityName;
			_exception = source._exception;
			_definition = source._definition;
			_operationFragment = source._operationFragment;

			if (source._instanceData != null)
			{
				_instanceData = new byte[source._instanceData.Length];
				source._instanceData.CopyTo(_instanceData, 0);
			}

			_workflowData = source._workflowData.Clone();
		}

		public override string Type
		{
			get { return "WorkflowTask"; }
		}

		public string CurrentActivityName
		{
			get { return _currentActivityName; }
			set { _currentActivityName = value; }
		}

		public Guid WorkflowInstanceID
		{
			get { return _instanceGuid; }
			set { _instanceGuid = value; }
		}

		public ArsWorkflow Definition
		{
			get { return _definition; }
			set { _definition = value; }
		}

		public byte[] InstanceData
		{
			get { return _instanceData; }
			set { _instanceData = value; }
		}

		public Exception Exception
		{
			get { return _exception; }
			set { _exception = value; }
		}

		public OperationFragment OperationFragment
		{
			get { return _operationFragment; }
			set { _operationFragment = value; }
		}

		public ArWorkflowData WorkflowData
		{
			get { return _workflowData; }
		}

		public List<ActivityNotificationConfiguration> Notifications
		{
			get { return _workflowNotifications; }
		}

		public List<ApprovalNotificationJob> ApprovalNotifications
		{
			get { return _approvalNotifications; }
		}

		/// <summary>
		/// Each optional field is set only when present in the XML, so missing values keep the
		/// defaults of a new task, and null entries in the notification list are skipped; each kept
		/// entry is wrapped in a new ActivityNotificationConfiguration.
		/// </summary>
		public static WorkflowTask FromXmlObject(XmlWorkflowTask o)
		{
			var ret = new WorkflowTask();

			if(o.Guid != null)
				ret.Guid = new Guid(o.Guid);

			if(o.OperationGuid != null)
				ret.OperationGuid = new Guid(o.OperationGuid);

			ret.ID = o.ID;
			ret.Status = o.Status;

			if (o.CreationTime != null)
				ret.CreationTime = XmlConvert.ToDateTime(o.CreationTime, XmlDateTimeSerializationMode.Utc);

			if (o.ModificationTime != null)
				ret.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime, XmlDateTimeSerializationMode.Utc);

			if (o.CompletionTime != null)
				ret.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime, XmlDateTimeSerializationMode.Utc);

			ret.CurrentActivityName = o.CurrentActivityName;

			if (o.WorkflowInstanceID != null)
				ret.WorkflowInstanceID = new Guid(o.WorkflowInstanceID);

			if (o.Definition != null)
				ret.Definition = ArsWorkflow.FromXml(o.Definition);

			if (o.InstanceData != null)
				ret.InstanceData = Convert.FromBase64String(o.InstanceData);

			if (o.WorkflowData != null)
				ret._workflowData = ArWorkflowData.FromXmlObject(o.WorkflowData);

			if (o.Notifications != null)
			{
				foreach (var n in o.Notifications)
				{
					if(n != null)
						ret._workflowNotifications.Add(new ActivityNotificationConfiguration(n));
				}
			}

			return ret;
		}

		public override object ToXmlObject()
		{
			var r = new XmlWorkflowTask();
			r.Version = "6.8.0";
			r.Guid = Guid.ToString();
			r.OperationGuid = OperationGuid.ToString();
			r.ID = ID;
			r.Status = Status;
			r.Type = Type;
			r.CreationTime = XmlConvert.ToString(CreationTime, XmlDateTimeSerializationMode.Utc);
			r.ModificationTime = XmlConvert.ToString(ModificationTime, XmlDateTimeSerializationMode.Utc);

			// CompletionTime is nullable; when it has no value the XML field stays unset, which
			// FromXmlObject then leaves untouched.
			if (CompletionTime != null)
				r.CompletionTime = XmlConvert.ToString(CompletionTime.Value, XmlDateTimeSerializationMode.Utc);

			r.CurrentActivityName = CurrentActivityName;
			r.WorkflowInstanceID = WorkflowInstanceID.ToString();

			// The definition's Guid is written alongside its XML as a separate
			// WorkflowDefinitionID.
			if (Definition != null)
			{
				r.Definition = Definition.ToXml();
				r.WorkflowDefinitionID = Definition.Guid.ToString();
			}

			if (InstanceData != null)
				r.InstanceData = Convert.ToBase64String(InstanceData);

			if (_operationFragment != null)
				r.OperationFragment = _operationFragment.ToXmlObject();

			r.WorkflowData = WorkflowData.ToXmlObject();

			// An empty notification list leaves the XML field null, which FromXmlObject reads back
			// as an empty list.
			if (Notifications.Count > 0)
			{
				r.Notifications = new List<ActivityNotificationConfiguration>(Notifications.Count);

				foreach (var n in Notifications)
					r.Notifications.Add(new ActivityNotificationConfiguration(n));
			}

			return r;
		}

		public override Task Clone()
		{
			return new WorkflowTask(this);
		}

		private Guid _instanceGuid;
		private string _currentActivityName;
		private ArsWorkflow _definition;
		private byte[] _instanceData;
		private OperationFragment _operationFragment;
		private Exception _exception;

		/// <summary>
		/// Starts as an empty instance so WorkflowData is not null for a new task; only
		/// FromXmlObject replaces it, and only when the XML carries workflow data.
		/// </summary>
		private ArWorkflowData _workflowData = new ArWorkflowData();

		private readonly List<ActivityNotificationConfiguration> _workflowNotifications = new List<ActivityNotificationConfiguration>();

		private readonly List<ApprovalNotificationJob> _approvalNotifications = new List<ApprovalNotificationJob>();

	}
}
