/*
 * Abstract base for server tasks. It holds identity (Guid, owning operation Guid, text ID and its
 * numeric suffix), status, UTC timestamps, completion data, available actions and notification
 * status records. Setting ID validates its form and derives IntegerID from it. FromXmlObject picks
 * the concrete subclass from the runtime type of an XML object, and ToXml and FromXml round-trip
 * through Request.XmlSerializer using each subclass's ToXmlObject.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text.RegularExpressions;

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    public abstract class Task
    {
        public Task()
        {
        }

        /// <summary>
        /// Collections are copied by reference, so a clone shares AvailableActions and
        /// NotificationStatus with its source. Operation is not copied, so a clone starts with it
        /// null.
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
        /// Subclasses implement this; NotificationTask does so through its protected copy
        /// constructor.
        /// </summary>
        public abstract Task Clone();

        public IList<AvailableAction> AvailableActions
        {
            get
            {
                return _availableActions;
            }
        }

        public Guid Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }

        public Guid OperationGuid
        {
            get
            {
                return _operationGuid;
            }
            set
            {
                _operationGuid = value;
            }
        }

        public int IntegerID
        {
            get
            {
                return _integerID;
            }
        }

        public string ID
        {
            get
            {
                return _id;
            }
            set
            {
                // The raw ID is kept even when invalid; only IntegerID depends on validation. When
                // IsValidId accepts "100-7", IntegerID becomes 7, read after the last hyphen;
                // otherwise it becomes 0.
                _id = value;
                if (IsValidId(value))
                {
                    // Cannot overflow here, because IsValidId has already parsed the same digits
                    // into an Int32.
                    _integerID = Convert.ToInt32(value.Substring(value.LastIndexOf('-') + 1));
                }
                else
                {
                    _integerID = 0;
                }
            }
        }

        public static bool IsValidId(string taskID)
        {
            if (taskID == null)
            {
                return false;
            }
            // A failed match leaves both groups empty, so the TryParse below rejects it and the
            // method returns false.
            Match match = TaskIdRegex.Match(taskID);
            if (match == null)
            {
                return false;
            }

            // Because the op group is greedy, the split falls at the last hyphen: "1-2-3" gives op
            // "1-2" and task "3", matching the LastIndexOf split in the ID setter.
            string operationID = match.Groups["op"].Value;
            string taskIntegerID = match.Groups["task"].Value;
            if (!Operation.IsValidID(operationID))
            {
                return false;
            }

            int taskIntID;
            // NumberStyles.None accepts digits only, and a suffix beyond Int32 range fails here
            // instead of overflowing.
            if (!Int32.TryParse(taskIntegerID,
                NumberStyles.None, NumberFormatInfo.InvariantInfo, out taskIntID))
            {
                return false;
            }

            // The regex already forbids a leading zero, so any value parsed here is at least 1.
            return (taskIntID > 0);
        }

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        public DateTime CreationTime
        {
            get
            {
                return _creationTime;
            }
            set
            {
                // Stored in UTC. ToUniversalTime treats an Unspecified-kind value as local time
                // and keeps a UTC-kind value as is.
                _creationTime = value.ToUniversalTime();
            }
        }

        /// <summary>
        /// Converts the stored UTC value to the machine's local time on every read.
        /// </summary>
        public DateTime LocalCreationTime
        {
            get
            {
                return _creationTime.ToLocalTime();
            }
        }

        public DateTime ModificationTime
        {
            get
            {
                return _modificationTime;
            }
            set
            {
                _modificationTime = value.ToUniversalTime();
            }
        }

        public DateTime LocalModificationTime
        {
            get
            {
                return _modificationTime.ToLocalTime();
            }
        }

        public DateTime? CompletionTime
        {
            get
            {
                return _completionTime;
            }
            set
            {
                // Null clears the completion time; any other value is normalized to UTC like the
                // other timestamps.
                if (value != null)
                {
                    _completionTime = value.Value.ToUniversalTime();
                }
                else
                {
                    _completionTime = null;
                }
            }
        }

        public DateTime? LocalCompletionTime
        {
            get
            {
                if (_completionTime != null)
                {
                    return _completionTime.Value.ToLocalTime();
                }
                else
                {
                    return null;
                }
            }
        }

        public InitiatorInformation CompletedBy
        {
            get
            {
                return _completedBy;
            }
            set
            {
                _completedBy = value;
            }
        }

        public string CompletionReason
        {
            get
            {
                return _completionReason;
            }
            set
            {
                _completionReason = value;
            }
        }

        /// <summary>
        /// Gets the collection of objects that hold information about
        /// the status of notifications issued throughout the task execution.
        /// </summary>
        public Collection<TaskNotificationStatusRecord> NotificationStatus
        {
            get
            {
                return _notificationStatus;
            }
        }

        /// <summary>
        /// Gets or sets the request operation that the task represents.
        /// </summary>
        public Operation Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        
        /// <summary>
        /// This method returns task from an XML Object
        /// </summary>
        /// <returns>Task</returns>
        public static Task FromXmlObject(object o)
        {
            // Dispatches on the XML object's runtime type, with one subclass per XML type; a null
            // or unrecognized object falls through to InvalidOperationException.
            if (o is XmlApprovalTask)
            {
                return ApprovalTask.FromXmlObject((XmlApprovalTask)o);
            }
            if (o is XmlScheduledLinkTask)
            {
                return ScheduledLinkTask.FromXmlObject((XmlScheduledLinkTask)o);
            }
            if (o is XmlWorkflowTask)
            {
                return WorkflowTask.FromXmlObject((XmlWorkflowTask)o);
            }
            if (o is XmlNotificationTask)
            {
                return NotificationTask.FromXmlObject((XmlNotificationTask)o);
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// This method returns Task from XML
        /// </summary>
        /// <returns>Task</returns>
        public static Task FromXml(string xmlTask)
        {
            // The deserialized object must be one of the four XML task types handled by
            // FromXmlObject.
            return FromXmlObject(Request.XmlSerializer.Deserialize(xmlTask));
        }

        /// <summary>
        /// This method returns Task to XML
        /// </summary>
        /// <returns>Task in form of XML</returns>
        public string ToXml()
        {
            // ToXmlObject supplies the subclass-specific XML object that the shared serializer
            // writes.
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }


        public abstract string Type { get; }
        public abstract object ToXmlObject();

        private Guid _guid = Guid.Empty;
        private Guid _operationGuid = Guid.Empty;
        private string _id;
        private int _integerID;
        private string _status;
        private readonly IList<AvailableAction> _availableActions = new List<AvailableAction>();
        private DateTime _creationTime;
        private DateTime _modificationTime;
        private DateTime? _completionTime;
        private InitiatorInformation _completedBy;
        private string _completionReason;
        /// <summary>
        /// Readonly and created with the instance, so NotificationStatus never returns null.
        /// </summary>
        private readonly Collection<TaskNotificationStatusRecord> _notificationStatus = new Collection<TaskNotificationStatusRecord>();
        private Operation _operation;

        /// <summary>
        /// op is any run of digits and hyphens and task is a positive integer without a leading
        /// zero; the two are separated by the last hyphen.
        /// </summary>
        private static readonly Regex TaskIdRegex = new Regex(
            @"^(?<op>[\-0-9]*)-(?<task>[1-9][0-9]*)$"
            , RegexOptions.CultureInvariant
            );
    }
}
