/*
 * Defines the shared state of a workflow task, including ID parsing, UTC time storage and a copy
 * constructor, plus a scheduled link task subtype that maps to and from its XML object.
 * Deserialization turns an XML string into an XML object, and the static dispatcher then picks the
 * task subtype by that object's runtime type. Serialization runs the other way through the
 * abstract ToXmlObject. The time setters store UTC, and the Local properties convert back on read.
 * Setting ID also derives IntegerID, so the two stay in step.
 */
namespace SybeTixServer.Workflow
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.Globalization;
   using System.Security.Principal;
   using System.Text.RegularExpressions;
   using System.Xml;

   using SybeTixServer.Utility;
   using SybeTixServer.XmlObjects;

   /// <summary>
   /// Information about Task. This class is abstract because there is different class for each Task type.
   /// </summary>
   public abstract class Task
   {
      public IList<AvailableAction> AvailableActions
      {
         get { return _availableActions; }
      }

      /// <summary>
      /// Create the instance of task class specific for the task of given type
      /// </summary>
      /// <remarks>
      /// Task classes, unlike XmlTask classes, are still monolothic(unlike XML schema), thus, the number
      /// of read-only or internal properties depends on the instance available.
      /// </remarks>
      public static Task FromXmlObject(object o)
      {
         // Dispatch is by the runtime type of the XML object. A null or any other type matches no
         // branch and throws InvalidOperationException.
         if (o is XmlApprovalTask)
         {
            return ApprovalTask.FromXmlObject((XmlApprovalTask)o);
         }
         else if (o is XmlGroupMembershipReviewTask)
         {
            return GroupMembershipReviewTask.FromXmlObject((XmlGroupMembershipReviewTask)o);
         }
         else if (o is XmlScheduledLinkTask)
         {
            return ScheduledLinkTask.FromXmlObject((XmlScheduledLinkTask)o);
         }
         else
         {
            throw new InvalidOperationException();
         }
      }

      public static Task FromXml(string xmlTask)
      {
         // The runtime type of the deserialized object then decides the subtype in FromXmlObject.
         return FromXmlObject(SybeTixServer.Requests.Request.XmlSerializer.Deserialize(xmlTask));
      }

      public string ToXml()
      {
         // ToXmlObject is the subtype's override, and the shared request serializer turns its
         // result into a string.
         return SybeTixServer.Requests.Request.XmlSerializer.Serialize(ToXmlObject());
      }

      /// <summary>
      /// Global Task Identity
      /// </summary>
      public Guid Guid
      {
         get { return this._guid; }
         set { this._guid = value; }
      }

      public Guid OperationGuid
      {
         get { return this._operationGuid; }
         set { this._operationGuid = value; }
      }

      public int IntegerID
      {
         get { return _integerID; }
      }

      public string ID
      {
         get { return _id; }
         set
         {
            // The raw string is kept even when it is invalid, and IntegerID then falls back to 0.
            // For "12-3-7" the text after the last hyphen is "7", so IntegerID is 7.
            _id = value;
            if (IsValidId(value))
            {
               // IsValidId has already required the last part to be a positive value that fits in
               // Int32, so this conversion cannot fail here.
               _integerID = Convert.ToInt32(value.Substring(value.LastIndexOf('-') + 1));
            }
            else
            {
               _integerID = 0;
            }
         }
      }

      /// <summary>
      /// The op group is greedy and may contain hyphens, so it takes everything up to the last
      /// hyphen, and the task group must be a number without a leading zero. For "12-3-7", op is
      /// "12-3" and task is "7", while "12-03" does not match.
      /// </summary>
      static readonly Regex TaskIdRegex = new Regex("^(?<op>[\\-0-9]*)-(?<task>[1-9][0-9]*)$", RegexOptions.CultureInvariant);

      public static bool IsValidId(string taskID)
      {
         if (taskID == null)
            return false;
         Match m = TaskIdRegex.Match(taskID);
         if (m == null)
            return false;
         // When the pattern does not match, both group values are empty, and an empty task part
         // cannot pass the parse below.
         string op = m.Groups["op"].Value;
         string task = m.Groups["task"].Value;
         if (!Operation.IsValidID(op))
            return false;
         Int32 i;
         // NumberStyles.None allows digits only. A task number above Int32.MaxValue fails here, so
         // "1-3000000000" is invalid and its IntegerID is 0.
         if (!Int32.TryParse(task, NumberStyles.None, CultureInfo.InvariantCulture, out i))
            return false;
         // Rejects zero, though the regex already rules out a leading zero.
         return (i > 0);
      }

      public string Status
      {
         get { return _status; }
         set { _status = value; }
      }

      public DateTime CreationTime
      {
         get { return _creationTime; }
         // Stored in UTC; ToUniversalTime treats a value of Unspecified kind as local and shifts
         // it.
         set { _creationTime = value.ToUniversalTime(); }
      }

      public DateTime LocalCreationTime
      {
         // Converts the stored UTC value to the machine's local time on each read.
         get { return _creationTime.ToLocalTime(); }
      }

      public DateTime ModificationTime
      {
         get { return _modificationTime; }
         set { _modificationTime = value.ToUniversalTime(); }
      }

      public DateTime LocalModificationTime
      {
         get { return _modificationTime.ToLocalTime(); }
      }

      /// <summary>
      /// Time of task completion (not of the notification). This may be null if Task is not completed.
      /// </summary>
      public DateTime? CompletionTime
      {
         get { return _completionTime; }
         set
         {
            // Null clears the time for an incomplete task, and any other value is stored in UTC
            // like the other times.
            if (value != null)
               _completionTime = ((DateTime)value).ToUniversalTime();
            else
               _completionTime = null;
         }
      }

      public DateTime? LocalCompletionTime
      {
         get
         {
            if (_completionTime != null)
               return ((DateTime)_completionTime).ToLocalTime();
            else
               return null;
         }
      }

      public InitiatorInformation CompletedBy
      {
         get { return this._completedBy; }
         set { this._completedBy = value; }
      }

      public string CompletionReason
      {
         get { return this._completionReason; }
         set { this._completionReason = value; }
      }

      public Collection<TaskNotificationStatusRecord> NotificationStatus
      {
         get { return this._notificationStatus; }
      }

      public abstract object ToXmlObject();

      public abstract Task Clone();

      public Task()
      {
      }

      /// <summary>
      /// This is a shallow copy: the two collections and all reference-type values are shared with
      /// the source, so changing AvailableActions or NotificationStatus on a clone also changes the
      /// source. The Operation back-reference is not copied and starts null.
      /// </summary>
      protected Task(Task source)
      {
         _guid = source._guid;
         _operationGuid = source._operationGuid;
         _id = source._id;
         _integerID = source._integerID;
         _status = source._status;
         _availableActions = source._availableActions;
         _creationTime = source._creationTime;
         _modificationTime = source._modificationTime;
         _completionTime = source._completionTime;
         _completedBy = source._completedBy;
         _completionReason = source._completionReason;
         _notificationStatus = source._notificationStatus;
      }

      /// <summary>
      /// Gets the reference to the Operation object containing this Task.
      /// </summary>
      /// <remarks>
      /// Not all tasks has Operation object set because this information
      /// has meaming if user has actually attempt to retrieve Operation. In other case
      /// the code/UI that has access to this object does not know what operation is this 
      /// object part off
      /// </remarks>
      public Operation Operation
      {
         get { return this._operation; }
         set { this._operation = value; }
      }

      Guid _guid;
      Guid _operationGuid;
      string _id;
      int _integerID = 0;
      string _status;
      DateTime _creationTime;
      DateTime _modificationTime;
      DateTime? _completionTime;
      /// <summary>
      /// The field is readonly but can still be assigned in the copy constructor, which is how a
      /// clone comes to share this list.
      /// </summary>
      readonly IList<AvailableAction> _availableActions = new List<AvailableAction>();
      readonly Collection<TaskNotificationStatusRecord> _notificationStatus = new Collection<TaskNotificationStatusRecord>();
      InitiatorInformation _completedBy;
      string _completionReason;
      Operation _operation;
   }

   /// <summary>
   /// Task subtype carrying member and group object information, an optional start and end time and
   /// a server GUID, mapped field by field to XmlScheduledLinkTask.
   /// </summary>
   public class ScheduledLinkTask : Task
   {
      public ObjectInformation MemberInfo
      {
         get { return this._memberInfo; }
         set { this._memberInfo = value; }
      }

      public ObjectInformation GroupInfo
      {
         get { return this._groupInfo; }
         set { this._groupInfo = value; }
      }

      public DateTime? StartTime
      {
         get { return this._startTime; }
         set { this._startTime = value; }
      }

      public DateTime? EndTime
      {
         get { return this._endTime; }
         set { this._endTime = value; }
      }

      public Guid ServerGuid
      {
         get { return this._serverGuid; }
         set { this._serverGuid = value; }
      }

      /// <summary>
      /// Copies through the protected constructor, so the clone shares object references as
      /// described there.
      /// </summary>
      public override Task Clone()
      {
         return new ScheduledLinkTask(this);
      }

      /// <summary>
      /// Get XML serializable version of the object
      /// </summary>
      public override object ToXmlObject()
      {
         var xml = new XmlScheduledLinkTask();
         xml.Guid = this.Guid.ToString();
         xml.OperationGuid = this.OperationGuid.ToString();
         xml.ID = this.ID;
         xml.Status = this.Status;
         // Times are written in XML date-time form marked as UTC, and the base times are already
         // UTC from their setters.
         xml.CreationTime = XmlConvert.ToString(this.CreationTime, XmlDateTimeSerializationMode.Utc);
         xml.ModificationTime = XmlConvert.ToString(this.ModificationTime, XmlDateTimeSerializationMode.Utc);
         if (this.CompletionTime != null)
            xml.CompletionTime = XmlConvert.ToString(this.CompletionTime.Value, XmlDateTimeSerializationMode.Utc);
         xml.CompletedBy = this.CompletedBy;
         xml.CompletionReason = this.CompletionReason;
         xml.MemberInfo = this.MemberInfo;
         xml.GroupInfo = this.GroupInfo;
         xml.ServerGuid = this.ServerGuid;
         // MemberInfo and GroupInfo must be set before this call, because both are dereferenced.
         // Each ID prefers the SID string and falls back to the GUID string when ObjectSid is
         // null.
         if (MemberInfo.ObjectSid != null)
         {
            xml.MemberID = MemberInfo.ObjectSidString;
         }
         else
         {
            xml.MemberID = MemberInfo.ObjectGuidString;
         }
         if (GroupInfo.ObjectSid != null)
         {
            xml.GroupID = GroupInfo.ObjectSidString;
         }
         else
         {
            xml.GroupID = GroupInfo.ObjectGuidString;
         }
         // StartTime and EndTime are not normalized by their setters, so Utc mode converts a local
         // or unspecified value to UTC as it writes.
         if (this.StartTime != null)
            xml.StartTime = XmlConvert.ToString(this.StartTime.Value, XmlDateTimeSerializationMode.Utc);
         if (this.EndTime != null)
            xml.EndTime = XmlConvert.ToString(this.EndTime.Value, XmlDateTimeSerializationMode.Utc);
         return xml;
      }

      /// <summary>
      /// Create instance from XmlScheduledLinkTask
      /// </summary>
      public static ScheduledLinkTask FromXmlObject(XmlScheduledLinkTask o)
      {
         ScheduledLinkTask task = new ScheduledLinkTask();
         // Absent fields leave their defaults: Guid.Empty, a default DateTime and null strings.
         // Assigning ID also sets IntegerID through its setter.
         if (o.Guid != null)
            task.Guid = new Guid(o.Guid);
         if (o.OperationGuid != null)
            task.OperationGuid = new Guid(o.OperationGuid);
         task.ID = o.ID;
         task.Status = o.Status;
         if (o.CreationTime != null)
            task.CreationTime = XmlConvert.ToDateTime(o.CreationTime, XmlDateTimeSerializationMode.Utc);
         if (o.ModificationTime != null)
            task.ModificationTime = XmlConvert.ToDateTime(o.ModificationTime, XmlDateTimeSerializationMode.Utc);
         if (o.CompletionTime != null)
            task.CompletionTime = XmlConvert.ToDateTime(o.CompletionTime, XmlDateTimeSerializationMode.Utc);
         task.CompletedBy = o.CompletedBy;
         task.CompletionReason = o.CompletionReason;
         if (o.MemberInfo != null)
            task.MemberInfo = o.MemberInfo;
         if (o.GroupInfo != null)
            task.GroupInfo = o.GroupInfo;
         if (o.ServerGuid != null)
            task.ServerGuid = o.ServerGuid;
         if (o.StartTime != null)
            task.StartTime = XmlConvert.ToDateTime(o.StartTime, XmlDateTimeSerializationMode.Utc);
         if (o.EndTime != null)
            task.EndTime = XmlConvert.ToDateTime(o.EndTime, XmlDateTimeSerializationMode.Utc);
         return task;
      }

      public ScheduledLinkTask()
      {
      }

      protected ScheduledLinkTask(ScheduledLinkTask source)
         : base(source)
      {
         this.MemberInfo = source.MemberInfo;
         this.GroupInfo = source.GroupInfo;
         this.StartTime = source.StartTime;
         this.EndTime = source.EndTime;
         this.ServerGuid = source.ServerGuid;
      }

      ObjectInformation _memberInfo;
      ObjectInformation _groupInfo;
      DateTime? _startTime;
      DateTime? _endTime;
      Guid _serverGuid;
   }
}
