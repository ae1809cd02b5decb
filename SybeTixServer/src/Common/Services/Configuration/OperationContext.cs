/*
 * Builds the values that notification mail templates read about one directory operation: its type,
 * target and initiator properties, approvers, cancellation data, temporal group-membership
 * settings and an HTML summary. The constructor decides once whether the context is usable. When
 * it is not, every public member returns an empty string, false, DateTime.MinValue or an empty
 * collection and never touches the operation. Most string members pass their text through
 * MailMessageTemplate.Encode, and several cache their result in private fields on first read.
 * Object properties are collected into SafePropertyCollection dictionaries, whose keys can ask for
 * member DNs as names, display names or an HTML table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using SybeTixServer.Requests;

namespace SybeTixServer.Common.Services.Configuration
{
  /// <summary>
  /// Read-only view over one Operation. Callers may read properties in any order, because each one
  /// checks _contextInitialized itself and each cached one builds its value on first access.
  /// </summary>
  public class OperationContext
  {
    /// <summary>
    /// Separator placed between the values of a multi-valued attribute when they are flattened into
    /// one string. The SafePropertyCollection indexer splits on the same text to get the DNs back,
    /// so both sides must stay in step.
    /// </summary>
    const string _attributeValuesDelimiter = "; ";
    /// <summary>
    /// Separates attribute names in the trailing part of a format key, as in
    /// 'member/PropertiesTable/displayName,mail'.
    /// </summary>
    const char _attributeNamesDelimiter = ',';

    readonly Operation _operation;
    readonly ArsDirectoryObject _dirObjHelper;
    readonly string _eventType;
    /// <summary>
    /// Set only at the end of a successful constructor run. The other readonly fields are
    /// meaningful only when it is true.
    /// </summary>
    readonly bool _contextInitialized; // indicates whether the operation context is initialized or empty

    /// <summary>
    /// Lazily filled caches, where null means not computed yet. They are never reset, so each holds
    /// the operation as it was when that value was first read.
    /// </summary>
    SafePropertyCollection _target;
    SafePropertyCollection _initiator;
    string _approvers;
    SafeObjectCollection _approversProperties;
    string _cancellationInitiatorDisplayName;
    string _groupMembershipChangeType;

    /// <summary>
    /// Leaves the context empty when the flags report no operation tokens or the operation is null.
    /// In that case the other arguments are ignored and nothing is stored.
    /// </summary>
    public OperationContext(NotificationPreviewRequestFlags flags, Operation operation, TaskCollection operationTasks, ArsDirectoryObject dirObjHelper, string eventType)
    {
      if (!NotificationPreviewRequestFlagsHelper.IsOperationTokensAvaiable(flags) || operation == null)
        return; // Context is empty

      _operation = operation;
      _dirObjHelper = dirObjHelper;
      _eventType = eventType;

      // A non-null task list replaces whatever tasks the operation already holds, so Approvers and
      // ApproversProperties read these tasks. A null list keeps the operation's own tasks.
      if (operationTasks != null)
      {
        _operation.Tasks.Clear();
        foreach (Task task in operationTasks)
          _operation.Tasks.Add(task);
      }

      // Set last, after the fields it guards have been assigned.
      _contextInitialized = true;
    }

    public string ID
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty
        return _operation.ID;
      }
    }
    public string Type
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // The attribute operation only matters for group membership changes, where it comes from
        // the request's 'member' attribute. For every other type, or when that attribute or modify
        // request is missing, Add is passed along with the detected type.
        ArsAttributeOperation attrOp = ArsAttributeOperation.Add;
        // If this is a group membership change then we need to know what exactly this membership change means
        if (_operation.Type == "GroupMembershipChange" || _operation.Type == "SelfGroupMembershipChange")
        {
          ModifyObjectRequest modifyRequest = _operation.Request as ModifyObjectRequest;
          if (modifyRequest != null)
          {
            ArsAttribute memberAttr = modifyRequest.Attributes["member"];
            if (memberAttr != null)
              attrOp = memberAttr.Operation;
          }
        }
        return MailMessageTemplate.Encode(OperationTypes.GetDisplayName(OperationTypes.DetectOperationType(_operation.Request, _operation.Initiator), attrOp));
      }
    }
    public string GroupMembershipChangeType
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // Computed once and cached. Later reads return the cached string even if the request
        // changes afterwards.
        if (_groupMembershipChangeType != null)
          return _groupMembershipChangeType;

        _groupMembershipChangeType = GroupMembershipChangeTypes.None; // No changes by default

        ModifyObjectRequest modifyRequest = _operation.Request as ModifyObjectRequest;
        if (modifyRequest == null)
          return _groupMembershipChangeType;

        // The first 'member' attribute, matched case-insensitively, whose operation is Add, Delete
        // or Replace decides the result and stops the loop. Other operations are skipped. A
        // Replace with values counts as adding and one with no values as removing: Replace with
        // two DNs gives AddMembers, Replace with none gives RemoveMembers. Without such an
        // attribute the result stays NoChanges.
        foreach (ArsAttribute attribute in modifyRequest.Attributes)
        {
          if (string.Equals(attribute.Name, "member", StringComparison.OrdinalIgnoreCase))
          {
            if (attribute.Operation == ArsAttributeOperation.Add)
            {
              _groupMembershipChangeType = GroupMembershipChangeTypes.Add;
              break;
            }
            else if (attribute.Operation == ArsAttributeOperation.Delete)
            {
              _groupMembershipChangeType = GroupMembershipChangeTypes.Remove;
              break;
            }
            else if (attribute.Operation == ArsAttributeOperation.Replace)
            {
              _groupMembershipChangeType = attribute.Count != 0 ? GroupMembershipChangeTypes.Add : GroupMembershipChangeTypes.Remove;
              break;
            }
          }
        }
        return _groupMembershipChangeType;
      }
    }
    public string TemporalSetting
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // Passes false for isChangeHistoryContext, so immediate adds and removes also get a text
        // here.
        return MailMessageTemplate.Encode(GetTemporalSetting(_operation, false));
      }
    }
    /// <summary>
    /// Describes when a group membership change takes effect, from the request's
    /// ScheduledOperation-SetTime control. Returns null for a null operation, and an empty string
    /// for other operation types, a non-modify request or a request without a 'member' attribute.
    /// With isChangeHistoryContext true the immediate cases give an empty string, so only scheduled
    /// and never texts remain.
    /// </summary>
    public static string GetTemporalSetting(Operation operation, bool isChangeHistoryContext)
    {
      if (operation == null)
        return null;

      if (operation.Type != "GroupMembershipChange" && operation.Type != "SelfGroupMembershipChange")
        return string.Empty; // Unless it's a group membership change request

      ModifyObjectRequest modifyRequest = operation.Request as ModifyObjectRequest;
      if (modifyRequest == null)
        return string.Empty; // The request to modify the target object is required

      ArsAttribute attribute = modifyRequest.Attributes["member"];
      if (attribute == null)
        return string.Empty; // No membership change to make

      // GetTGMControlValue turns the control into 'Now', 'Never', a formatted GMT time or an empty
      // string. An unparseable time also becomes empty, and is therefore treated below as an
      // immediate change.
      string ctrlTGMValue = GetTGMControlValue(operation.Request.Controls.GetString("ScheduledOperation-SetTime"));
      string outStr = string.Empty;

      // Self changes use the join and leave texts, and other changes use the add and remove texts.
      bool isSelfAction = operation.Type == "SelfGroupMembershipChange";

      // Only Add and Delete produce text. A Replace on 'member' matches neither branch and returns
      // an empty string.
      if (attribute.Operation == ArsAttributeOperation.Add)
      {
        if (string.IsNullOrEmpty(ctrlTGMValue) || ctrlTGMValue == "Now")
        {
          if (!isChangeHistoryContext)
          {
            // add member(s) now
            outStr = isSelfAction ? ErrorStrings.TGMJoinNow : ErrorStrings.TGMAddNow;
          }
        }
        else // member(s) url is to be added on specific date/time
        {
          // add member(s) by date
          outStr = isSelfAction ? ErrorStrings.TGMJoinSchedule : ErrorStrings.TGMAddSchedule;
          // The format string gets the time already formatted by GetTGMControlValue as its single
          // argument.
          outStr = string.Format(outStr, ctrlTGMValue);
        }
      }
      else if (attribute.Operation == ArsAttributeOperation.Delete)
      {
        // For removal, only an empty control means now. 'Never' has its own text, and every other
        // value goes to the scheduled branch.
        if (string.IsNullOrEmpty(ctrlTGMValue))
        {
          if (!isChangeHistoryContext)
          {
            // remove member(s) now
            outStr = isSelfAction ? ErrorStrings.TGMLeaveNow : ErrorStrings.TGMRemoveNow;
          }
        }
        else if (ctrlTGMValue == "Never")
        {
          // remove member(s) never
          outStr = isSelfAction ? ErrorStrings.TGMLeaveNever : ErrorStrings.TGMRemoveNever;
        }
        else // member(s) url is to be removed on specific date/time
        {
          // remove member(s) by date
          outStr = isSelfAction ? ErrorStrings.TGMLeaveSchedule : ErrorStrings.TGMRemoveSchedule;
          outStr = string.Format(outStr, ctrlTGMValue);
        }
      }
      return outStr;
    }
    public bool IsSelfGroupMembershipChange
    {
      get
      {
        if (!_contextInitialized)
          return false; // Context is empty

        return _operation.Type == "SelfGroupMembershipChange";
      }
    }
    public string TargetObjectDisplayName
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // Target.DisplayName already encodes its text. Reading it builds and caches the Target
        // collection on first use, which may query the directory.
        return Target.DisplayName;
      }
    }
    public string InitiatorDisplayName
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // The initiator's displayName or name comes from a directory lookup. When that yields
        // nothing, the initiator's FriendlyName from the operation is used instead, and it is
        // encoded here because it does not pass through the collection.
        string result = Initiator.DisplayName;
        if (String.IsNullOrEmpty(result))
        {
          result = MailMessageTemplate.Encode(_operation.Initiator.FriendlyName);
        }
        return result;
      }
    }
    public string TargetObjectType
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // Without a directory helper the raw objectClass value is shown instead of its display
        // name.
        string displayName = _dirObjHelper == null ? _operation.Target.ObjectClass : _dirObjHelper.GetClassDisplayName(_operation.Target.ObjectClass);
        return MailMessageTemplate.Encode(displayName);
      }
    }
    public string TargetObjectName
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // This getter returns an empty string when the operation has no target, before any
        // property of it is read.
        if (_operation.Target == null)
          return string.Empty;

        return MailMessageTemplate.Encode(_operation.Target.FriendlyName);
      }
    }
    public string TargetObjectNameShort
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        if (_operation.Target == null)
          return string.Empty;

        return MailMessageTemplate.Encode(_operation.Target.FriendlyNameShort);
      }
    }
    public string TargetObjectNameToSet
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        string result = null;

        // Builds the name or location the object will have after the operation. Create and copy
        // use the request DN as it is. Move joins the RDN of the current DN with the new
        // container, so 'CN=A,OU=Old' moved to 'OU=New' gives 'CN=A,OU=New'. Modify only counts
        // when the request sets the name attribute: the RDN type and container come from the
        // current DN, giving 'CN=B,OU=Old' for name 'B'.
        switch (_operation.Type)
        {
          case "CopyObject":
          case "CreateObject":
            {
              result = _operation.Request.DN;
              break;
            }
          case "MoveObject":
            {
              // Direct casts: a request of another type throws InvalidCastException here and is
              // not turned into null.
              MoveObjectRequest request = (MoveObjectRequest)_operation.Request;
              result = string.Format("{0},{1}", DNUtils.GetRdn(request.DN), request.NewContainerDN);
              break;
            }
          case "ModifyObject":
            {
              ModifyObjectRequest request = (ModifyObjectRequest)_operation.Request;
              if (request.Attributes.Contains(AttributeNames.name))
              {
                string container, rdn, rdnType;
                DNUtils.SplitDN(request.DN, out container, out rdn, out rdnType);
                result = string.Format("{0}={1},{2}", rdnType, request.Attributes.GetStringValue(AttributeNames.name), container);
              }
              break;
            }
        }
        // No result, or an empty one, is replaced by the localized no-change text before encoding.
        if (string.IsNullOrEmpty(result))
        {
          result = ErrorStrings.NoChangesRequestedToNameOrLocation;
        }
        return MailMessageTemplate.Encode(result);
      }
    }
    public SafePropertyCollection Target
    {
      get
      {
        if (!_contextInitialized)
          return new SafePropertyCollection(); // Context is empty

        // Built once. The DN is the operation's target DN, except for operation-completed events,
        // where a non-empty DN from the response control replaces it.
        if (_target == null)
        {
          string targetDN = _operation.Target.DN;

          if (_eventType == EventTypes.OperationCompleted)
          {
            // The _operation.Target.DN does not necessarily specify the 
            // long-lasting DN of the target object, since the object may 
            // be moved (or renamed) later during the lifetime of the operation.
            // So, use of the DN returned in the ObjectDN control is preferred if possible.
            string postDN = _operation.Response.Controls.GetString("11");
            if (!string.IsNullOrEmpty(postDN))
            {
              targetDN = postDN;
              Trace.TraceInformation("[OperationContext.Target]: Using of PostDN of target object '{0}'", targetDN);
            }
            else
            {
              Trace.TraceWarning("[OperationContext.Target]: 'ObjectDN' control is empty for target object '{0}'", targetDN);
            }
          }

          // checkOperationType true makes create and copy operations take their properties from
          // the request attributes instead of a directory query.
          _target = InitializeObjectProperties(targetDN, _operation, true, _dirObjHelper);
          // The trace shows the operation's target DN, not the DN that may have replaced it above.
          Trace.TraceInformation("[OperationContext.Target]: DN={0}, attributes count={1}", _operation.Target.DN, _target.Count);
        }
        return _target;
      }
    }
    public SafePropertyCollection TargetToSet
    {
      get
      {
        if (!_contextInitialized)
          return new SafePropertyCollection(); // Context is empty

        // Rebuilt on every read, never cached. Only create, copy and modify requests carry
        // attributes. For any other request, an empty collection without a helper is returned, and
        // its missing keys encode null instead of the no-change text.
        ArsAttributeCollection requestedAttributes = null;
        if (_operation.Request is CreateObjectRequest)
        {
          requestedAttributes = ((CreateObjectRequest)_operation.Request).Attributes;
        }
        if (_operation.Request is CopyObjectRequest)
        {
          requestedAttributes = ((CopyObjectRequest)_operation.Request).Attributes;
        }
        if (_operation.Request is ModifyObjectRequest)
        {
          requestedAttributes = ((ModifyObjectRequest)_operation.Request).Attributes;
        }
        SafePropertyCollection result = null;
        if (requestedAttributes != null)
        {
          // arePropertiesToSet true makes missing keys read as the no-change text. The helper
          // enables the Name, DisplayName and PropertiesTable key formats.
          result = new SafePropertyCollection(true, _dirObjHelper);
          foreach (ArsAttribute attribute in requestedAttributes)
          {
            StringBuilder sb = new StringBuilder();
            AppendAttributeValues(attribute, ref sb);
            // Dictionary.Add throws ArgumentException if two attributes have names that are equal
            // under the case-insensitive comparer.
            result.Add(attribute.Name, sb.ToString());
          }
        }
        else
        {
          result = new SafePropertyCollection();
        }
        return result;
      }
    }
    public string InitiatorName
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        if (_operation.Initiator == null)
          return string.Empty;

        return MailMessageTemplate.Encode(_operation.Initiator.FriendlyName);
      }
    }
    public SafePropertyCollection Initiator
    {
      get
      {
        if (!_contextInitialized)
          return new SafePropertyCollection(); // Context is empty

        // Built once with checkOperationType false, so the initiator's properties always come from
        // the directory and never from the request.
        if (_initiator == null)
        {
          _initiator = InitializeObjectProperties(_operation.Initiator.DN, _operation, false, _dirObjHelper);
          Trace.TraceInformation("[OperationContext.Target]: DN={0}, attributes count={1}", _operation.Initiator.DN, _initiator.Count);
        }
        return _initiator;
      }
    }
    public string DescriptionSubject
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // Chooses a subject format by operation type. TargetObjectType and TargetObjectDisplayName
        // are already encoded, and the finished text is encoded once more below. For membership
        // changes only RemoveMembers picks the remove or leave text, while NoChanges and
        // AddMembers both pick the add or join text.
        string result;
        switch (_operation.Type)
        {
          case "CopyObject":
          case "CreateObject":
            result = string.Format(ErrorStrings.DescriptionSubjectCreate, TargetObjectType, TargetObjectDisplayName);
            break;
          case "DeleteObject":
            result = string.Format(ErrorStrings.DescriptionSubjectDelete, TargetObjectType, TargetObjectDisplayName);
            break;
          case "Deprovision":
            result = string.Format(ErrorStrings.DescriptionSubjectDeprovision, TargetObjectType, TargetObjectDisplayName);
            break;
          case "GroupMembershipChange":
            if (GroupMembershipChangeType == GroupMembershipChangeTypes.Remove)
              result = string.Format(ErrorStrings.DescriptionSubjectRemoveMember, TargetObjectDisplayName);
            else
              result = string.Format(ErrorStrings.DescriptionSubjectAddMember, TargetObjectDisplayName);
            break;
          case "SelfGroupMembershipChange":
            if (GroupMembershipChangeType == GroupMembershipChangeTypes.Remove)
              result = string.Format(ErrorStrings.DescriptionSubjectLeave, TargetObjectDisplayName);
            else
              result = string.Format(ErrorStrings.DescriptionSubjectJoin, TargetObjectDisplayName);
            break;
          case "RenameObject":
          case "ModifyObject":
            result = string.Format(ErrorStrings.DescriptionSubjectModify, TargetObjectType, TargetObjectDisplayName);
            break;
          case "MoveObject":
            result = string.Format(ErrorStrings.DescriptionSubjectMove, TargetObjectType, TargetObjectDisplayName);
            break;
          case "UnDeleteObject":
            result = string.Format(ErrorStrings.DescriptionSubjectUnDelete, TargetObjectType, TargetObjectDisplayName);
            break;
          case "UndoDeprovision":
            result = string.Format(ErrorStrings.DescriptionSubjectUndoDeprovision, TargetObjectType, TargetObjectDisplayName);
            break;
          default:
            result = string.Empty; // This has to never happen
            break;
        }
        return MailMessageTemplate.Encode(result);
      }
    }
    public string DescriptionBody
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // Unlike the subject, the finished body is not encoded as a whole, so the bold tags from
        // BoldEncode stay markup. Every inserted value is encoded either by BoldEncode or by the
        // property it comes from.
        string result;
        switch (_operation.Type)
        {
          case "CopyObject":
          case "CreateObject":
            result = string.Format(ErrorStrings.DescriptionBodyCreate, TargetObjectType, BoldEncode(TargetObjectDisplayName));
            break;
          case "DeleteObject":
            result = string.Format(ErrorStrings.DescriptionBodyDelete, TargetObjectType, BoldEncode(TargetObjectDisplayName));
            break;
          case "Deprovision":
            result = string.Format(ErrorStrings.DescriptionBodyDeprovision, TargetObjectType, BoldEncode(TargetObjectDisplayName));
            break;
          // The member names come from TargetToSet with the 'member/DisplayName' key. With a
          // directory helper, each DN in the request's member attribute is looked up and replaced
          // by its display name, and the names are joined with '; '. Without a member attribute
          // the no-change text appears instead.
          case "GroupMembershipChange":
            if (GroupMembershipChangeType == GroupMembershipChangeTypes.Remove)
              result = string.Format(ErrorStrings.DescriptionBodyRemoveMember, BoldEncode(TargetToSet[string.Format("{0}/{1}", AttributeNames.member, DNStringAttributeOptions.DisplayName)]), BoldEncode(TargetObjectDisplayName));
            else
              result = string.Format(ErrorStrings.DescriptionBodyAddMember, BoldEncode(TargetToSet[string.Format("{0}/{1}", AttributeNames.member, DNStringAttributeOptions.DisplayName)]), BoldEncode(TargetObjectDisplayName));
            break;
          case "SelfGroupMembershipChange":
            if (GroupMembershipChangeType == GroupMembershipChangeTypes.Remove)
            {
              // For task-created events the text names only the group. For other events the
              // initiator's display name is included as the one joining or leaving.
              if (_eventType == EventTypes.TaskCreated)
                result = string.Format(ErrorStrings.DescriptionBodyLeave1, BoldEncode(TargetObjectDisplayName));
              else
                result = string.Format(ErrorStrings.DescriptionBodyLeave, BoldEncode(InitiatorDisplayName), BoldEncode(TargetObjectDisplayName));
            }
            else
            {
              if (_eventType == EventTypes.TaskCreated)
                result = string.Format(ErrorStrings.DescriptionBodyJoin1, BoldEncode(TargetObjectDisplayName));
              else
                result = string.Format(ErrorStrings.DescriptionBodyJoin, BoldEncode(InitiatorDisplayName), BoldEncode(TargetObjectDisplayName));
            }
            break;
          case "RenameObject":
          case "ModifyObject":
            result = string.Format(ErrorStrings.DescriptionBodyModify, TargetObjectType, BoldEncode(TargetObjectDisplayName));
            break;
          case "MoveObject":
            result = string.Format(ErrorStrings.DescriptionBodyMove, TargetObjectType, BoldEncode(TargetObjectDisplayName));
            break;
          case "UnDeleteObject":
            result = string.Format(ErrorStrings.DescriptionBodyUnDelete, TargetObjectType, BoldEncode(TargetObjectDisplayName));
            break;
          case "UndoDeprovision":
            result = string.Format(ErrorStrings.DescriptionBodyUndoDeprovision, TargetObjectType, BoldEncode(TargetObjectDisplayName));
            break;
          default:
            result = string.Empty; // This has to never happen
            break;
        }
        return result;
      }
    }
    public DateTime? RequestTime
    {
      get
      {
        // The empty-context value is DateTime.MinValue, not null. A live context returns the
        // operation's creation time, which may itself be null.
        if (!_contextInitialized)
          return DateTime.MinValue; // Context is empty

        return _operation.CreationTime;
      }
    }
    public DateTime? LastUpdateTime
    {
      get
      {
        if (!_contextInitialized)
          return DateTime.MinValue; // Context is empty

        return _operation.ModificationTime;
      }
    }
    public string Reason
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        return MailMessageTemplate.Encode(_operation.OperationReason);
      }
    }
    public string Approvers
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // Computed once. An empty string is cached too, since only null triggers the build.
        if (_approvers == null)
        {
          StringBuilder sb = new StringBuilder();
          // With no tasks, the approver list comes from the directory helper, and is empty when
          // the context has no helper.
          if (_operation.Tasks.Count == 0)
          {
            if (_dirObjHelper != null)
              sb.Append(_dirObjHelper.GetApproversOfOperation(_operation.ID));
          }
          else
          {
            // Only approval tasks whose status is exactly 'Completed-Approved' count, and their
            // completers' friendly names are joined with ', '. Three tasks of which two were
            // approved by A and B give 'A, B'. Other task kinds and statuses are skipped.
            foreach (Task task in _operation.Tasks)
            {
              ApprovalTask approvalTask = task as ApprovalTask;
              if (approvalTask != null && (approvalTask.Status == "Completed-Approved"))
              {
                if (sb.Length > 0)
                  sb.Append(", ");
                sb.Append(approvalTask.CompletedBy.FriendlyName);
              }
            }
          }
          _approvers = MailMessageTemplate.Encode(sb.ToString());
        }
        return _approvers; 
      }
    }
    public SafeObjectCollection ApproversProperties
    {
      get 
      {
        if (!_contextInitialized)
          return new SafeObjectCollection(null, null); // Context is empty

        // Built once. With no tasks, an empty collection is used whose indexer always returns the
        // no-data text. Otherwise it holds the completers of approved tasks in task order, and the
        // same person may appear twice, because repeats are removed by DN only in the indexer.
        if (_approversProperties == null)
        {
          if (_operation.Tasks.Count == 0)
          {
            _approversProperties = new SafeObjectCollection(null, null);
          }
          else
          {
            ObjectInformationList objList = new ObjectInformationList();
            foreach (Task task in _operation.Tasks)
            {
              ApprovalTask approvalTask = task as ApprovalTask;
              if (approvalTask != null && (approvalTask.Status == "Completed-Approved"))
              {
                objList.Add(approvalTask.CompletedBy);
              }
            }
            _approversProperties = new SafeObjectCollection(objList, _dirObjHelper);
          }
        }
        return _approversProperties; 
      }
    }
    public string CancellationInitiatorDisplayName
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty
 
        // Caches the raw friendly name, or an empty string when no one cancelled. Encoding happens
        // again on every read.
        if (_cancellationInitiatorDisplayName == null)
        {
          _cancellationInitiatorDisplayName = string.Empty;
          if (_operation.CancellationInitiator != null)
          {
            _cancellationInitiatorDisplayName = _operation.CancellationInitiator.FriendlyName;
          }
        }
        return MailMessageTemplate.Encode(_cancellationInitiatorDisplayName); 
      }
    }
    public string CancellationReason
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        return MailMessageTemplate.Encode(_operation.CancellationReason);
      }
    }
    public string CancellationCause
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        return MailMessageTemplate.Encode(_operation.CancellationCause);
      }
    }
    public string ErrorText
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        // Reads the error message from the operation's response and encodes it.
        return MailMessageTemplate.Encode(_operation.Response.ErrorMessage);
      }
    }
    public string Summary
    {
      get
      {
        if (!_contextInitialized)
          return string.Empty; // Context is empty

        Trace.TraceInformation("[OperationContext.Summary]: begin...");
        string result = null;
        // The literal break tag is kept so that it can be restored after the encoding at the end.
        string newLineStr = "<br/>";
        StringBuilder sb = new StringBuilder();

        // Builds an HTML fragment with one line per item, each ending in the break tag and a
        // newline. Each case checks that the request has the expected type, and if it does not,
        // logs an error and leaves the text empty. Unlisted operation types also give an empty
        // text.
        switch (_operation.Type)
        {
          case "CreateObject":
            {
              CreateObjectRequest createRequest = _operation.Request as CreateObjectRequest;
              if (createRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: createRequest is null");
                break;
              }
              sb.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryCreate, TargetObjectType);
              sb.AppendLine(newLineStr);
              // Names come from the request DNs through GetFriendlyNamebyDN, not from the loaded
              // target properties.
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(createRequest.DN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
              sb.AppendLine(newLineStr);
            }
            break;
          case "CopyObject":
            {
              CopyObjectRequest copyRequest = _operation.Request as CopyObjectRequest;
              if (copyRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: copyRequest is null");
                break;
              }
              sb.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryCopy, TargetObjectType);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(copyRequest.DN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryCopyOf, ObjectInformation.GetFriendlyNamebyDN(copyRequest.SourceObjectDN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
              sb.AppendLine(newLineStr);
            }
            break;
          case "DeleteObject":
            {
              DeleteObjectRequest deleteRequest = _operation.Request as DeleteObjectRequest;
              if (deleteRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: deleteRequest is null");
                break;
              }
              sb.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryDelete, TargetObjectType);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(deleteRequest.DN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
              sb.AppendLine(newLineStr);
            }
            break;
          case "UnDeleteObject":
            {
              UnDeleteRequest unDeleteRequest = _operation.Request as UnDeleteRequest;
              if (unDeleteRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: unDeleteRequest is null");
                break;
              }
              sb.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryUnDelete, TargetObjectType);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(unDeleteRequest.DN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryRestoreTo, ObjectInformation.GetFriendlyNamebyDN(unDeleteRequest.LastKnownDN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
              sb.AppendLine(newLineStr);
            }
            break;
          case "Deprovision":
            {
              DeprovisionRequest deprovisionRequest = _operation.Request as DeprovisionRequest;
              if (deprovisionRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: deprovisionRequest is null");
                break;
              }
              sb.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryDeprovision, TargetObjectType);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(deprovisionRequest.DN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
              sb.AppendLine(newLineStr);
            }
            break;
          case "SelfGroupMembershipChange":
          case "GroupMembershipChange":
            {
              ModifyObjectRequest groupMembershipChangeRequest = _operation.Request as ModifyObjectRequest;
              if (groupMembershipChangeRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: groupMembershipChangeRequest is null");
                break;
              }
              // One block per 'member' attribute: a heading, the group, the reason, each member DN
              // and the temporal setting. This name check is case-sensitive, unlike the one in
              // GroupMembershipChangeType, so a differently cased attribute is skipped with a
              // warning.
              foreach (ArsAttribute attribute in groupMembershipChangeRequest.Attributes)
              {
                if (attribute.Name != AttributeNames.member)
                {
                  Trace.TraceWarning("[OperationContext.Summary]: attribute.Name != AttributeNames.member");
                  continue;
                }
                if (attribute.Operation == ArsAttributeOperation.Add)
                {
                  sb.AppendFormat("<b>{0}</b>", ErrorStrings.OperationSummaryAddMembers);
                }
                else if (attribute.Operation == ArsAttributeOperation.Delete)
                {
                  sb.AppendFormat("<b>{0}</b>", ErrorStrings.OperationSummaryRemoveMembers);
                }
                else
                {
                  // Replace with no values clears the membership, and with values it replaces it.
                  if (attribute.Count == 0)
                    sb.AppendFormat("<b>{0}</b>", ErrorStrings.OperationSummaryClearMembers);
                  else
                    sb.AppendFormat("<b>{0}</b>", ErrorStrings.OperationSummaryReplaceMembers);
                }
                sb.AppendLine(newLineStr);
                sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryGroup, _operation.Target.FriendlyName);
                sb.AppendLine(newLineStr);
                sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
                sb.AppendLine(newLineStr);
                // Values of a Delete are listed as members to remove. Values of Add and Replace
                // are listed as members to add.
                foreach (string memberDN in attribute)
                {
                  if (attribute.Operation == ArsAttributeOperation.Delete)
                  {
                    sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryMemberToRemove, ObjectInformation.GetFriendlyNamebyDN(memberDN));
                  }
                  else
                  {
                    sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryMemberToAdd, ObjectInformation.GetFriendlyNamebyDN(memberDN));
                  }
                  sb.AppendLine(newLineStr);
                }
                // Group membership change temporal setting
                string setTimeString = groupMembershipChangeRequest.Controls.GetString("ScheduledOperation-SetTime");
                // No temporal line is written when the control is missing or empty. 'Now' and
                // 'Never' are matched case-insensitively and apply only to Add and Delete
                // respectively. Any other combination logs a warning and leaves the label with no
                // value after it.
                if (!string.IsNullOrEmpty(setTimeString))
                {
                  sb.AppendFormat("{0} ", ErrorStrings.OperationSummaryTMSetting);

                  if (string.Equals(setTimeString, "Now", StringComparison.OrdinalIgnoreCase))
                  {
                    if (attribute.Operation == ArsAttributeOperation.Add)
                    {
                      // Modification will be performed immediately
                      sb.Append(ErrorStrings.OperationSummaryAddNow);
                    }
                    else
                    {
                      Trace.TraceWarning("[OperationContext.Summary]: Invalid case (setTimeString == ControlValues.Now) && (attribute.Operation != ArsAttributeOperation.Add)");
                    }
                  }
                  else if (string.Equals(setTimeString, "Never", StringComparison.OrdinalIgnoreCase))
                  {
                    if (attribute.Operation == ArsAttributeOperation.Delete)
                    {
                      // remove member(s) never
                      sb.Append(ErrorStrings.OperationSummaryNeverRemove);
                    }
                    else
                    {
                      Trace.TraceWarning("[OperationContext.Summary]: Invalid case (setTimeString == ControlValues.Never) && (attribute.Operation != ArsAttributeOperation.Delete)");
                    }
                  }
                  else
                  {
                    // No exception is caught here, so a value ParseDateTimeString rejects
                    // propagates to the caller of Summary. The time is printed with the current
                    // culture's default format.
                    DateTime parsedTime = ParseDateTimeString(setTimeString);
                    if (attribute.Operation == ArsAttributeOperation.Add)
                    {
                      sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryAddByScheduleOn, parsedTime.ToString());
                    }
                    else if (attribute.Operation == ArsAttributeOperation.Delete)
                    {
                      sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryRemoveByScheduleOn, parsedTime.ToString());
                    }
                    else
                    {
                      Trace.TraceWarning("[OperationContext.Summary]: Temporal membership setting with Replace control code is not supported");
                    }
                  }
                  sb.AppendLine(newLineStr);
                }
              }
              break;
            }
          case "ModifyObject":
            {
              ModifyObjectRequest modifyRequest = _operation.Request as ModifyObjectRequest;
              if (modifyRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: modifyRequest is null");
                break;
              }
              sb.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryChange, TargetObjectType);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, _operation.Target.FriendlyName);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
              sb.AppendLine(newLineStr);
              // Every attribute of the request is listed with its name. Add and Delete show the
              // affected values, and Replace shows the new values or that the property was
              // cleared. Values are joined with '; ' by AppendAttributeValues.
              foreach (ArsAttribute attribute in modifyRequest.Attributes)
              {
                sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryProperty, attribute.Name);
                sb.AppendLine(newLineStr);
                switch (attribute.Operation)
                {
                  case ArsAttributeOperation.Add:
                    sb.AppendFormat("{0} ", ErrorStrings.OperationSummaryValuesAppended);
                    AppendAttributeValues(attribute, ref sb);
                    sb.AppendLine(newLineStr);
                    break;
                  case ArsAttributeOperation.Delete:
                    sb.AppendFormat("{0} ", ErrorStrings.OperationSummaryValuesRemoved);
                    AppendAttributeValues(attribute, ref sb);
                    sb.AppendLine(newLineStr);
                    break;
                  case ArsAttributeOperation.Replace:
                    if (attribute.Count == 0)
                    {
                      sb.Append(ErrorStrings.OperationSummaryCleared);
                      sb.AppendLine(newLineStr);
                    }
                    else
                    {
                      sb.AppendFormat("{0} ", ErrorStrings.OperationSummaryChangedTo);
                      AppendAttributeValues(attribute, ref sb);
                      sb.AppendLine(newLineStr);
                    }
                    break;
                }
              }
            }
            break;
          case "MoveObject":
            {
              MoveObjectRequest moveRequest = _operation.Request as MoveObjectRequest;
              if (moveRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: moveRequest is null");
                break;
              }
              sb.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryMove, TargetObjectType);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(moveRequest.DN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryMoveTo, ObjectInformation.GetFriendlyNamebyDN(moveRequest.NewContainerDN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
              sb.AppendLine(newLineStr);
            }
            break;
          case "RenameObject":
            {
              ModifyObjectRequest renameRequest = _operation.Request as ModifyObjectRequest;
              if (renameRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: renameRequest is null");
                break;
              }
              sb.AppendFormat("<b>{0} {1}</b>", ErrorStrings.OperationSummaryRename, TargetObjectType);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(renameRequest.DN));
              sb.AppendLine(newLineStr);
              // The new RDN is shown as the request gives it, without turning it into a friendly
              // name.
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryRenameTo, renameRequest.NewRdn);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
              sb.AppendLine(newLineStr);
            }
            break;
          case "UndoDeprovision":
            {
              UndoDeprovisionRequest undeprovisionRequest = _operation.Request as UndoDeprovisionRequest;
              if (undeprovisionRequest == null)
              {
                Trace.TraceError("[OperationContext.Summary]: undeprovisionRequest is null");
                break;
              }
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryUnDeprovision, TargetObjectType);
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryName, ObjectInformation.GetFriendlyNamebyDN(undeprovisionRequest.DN));
              sb.AppendLine(newLineStr);
              sb.AppendFormat("{0} {1}", ErrorStrings.OperationSummaryReason, _operation.OperationReason);
              sb.AppendLine(newLineStr);
            }
            break;
        }

        // The whole text is encoded, then the encoded forms of the break, bold and end-bold tags
        // are put back as raw tags. Only these three tags survive as markup, while request values
        // such as names and reasons stay encoded.
        result = MailMessageTemplate.Encode(sb.ToString());
        result = result.Replace(MailMessageTemplate.Encode(newLineStr), newLineStr);
        result = result.Replace(MailMessageTemplate.Encode("<b>"), "<b>");
        result = result.Replace(MailMessageTemplate.Encode("</b>"), "</b>");
        return result;
      }
    }

    /// <summary>
    /// Normalizes the scheduled-time control. Empty stays empty, and 'Now' and 'Never' are matched
    /// case-insensitively and returned in fixed case. Anything else is parsed as a time and shown
    /// as short date, long time and ' GMT', in the current culture's formats.
    /// </summary>
    private static string GetTGMControlValue(string ctrlValue)
    {
      if (string.IsNullOrEmpty(ctrlValue))
        return string.Empty;

      if (string.Equals(ctrlValue, "Now", StringComparison.OrdinalIgnoreCase))
        return "Now";
      else if (string.Equals(ctrlValue, "Never", StringComparison.OrdinalIgnoreCase))
        return "Never";
      else
      {
        // Any parse failure, including one from the DateTime constructor inside
        // ParseDateTimeString, yields an empty string instead of an exception.
        try
        {
          DateTime payload = ParseDateTimeString(ctrlValue);
          return string.Format("{0} {1} GMT", payload.ToShortDateString(), payload.ToLongTimeString());
        }
        catch
        {
          return string.Empty;
        }
      }
    }
    /// <summary>
    /// Gathers an object's properties into a case-insensitive map from attribute name to ';
    /// '-joined values. An empty DN gives an empty collection at once. With checkOperationType set
    /// and a create or copy operation, the request attributes are used. Otherwise the attributes
    /// are read through the helper, and a missing helper or a failed read leaves only the name
    /// entry added below.
    /// </summary>
    internal static SafePropertyCollection InitializeObjectProperties(string dn, Operation operation, bool checkOperationType, ArsDirectoryObject dirObjHelper)
    {
      // Create empty collection to return
      SafePropertyCollection result = new SafePropertyCollection();

      if (string.IsNullOrEmpty(dn))
      {
        Trace.TraceWarning("[OperationContext.InitializeObjectProperties]: DN is empty");
        return result;
      }

      if (checkOperationType && operation != null && (operation.Type == "CreateObject" || operation.Type == "CopyObject"))
      {
        ArsAttributeCollection requestedAttributes = null;
        // The request is cast according to the operation type name, so a request of another class
        // throws InvalidCastException.
        if (operation.Type == "CreateObject")
        {
          requestedAttributes = ((CreateObjectRequest)operation.Request).Attributes;
        }
        if (operation.Type == "CopyObject")
        {
          requestedAttributes = ((CopyObjectRequest)operation.Request).Attributes;
        }
        if (requestedAttributes != null)
        {
          foreach (ArsAttribute attribute in requestedAttributes)
          {
            StringBuilder sb = new StringBuilder();
            AppendAttributeValues(attribute, ref sb);
            result.Add(attribute.Name, sb.ToString());
          }
        }
      }
      else
      {
        ArsAttributeCollection attributes = GetObjectAttributes(dn, dirObjHelper);
        if (attributes != null)
        {
          foreach (ArsAttribute attribute in attributes)
          {
            StringBuilder sb = new StringBuilder();
            AppendAttributeValues(attribute, ref sb);
            result.Add(attribute.Name, sb.ToString());
          }
        }
      }

      // We might query properties of an object that has been deleted recently, therefore 
      // we make sure the name property is assigned. This is important because the name
      // may now be part of distinguished name of the object so we would not be able to
      // retrieve this attribute unless it is requested.
      string name = null;
      // TryGetValue uses the case-insensitive comparer, so an existing 'Name' entry also counts
      // and is kept.
      if (!result.TryGetValue(AttributeNames.name, out name))
      {
        result.Add(AttributeNames.name, DNUtils.GetChildName(dn));
      }

      return result;
    }
    /// <summary>
    /// Returns null when there is no helper, when the helper returns no XML, or when loading that
    /// XML throws. In the last case the exception is logged and not rethrown.
    /// </summary>
    internal static ArsAttributeCollection GetObjectAttributes(string dn, ArsDirectoryObject dirObjHelper)
    {
      if (dirObjHelper == null)
      {
        Trace.TraceWarning("[OperationContext.GetObjectAttributes]: dirObjHelper == null");
        return null;
      }

      string requestString = dirObjHelper.GetObjectAttributes(dn);
      if (requestString == null)
      {
        Trace.TraceWarning("[OperationContext.GetObjectAttributes]: requestString == null");
        return null;
      }

      ArsAttributeCollection attributes = null;
      try
      {
        // The XML is parsed by the response object of a fresh request, whose Attributes then hold
        // the result.
        GetAttributesRequest getAttributesRequest = GetAttributesRequest.Create();
        getAttributesRequest.Response.InitFromXml(requestString, getAttributesRequest);
        attributes = getAttributesRequest.Response.Attributes;
      }
      catch(Exception e)
      {
        Trace.TraceError("[OperationContext.GetObjectAttributes]: {0}", e.Message);
      }
      return attributes;
    }
    /// <summary>
    /// Lazy iterator that yields one text per value as the caller enumerates. String-like, numeric,
    /// time and boolean values use ToString, and octet strings become Base64. An octet value that
    /// is not a byte array is skipped, and values of any other attribute type yield nothing, so
    /// such attributes flatten to an empty string.
    /// </summary>
    static IEnumerable<string> GetAttributeImage(ArsAttribute attribute)
    {
      foreach (object value in attribute)
      {
        switch (attribute.Type)
        {
          case ArsAttributeType.String:
          case ArsAttributeType.Numeric:
          case ArsAttributeType.GeneralizedTime:
          case ArsAttributeType.CaseIgnoreString:
          case ArsAttributeType.Boolean:
            yield return value.ToString();
            break;
          case ArsAttributeType.OctetString:
            byte[] octetString = value as byte[];
            if (octetString != null)
              yield return Convert.ToBase64String(octetString);
            break;
        }
      }
    }
    /// <summary>
    /// Appends the values with '; ' between them and nothing before the first. Values 'a', 'b', 'c'
    /// append 'a; b; c', and an attribute with no printable values appends nothing.
    /// </summary>
    static void AppendAttributeValues(ArsAttribute attribute, ref StringBuilder result)
    {
      int counter = 0;
      foreach (string valueStr in GetAttributeImage(attribute))
      {
        if (counter++ != 0)
          result.Append(_attributeValuesDelimiter);
        result.AppendFormat("{0}", valueStr);
      }
    }
    /// <summary>
    /// Parses the directory time form yyyyMMddHHmmss.0Z. A 17-character string ending in '.0Z'
    /// whose six leading fields are numbers becomes a DateTime with unspecified kind, even though
    /// the text ends in Z. Other text goes to DateTime.Parse with the current culture, which throws
    /// FormatException on unreadable text and ArgumentNullException on null. Out-of-range fields
    /// such as month 13 make the constructor throw ArgumentOutOfRangeException.
    /// </summary>
    public static DateTime ParseDateTimeString(string dateTimeString)
    {
      const string arsDateTimeFormat = "yyyyMMddHHmmss.0Z";
      int year, month, day, hour, minute, second;
      if (!string.IsNullOrEmpty(dateTimeString) && (dateTimeString.Length == arsDateTimeFormat.Length) && dateTimeString.EndsWith(".0Z") &&
          Int32.TryParse(dateTimeString.Substring(0, 4), out year) && 
          Int32.TryParse(dateTimeString.Substring(4, 2), out month) &&
          Int32.TryParse(dateTimeString.Substring(6, 2), out day) &&
          Int32.TryParse(dateTimeString.Substring(8, 2), out hour) &&
          Int32.TryParse(dateTimeString.Substring(10, 2), out minute) &&
          Int32.TryParse(dateTimeString.Substring(12, 2), out second))
      {
        return new DateTime(year, month, day, hour, minute, second);
      }
      return DateTime.Parse(dateTimeString);
    }

    /// <summary>
    /// Encodes the value first and then wraps it in bold tags, so the tags stay markup while the
    /// value does not.
    /// </summary>
    static string BoldEncode(string value)
    {
      return string.Format("<b>{0}</b>", MailMessageTemplate.Encode(value));
    }
    /// <summary>
    /// Turns each DN into 'rdn (canonical container)' using only DNUtils string handling, with no
    /// directory lookup. The output keeps the length and order of the input.
    /// </summary>
    static string[] MakeCanonicalNames(string[] DNs)
    {
      string[] friendlyMemberList = new string[DNs.Length];
      {
        string container, rdn, rdnType;
        for (int i = 0; i < DNs.Length; i++)
        {
          DNUtils.SplitDN(DNs[i], out container, out rdn, out rdnType);
          container = DNUtils.GetCanonicalName(container);
          friendlyMemberList[i] = string.Format("{0} ({1})", rdn, container);
        }
      }
      return friendlyMemberList;
    }
    /// <summary>
    /// Looks up each DN in the directory and uses its displayName, or its name when displayName is
    /// empty. An entry stays null when the lookup fails, and string.Join later treats it as empty.
    /// Each DN costs one directory read.
    /// </summary>
    static string[] MakeDisplayNames(string[] DNs, ArsDirectoryObject dirObjHelper)
    {
      string[] friendlyMemberList = new string[DNs.Length];
      for (int i = 0; i < DNs.Length; i++)
      {
        ArsAttributeCollection attributes = GetObjectAttributes(DNs[i], dirObjHelper);
        if (attributes != null)
        {
          string displayName = attributes.GetStringValue(AttributeNames.displayName);
          if (string.IsNullOrEmpty(displayName))
            displayName = attributes.GetStringValue(AttributeNames.name);
          friendlyMemberList[i] = displayName;
        }
      }
      return friendlyMemberList;
    }
    /// <summary>
    /// Builds an HTML table with one header row of attribute display names and one row per DN whose
    /// attributes could be read. DNs that cannot be read are logged and left out. The helper must
    /// be non-null, since header names are looked up through it.
    /// </summary>
    static string MakePropertyTable(string[] DNs, string[] attributeNames, ArsDirectoryObject dirObjHelper)
    {
      string[] friendlyMemberList = MakeDisplayNames(DNs, dirObjHelper);

      int spacingPx = 25;
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("<table cellspacing=\"{0}\">", spacingPx);
      // Properties list table header
      sb.Append("<tr>");
      for (int i = 0; i < attributeNames.Length; i++)
      {
        // Header names are looked up for the 'user' class whatever class the objects have, with
        // the raw attribute name as fallback.
        string attributeDisplayName = dirObjHelper.GetAttributeDisplayName("user", attributeNames[i]);
        if (string.IsNullOrEmpty(attributeDisplayName))
          attributeDisplayName = attributeNames[i];
        sb.AppendFormat("<td><b>{0}</b></td>", MailMessageTemplate.Encode(attributeDisplayName));
      }
      sb.Append("</tr>");
      // Properties list table values
      for (int i = 0; i < DNs.Length; i++)
      {
        ArsAttributeCollection attributes = GetObjectAttributes(DNs[i], dirObjHelper);
        if (attributes == null)
        {
          Trace.TraceWarning("[OperationContext.MakePropertyTable]: Cannot found properties of member '{0}'", DNs[i]);
          continue;
        }
        sb.Append("<tr>");
        for (int j = 0; j < attributeNames.Length; j++)
        {
          // The cell text joins the attribute's printable values with '; ' and is encoded. A
          // missing attribute gives an empty cell.
          ArsAttribute attribute = attributes[attributeNames[j]];
          string displayValues = string.Empty;
          if (attribute != null)
          {
            List<string> imageValues = new List<string>(GetAttributeImage(attribute));
            displayValues = string.Join(_attributeValuesDelimiter, imageValues.ToArray());
          }
          sb.AppendFormat("<td>{0}</td>", MailMessageTemplate.Encode(displayValues));
        }
        sb.Append("</tr>");
      }
      sb.Append("</table>");
      return sb.ToString();
    }

    #region Nested classes

    /// <summary>
    /// Values returned by GroupMembershipChangeType. Callers compare them using string equality.
    /// </summary>
    public static class GroupMembershipChangeTypes
    {
      public static string None = "NoChanges";
      public static string Add = "AddMembers";
      public static string Remove = "RemoveMembers";
    }
    /// <summary>
    /// Format options accepted, case-insensitively, in the second part of a SafePropertyCollection
    /// key. PropertiesTable is also the only option SafeObjectCollection accepts.
    /// </summary>
    public static class DNStringAttributeOptions
    {
      public static string Name = "Name";
      public static string DisplayName = "DisplayName";
      public static string PropertiesTable = "PropertiesTable";
    }
    /// <summary>
    /// Dictionary from attribute name to text with case-insensitive keys. Its hiding indexer never
    /// throws on missing keys and can reformat DN-valued properties. Reads made through a plain
    /// Dictionary reference use the base indexer and skip all of this.
    /// </summary>
    public class SafePropertyCollection : Dictionary<string, string>
    {
      /// <summary>
      /// When true, a missing property reads as the no-change text instead of encoded null.
      /// </summary>
      bool _arePropertiesToSet;
      ArsDirectoryObject _dirObjHelper;
      string _displayName;

      public SafePropertyCollection()
        : base(StringComparer.OrdinalIgnoreCase)
      {
      }
      public SafePropertyCollection(bool arePropertiesToSet, ArsDirectoryObject dirObjHelper)
        : base(StringComparer.OrdinalIgnoreCase)
      {
        _arePropertiesToSet = arePropertiesToSet;
        _dirObjHelper = dirObjHelper;
      }
      public string DisplayName
      {
        get
        {
          // Reads displayName, then name as fallback, and caches the raw text once found. If
          // neither exists the field stays null and the lookup repeats on the next read.
          // TryGetValue sets its out argument to null on a miss, which is what lets the fallback
          // run.
          if (_displayName == null)
          {
            TryGetValue(AttributeNames.displayName, out _displayName);
            if (_displayName == null)
            {
              TryGetValue(AttributeNames.name, out _displayName);
            }
          }
          return MailMessageTemplate.Encode(_displayName); 
        }
      }
      /// <summary>
      /// Reads a property, optionally formatted by the key's suffix. 'member' returns the stored ';
      /// '-joined text, and 'member/Name' gives canonical names. 'member/DisplayName' looks up each
      /// DN's display name, and 'member/PropertiesTable/displayName,mail' returns a table with
      /// those two columns. Formatting needs a helper; without one the whole key, slashes included,
      /// is looked up as a plain name.
      /// </summary>
      public new string this[string key]
      {
        get
        {
          string result = null;
          if (key != null)
          {
            bool resultObtained = false;
            if (_dirObjHelper != null)
            {
              // Key format:
              //    AttributeName/[Name|DisplayName|PropertiesTable[/AttributeName_1[,AttributeName_2]...]]
              //
              string[] arr = key.Split('/');
              string propertyName = arr[0];
              string formatOption = (arr.Length >= 2) ? arr[1] : null;
              string[] extraOptions = (arr.Length >= 3) ? arr[2].Split(_attributeNamesDelimiter) : null;
              string propertyValue = null;

              TryGetValue(propertyName, out propertyValue);
              if (string.Equals(formatOption, DNStringAttributeOptions.Name, StringComparison.OrdinalIgnoreCase))
              {
                if (propertyValue != null)
                {
                  // The stored value is split back into DNs on the same '; ' separator that
                  // AppendAttributeValues used to join them, and empty pieces are dropped.
                  string[] DNs = propertyValue.Split(new string[] { _attributeValuesDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                  string[] members = MakeCanonicalNames(DNs);
                  result = string.Join(_attributeValuesDelimiter, members);
                }
                resultObtained = true;
              }
              else if (string.Equals(formatOption, DNStringAttributeOptions.DisplayName, StringComparison.OrdinalIgnoreCase))
              {
                if (propertyValue != null)
                {
                  string[] DNs = propertyValue.Split(new string[] { _attributeValuesDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                  string[] members = MakeDisplayNames(DNs, _dirObjHelper);
                  result = string.Join(_attributeValuesDelimiter, members);
                }
                resultObtained = true;
              }
              else if (string.Equals(formatOption, DNStringAttributeOptions.PropertiesTable, StringComparison.OrdinalIgnoreCase))
              {
                if (propertyValue != null && extraOptions != null)
                {
                  string[] DNs = propertyValue.Split(new string[] { _attributeValuesDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                  // The table is returned straight away, skipping the encoding at the end, because
                  // MakePropertyTable encodes each cell's text itself.
                  return MakePropertyTable(DNs, extraOptions, _dirObjHelper);
                }
                // Without a stored value or a column list the result stays null, and below it
                // becomes the no-change text or encoded null.
                resultObtained = true;
              }
              else if (arr.Length > 1)
              {
                // An unknown option after a slash is logged. The full key is then looked up
                // literally.
                Trace.TraceWarning("[SafePropertyCollection]: Invalid key format '{0}'", key);
              }
            }
            if (!resultObtained)
            {
              TryGetValue(key, out result);
            }
          }
          if (result == null && _arePropertiesToSet)
          {
            result = ErrorStrings.NoChangesRequestedToThisProperty;
          }
          return MailMessageTemplate.Encode(result); 
        }
        set
        {
          // A null key is ignored here, where the base dictionary would throw.
          if (key != null)
          {
            base[key] = value; // You cannot add Key/Value pair if key is null
          }
        }
      }
    }
    /// <summary>
    /// Holds the objects that approved an operation and renders them as a property table when
    /// asked. Any other request returns the no-data text.
    /// </summary>
    public class SafeObjectCollection
    {
      ObjectInformationList _objects;
      ArsDirectoryObject _dirObjHelper;

      public SafeObjectCollection(ObjectInformationList objects, ArsDirectoryObject dirObjHelper)
      {
        _objects = objects;
        _dirObjHelper = dirObjHelper;
      }

      public string this[string format]
      {
        get
        {
          Trace.TraceInformation("[OperationContext.SafeObjectCollection]: begin... Format='{0}' Objects count='{1}'", format, _objects != null ? _objects.Count : 0);

          string result = string.Empty;
          // Needs a non-empty format, a directory helper and at least one object, or else the
          // encoded no-data text is returned. The format 'PropertiesTable/displayName,mail' gives
          // a table with those two columns.
          if (!string.IsNullOrEmpty(format) && _dirObjHelper != null && _objects != null && _objects.Count > 0)
          {
            // format: [PropertiesTable[/attributeName,attributeName,...]]
            //
            string[] arr = format.Split(new char[] { '/' });
            string formatOption = arr[0];
            string[] extraOptions = arr.Length > 1 ? arr[1].Split(_attributeNamesDelimiter) : null;
            
            if (string.Equals(formatOption, DNStringAttributeOptions.PropertiesTable, StringComparison.OrdinalIgnoreCase))
            {
              List<string> DNs = new List<string>(_objects.Count);
              foreach (ObjectInformation member in _objects)
              {
                // Objects are identified by SID and resolved to their current DN. Unresolved
                // objects are dropped and repeated DNs are kept once, so a person who approved two
                // tasks gives one row.
                string memberDN = _dirObjHelper.GetDNBySid(member.ObjectSidString);
                Trace.TraceInformation("[OperationContext.SafeObjectCollection]: Object DN='{0}', SID='{1}'", memberDN, member.ObjectSidString);
                if (!string.IsNullOrEmpty(memberDN) && (!DNs.Contains(memberDN)))
                  DNs.Add(memberDN);
              }
              // The table is returned unencoded for the same reason as in SafePropertyCollection:
              // MakePropertyTable already encodes each cell's text. If no "/attributes" part was
              // given, there are no columns and the "no data" text is returned.
              if (extraOptions != null)
                return MakePropertyTable(DNs.ToArray(), extraOptions, _dirObjHelper);
            }
            else
            {
              Trace.TraceWarning("[OperationContext.SafeObjectCollection]: Invalid format string '{0}'", format);
            }
          }
          if (string.IsNullOrEmpty(result))
          {
            result = ErrorStrings.NoDataAvailable;
          }
          return MailMessageTemplate.Encode(result);
        }
      }
    }
    #endregion Nested classes
  }
}
