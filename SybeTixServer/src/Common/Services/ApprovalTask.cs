/*
 * Holds an approval task's definition, approvers, escalation levels and request-for-information
 * (RFI) settings, and converts the task to and from XmlApprovalTask. FromXmlObject builds a task
 * from the XML object, parsing GUIDs and UTC timestamps only when their text is present.
 * ToXmlObject writes the fields back and adds values that ApprovalTaskHelper computes from the
 * task's current state. AllowEscalationOnDemand and AllowReassignment read the current escalation
 * level through that helper and return false when no level is found. Clone goes through the copy
 * constructor, which shares some members with the source and copies others.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;
using SybeTixServer.Common.Services.Configuration;
using System.Collections.Generic;

namespace SybeTixServer.Common.Services
{
    public class ApprovalTask : Task
    {
        /// <summary>
        /// Escalation levels are counted from zero.
        /// </summary>
        public const int FirstEscalationLevelNumber = 0;

        /// <summary>
        /// FromXmlObject sets this only when the XML carries a definition. ToXmlObject takes the
        /// task title from its RFI definition when both are present.
        /// </summary>
        public ApprovalDefinition Definition { get; set; }

        /// <summary>
        /// GUID of workflow task associated with this approval task
        /// </summary>
        public Guid WorkflowTaskID;

        /// <summary>
        /// ToXmlObject also writes this name into the Type field of the XML object.
        /// </summary>
        public override string Type { get { return "ApprovalTask"; } }

        /// <summary>
        /// Returns the private list itself, so callers add approvers to it directly. FromXmlObject
        /// adds a new ObjectInformation for each XML entry.
        /// </summary>
        public ObjectInformationList Approvers { get { return _approvers; } }

        public OperationFragment OperationFragment { get; set; }

        public ArsAttributeCollection TargetObjectAttributes { get { return _targetObjectAttributes; } }

        /// <summary>
        /// FromXmlObject, ToXmlObject and the copy constructor all copy this value unchanged.
        /// </summary>
        public int EscalationLevelNumber { get; set; }
        /// <summary>
        /// Levels are kept in the order they are added; GetEscalationLevel looks one up by number
        /// through EscalationLevels.GetLevel.
        /// </summary>
        public void AddEscalationLevel(Configuration.EscalationLevel level) { _levels.Add(level); }
        public Configuration.EscalationLevel GetEscalationLevel(int levelNumber) { return _levels.GetLevel(levelNumber); }

        /// <summary>
        /// True only when the current escalation level exists and allows escalation on demand.
        /// </summary>
        public bool AllowEscalationOnDemand
        {
            get
            {
                // The level is looked up again on every read, so the result follows the task's
                // state at that moment rather than a cached value.
                EscalationLevel level = ApprovalTaskHelper.GetCurrentLevel(this);
                if (level == null)
                {
                    System.Diagnostics.Trace.TraceWarning("[ApprovalTask.AllowReassignment]: level == null");
                    return false;
                }

                return level.AllowEscalationOnDemand;
            }
        }


        /// <summary>
        /// When true, IsConfigurationOptionsBasic returns false for any non-empty button list.
        /// </summary>
        public bool RFIAllowRequestEdit;
        /// <summary>
        /// True when no buttons are defined, or when the buttons reduce to a visible "Approve" and
        /// a visible "Reject" with request editing off and no RFI attributes.
        /// </summary>
        public bool IsConfigurationOptionsBasic
        {
            get
            {
                // if no buttons are set then it is basic view
                if (RFIButtons.Count == 0)
                    return true;

                // Each flag ends up holding the Show value of the last standard-named button with
                // that action, so a hidden standard button leaves its flag false.
                bool approveEnabled = false;
                bool rejectEnabled = false;

                bool buttonCheckSuccess = true;
                // Buttons with other actions are ignored. For example, a shown Approve and a shown
                // Reject, with editing off and no RFI attributes, give true. Adding a shown
                // Approve-action button named "Accept" sets the success flag false, which ends the
                // loop and gives false; the same button hidden leaves the flag true.
                for (int i = 0; i < RFIButtons.Count && buttonCheckSuccess != false; i++)
                {
                    ActionButtonDefinition candidate = RFIButtons[i];
                    // check button name and verify that all others are false
                    if (ApprovalButtonActions.Approve == candidate.Action)
                    {
                        // The name is compared ignoring case, so "approve" also counts as the
                        // standard button.
                        if (candidate.DisplayName.Equals("Approve", StringComparison.OrdinalIgnoreCase))
                        {
                            approveEnabled = candidate.Show;
                        }
                        else
                        {
                            // A visible approve or reject button with a custom name means the
                            // options are not basic, and the loop stops early.
                            buttonCheckSuccess = !candidate.Show;
                        }
                    }
                    else if (ApprovalButtonActions.Reject == candidate.Action)
                    {
                        if (candidate.DisplayName.Equals("Reject", StringComparison.OrdinalIgnoreCase))
                        {
                            rejectEnabled = candidate.Show;
                        }
                        else
                        {
                            buttonCheckSuccess = !candidate.Show;
                        }
                    }
                }

                // Both standard buttons must be found and shown, so a list with only an Approve
                // button is not basic.
                if (buttonCheckSuccess)
                {
                    // check extra settings
                    buttonCheckSuccess = rejectEnabled && approveEnabled
                        && !RFIAllowRequestEdit && 0 == RFIAttributeNames.Count;
                }

                return buttonCheckSuccess;
            }
        }


        public bool AllowReassignment
        {
            get
            {
                // Uses the same lookup as AllowEscalationOnDemand; a missing level is traced and
                // read as not allowed.
                EscalationLevel level = ApprovalTaskHelper.GetCurrentLevel(this);
                if (level == null)
                {
                    System.Diagnostics.Trace.TraceWarning("[ApprovalTask.AllowReassignment]: level == null");
                    return false;
                }

                return level.AllowReassignment;
            }
        }

        /// <summary>
        /// Computed by ApprovalTaskHelper on every read. A null value makes ToXmlObject leave the
        /// XML field unset.
        /// </summary>
        public DateTime? ApprovalExpirationTime
        {
            get { return ApprovalTaskHelper.GetExpirationTime(this); }
        }

        public RFIActivatedButton RFIActivatedButton;

        /// <summary>
        /// The RFI collections are created once and never replaced; FromXmlObject and the copy
        /// constructor fill them in place.
        /// </summary>
        public ArsAttributeNameCollection RFIAttributeNames { get { return _rfiAttributeNames; } }

        public ActionButtonDefinitionCollection RFIButtons { get { return _rfiButtons; } }

        public ArsAttributeCollection RFIModifiedAttributes { get { return _rfiModifiedAttributes; } }

        public string ActivityName;

        /// <summary>
        /// Fields absent from the XML keep their defaults, and ID, Status and the RFI flags are
        /// copied without checks. Because timestamps are read in UTC mode, a value carrying another
        /// offset is converted to UTC.
        /// </summary>
        public static ApprovalTask FromXmlObject(XmlApprovalTask o)
        {
            ApprovalTask t = new ApprovalTask();
            // Each GUID is parsed only when present, and malformed text throws.
            if (o.Guid != null) t.Guid = new Guid(o.Guid);
            if (o.OperationGuid != null) t.OperationGuid = new Guid(o.OperationGuid);
            t.ID = o.ID;
            t.Status = o.Status;
            if (o.CreationTime != null) t.CreationTime = XmlConvert.ToDateTime(o.CreationTime, XmlDateTimeSerializationMode.Utc);
            if (o.ModificationTime != null) t.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime, XmlDateTimeSerializationMode.Utc);
            if (o.CompletionTime != null) t.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime, XmlDateTimeSerializationMode.Utc);
            t.CompletedBy = o.CompletedBy;
            t.CompletionReason = o.CompletionReason;
            if (o.Definition != null) t.Definition = ApprovalDefinition.FromXml(o.Definition);
            if (o.WorkflowTaskID != null)
                t.WorkflowTaskID = new Guid(o.WorkflowTaskID);
            if (o.OperationFragment != null) t.OperationFragment = OperationFragment.FromXmlObject(o.OperationFragment);
            if (o.Approvers != null)
                foreach (ObjectInformation i in o.Approvers)
                    t._approvers.Add(new ObjectInformation(i));
            // Each level is cloned, so the task does not share level objects with the XML object.
            if (o.Levels != null)
                foreach (EscalationLevel i in o.Levels)
                    t._levels.Add(i.Clone());
            if (o.NotificationStatus != null)
                foreach (XmlTaskNotificationStatusRecord rec in o.NotificationStatus)
                    t.NotificationStatus.Add(TaskNotificationStatusRecord.FromXmlObject(rec));

            t.EscalationLevelNumber = o.EscalationLevelNumber;
            t.RFIAllowRequestEdit = o.RFIAllowRequestEdit;
            t.RFIActivatedButton = o.RFIActivatedButton;

            if (o.RFIAttributeNames != null)
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeNameCollection(o.RFIAttributeNames,
                                                                                               t.RFIAttributeNames);
            if (o.RFIButtons != null)
                foreach (ActionButtonDefinition action in o.RFIButtons)
                {
                    // Buttons are added in the order they arrive, with no duplicate or name check.
                    t.RFIButtons.Add(action);
                }
            if (o.RFIModifiedAttributes != null)
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(o.RFIModifiedAttributes,
                                                                                           t.RFIModifiedAttributes);

            t.ActivityName = o.ActivityName;
            if (o.TargetObjectAttributes != null)
                RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(o.TargetObjectAttributes,
                                                                                          t.TargetObjectAttributes);

            return t;
        }

        /// <summary>
        /// The GUIDs and the creation and modification times are written unconditionally.
        /// Completion time, definition, operation fragment, expiration time, notification status
        /// and title are set only when they have a value.
        /// </summary>
        public override object ToXmlObject()
        {
            XmlApprovalTask t = new XmlApprovalTask();
            // A fixed version string is stamped into every serialized task.
            t.Version = "6.8.0";
            t.Guid = Guid.ToString();
            t.OperationGuid = OperationGuid.ToString();
            t.ID = ID;
            t.Status = Status;
            t.Type = Type;
            if (Definition != null)
                t.Definition = Definition.ToXml();
            t.WorkflowTaskID = WorkflowTaskID.ToString();
            t.CreationTime = XmlConvert.ToString(CreationTime, XmlDateTimeSerializationMode.Utc);
            t.ModificationTime = XmlConvert.ToString(ModificationTime, XmlDateTimeSerializationMode.Utc);
            if (CompletionTime != null)
                t.CompletionTime = XmlConvert.ToString(CompletionTime.Value, XmlDateTimeSerializationMode.Utc);
            t.CompletedBy = CompletedBy;
            t.CompletionReason = CompletionReason;
            if (OperationFragment != null)
                t.OperationFragment = OperationFragment.ToXmlObject();
            // Approvers and levels are copied into new arrays sized to the current counts, so an
            // empty list yields an empty array rather than null.
            t.Approvers = new ObjectInformation[_approvers.Count];
            _approvers.CopyTo(t.Approvers, 0);
            t.Levels = new EscalationLevel[_levels.Count];
            _levels.CopyTo(t.Levels, 0);
            t.EscalationLevelNumber = EscalationLevelNumber;
            // Escalation cause, delegation and expiration time are derived at serialization time
            // and are not restored by FromXmlObject.
            t.EscalationCause = ApprovalTaskHelper.GetConsolidatedEscalationCause(this);
            t.Delegated = ApprovalTaskHelper.GetIsDelegatedProperty(this);
            if (ApprovalExpirationTime != null)
                t.ApprovalExpirationTime = XmlConvert.ToString(ApprovalExpirationTime.Value,
                                                               XmlDateTimeSerializationMode.Utc);

            // With no records the NotificationStatus field stays null instead of becoming an empty
            // array.
            if (NotificationStatus.Count > 0)
            {
                t.NotificationStatus = new XmlTaskNotificationStatusRecord[NotificationStatus.Count];
                int i = 0;
                foreach (TaskNotificationStatusRecord r in NotificationStatus)
                {
                    t.NotificationStatus[i++] = r.ToXmlObject();
                }
            }

            if (Definition != null && Definition.RFIDefinition != null)
            {
                t.Title = Definition.RFIDefinition.TaskTitle;
            }

            t.RFIAllowRequestEdit = RFIAllowRequestEdit;
            t.RFIActivatedButton = RFIActivatedButton;
            t.RFIAttributeNames = RequestSerializationHelpers.ConvertArsAttributeNameCollectionToXmlObjectArray(RFIAttributeNames);
            t.RFIModifiedAttributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(RFIModifiedAttributes);

            // RFI buttons are always written as an array, which is empty when there are none.
            t.RFIButtons = new ActionButtonDefinition[RFIButtons.Count];
            RFIButtons.CopyTo(t.RFIButtons, 0);

            t.ActivityName = ActivityName;
            t.TargetObjectAttributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(TargetObjectAttributes);

            return t;
        }

        /// <summary>
        /// Goes through the copy constructor, so adding approvers to the clone leaves the source's
        /// list unchanged.
        /// </summary>
        public override Task Clone()
        {
            return new ApprovalTask(this);
        }

        public ApprovalTask()
        {
        }

        /// <summary>
        /// Copy constructor used by Clone. The definition and escalation levels are shared with the
        /// source, while the approver list, attribute collections and the button list get their
        /// own copies.
        /// </summary>
        protected ApprovalTask(ApprovalTask source)
            : base(source)
        {
            Definition = source.Definition;
            WorkflowTaskID = source.WorkflowTaskID;
            // A non-null fragment is cloned; a null fragment leaves the clone's fragment null.
            if (source.OperationFragment != null)
                OperationFragment = source.OperationFragment.Clone();
            _approvers.AddRange(source.Approvers);
            // CopyTo fills the clone's own collection, which the field initializer created before
            // this constructor body runs.
            source.TargetObjectAttributes.CopyTo(TargetObjectAttributes);
            // Assigns to a readonly field, which is allowed inside a constructor, so the clone
            // shares the escalation levels with the source.
            _levels = source._levels;
            EscalationLevelNumber = source.EscalationLevelNumber;
            ActivityName = source.ActivityName;
            RFIAllowRequestEdit = source.RFIAllowRequestEdit;
            RFIActivatedButton = source.RFIActivatedButton;
            source.RFIAttributeNames.CopyTo(RFIAttributeNames);
            source.RFIModifiedAttributes.CopyTo(RFIModifiedAttributes);
            foreach (ActionButtonDefinition candidate in source.RFIButtons)
            {
                RFIButtons.Add(candidate);
            }
        }

        /// <summary>
        /// Each instance gets its own collections from these initializers; only _levels is
        /// replaced, and only in the copy constructor.
        /// </summary>
        private readonly ObjectInformationList _approvers = new ObjectInformationList();
        private readonly EscalationLevels _levels = new EscalationLevels();
        private readonly ArsAttributeNameCollection _rfiAttributeNames = new SimpleArsAttributeNameCollection();
        private readonly ArsAttributeCollection _rfiModifiedAttributes = new SimpleArsAttributeCollection();
        private readonly ActionButtonDefinitionCollection _rfiButtons = new ActionButtonDefinitionCollection();
        private readonly ArsAttributeCollection _targetObjectAttributes = new SimpleArsAttributeCollection();

    }
}
