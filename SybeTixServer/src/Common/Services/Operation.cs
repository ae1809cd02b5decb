/*
 * Represents a workflow operation: its identity, status, initiator, target, timestamps and the
 * request it carries, plus its tasks, extensions and RFI details. Some values, such as the
 * operation ID, pending reason and operation reason, are not held in fields but stored as named
 * controls on the Request or its Response, so a Request must be attached before they can be read
 * or set. FromXml and FromXmlObject rebuild an instance from its XmlOperation form, and ToXml and
 * ToXmlObject produce that form, with times kept in UTC on both sides. Clone copies the operation,
 * cloning the requests, tasks, extensions and execution report and assigning other members
 * directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;
using SybeTixServer.Common.Services.Configuration;

namespace SybeTixServer.Common.Services
{
    public class Operation
    {
        /// <summary>
        /// The ID is kept as the OperationID control on the Response, so it reads null while there
        /// is no Request or its Response is null; ToXmlObject and FromXmlObject both go through
        /// this property.
        /// </summary>
        public string ID
        {
            get
            {
                if (Response == null)
                    return null;
                
                return Response.Controls.GetString("OperationID");
            }
            set
            {
                // A null value is ignored rather than clearing the stored ID, so this setter
                // cannot remove an ID once set.
                if (value == null)
                {
                    return;
                }

                if (Response != null)
                {
                    // Setting the ID on a response whose controls are read-only throws
                    // InvalidOperationException instead of dropping the value.
                    if (Response.Controls.IsReadOnly)
                        throw new InvalidOperationException("Controls collection is readonly!");

                    Response.Controls.Add(ArsControl.Create("OperationID", value));
                }
                else
                {
                    // Without a response the value is dropped and only a trace warning is written,
                    // so the getter keeps returning null.
                    Trace.TraceWarning("[Opearion.ID]: Response == null");
                }

            }
        }

        /// <summary>
        /// Stored in UTC: the setter calls ToUniversalTime, which treats a value of kind Local or
        /// Unspecified as local time and leaves a Utc value unchanged; the Local properties convert
        /// back to local time.
        /// </summary>
        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value.ToUniversalTime(); }
        }

        public DateTime LocalCreationTime { get { return _creationTime.ToLocalTime(); } }

        public DateTime ModificationTime
        {
            get { return _modificationTime; }
            set { _modificationTime = value.ToUniversalTime(); }
        }

        public DateTime LocalModificationTime { get { return _modificationTime.ToLocalTime(); } }

        /// <summary>
        /// Derived from Request each time it is read, so assigning Request also replaces the
        /// response that the ID is stored on.
        /// </summary>
        public Response Response { get { return (Request != null) ? Request.Response : null; } }

        /// <summary>
        /// Clone gives the copy its own cloned tasks, but ToXmlObject writes only their count.
        /// </summary>
        public TaskCollection Tasks { get { return _tasks; } }

        /// <summary>
        /// Saved is neither serialized nor copied by Clone, so a loaded or cloned operation starts
        /// with false.
        /// </summary>
        public bool Saved { get; set; }

        public string PendingReason
        {
            get
            {
                if (Request == null)
                    return null;

                return Request.Controls.GetString("InternalARSControl_pendingReason");
            }
            set
            {
                // Unlike ID, a null value throws here; a missing Request just drops the value with
                // a trace warning.
                if (value == null)
                    throw new ArgumentNullException("value");

                if (Request != null)
                    Request.Controls.Add(ArsControl.Create("InternalARSControl_pendingReason", value));
                else
                    Trace.TraceWarning("[Opearion.PendingReason]: Request == null");

            }
        }

        public string OperationReason
        {
            get
            {
                return Request != null ? Request.Controls.GetString("OperationReason") : null;
            }
            set
            {
                // A non-null value writes the control; null writes a control made from the name
                // alone, and only when the control is already present, so clearing an absent
                // reason adds nothing, and with no Request the value is dropped without a warning.
                if (Request != null)
                {
                    if (value != null)
                    {
                        Request.Controls.Add(ArsControl.Create("OperationReason", value));
                    }
                    else if (Request.Controls["OperationReason"] != null)
                    {
                        Request.Controls.Add(ArsControl.Create("OperationReason"));
                    }
                }
            }
        }

        public bool AllowInitiatorCancelOperation
        {
            get
            {
                // True only when a Request exists and its InitiatorCannotCancelOperation control
                // holds text that bool.Parse reads as true, such as "True"; a missing or empty
                // control gives false, and other non-empty text makes bool.Parse throw
                // FormatException.
                return Request != null
                    && !string.IsNullOrEmpty(Request.Controls.GetString("InitiatorCannotCancelOperation"))
                    && bool.Parse(Request.Controls.GetString("InitiatorCannotCancelOperation"));
            }
            set
            {
                // Writes value.ToString(), that is "True" or "False", which the getter parses
                // back; with no Request the value is dropped.
                if (Request != null)
                    Request.Controls.Add(ArsControl.Create("InitiatorCannotCancelOperation", value.ToString()));
            }
        }

        /// <summary>
        /// The GUID of the database associated with the server that handled the operation
        /// </summary>
        public Guid DatabaseGuid;

        /// <summary>
        /// Used by Workflow service to hook up orchestratation specific Cleanup Task, first to enable execution planning and then for actual cleanup.
        /// </summary>
        public Guid CleanupTaskID;

        /// <summary>
        /// The Global Unique Identifier of the operation
        /// </summary>
        public Guid Guid;

        /// <summary>
        /// The type of an operation, such as UserCreate, GroupAddMember
        /// </summary>
        public string Type;

        /// <summary>
        /// The parent ID of an operation, such as Container in which an new object is created
        /// </summary>
        public string ParentID;

        /// <summary>
        /// The parent type of an operation, such as Container in which a new object is created
        /// </summary>
        public string ParentType;

        /// <summary>
        /// The status of an operation, such as Cancelled, Failed, Completed
        /// </summary>
        public string Status;

        /// <summary>
        /// The Guid of the server used to handle the operation
        /// </summary>
        public Guid ServerGuid;

        public string ServerName;

        public string Category;

        /// <summary>
        /// The initiator type and display name
        /// </summary>
        public InitiatorInformation Initiator;

        /// <summary>
        /// Used to track Operation Cancellations
        /// </summary>
        public InitiatorInformation CancellationInitiator;

        /// <summary>
        /// Used to track Operation Cancellations
        /// </summary>
        public string CancellationReason;

        /// <summary>
        /// Carried through XML and Clone together with CancellationInitiator and
        /// CancellationReason.
        /// </summary>
        public string CancellationCause;

        /// <summary>
        /// The type and display name of operation target
        /// </summary>
        public ObjectInformation Target;

        /// <summary>
        /// Starts as a shared empty array rather than null, so ToXmlObject can test Length
        /// directly; FromXmlObject replaces it with a fresh array when the XML has links.
        /// </summary>
        public LinkInformation[] TargetLinks = EmptyArray<LinkInformation>.Instance;

        /// <summary>
        /// The ARS request submitted to Directory Service Manager
        /// </summary>
        public Request Request;

        /// <summary>
        /// The initial request as submitted by TP to ARS replication interface. This is used by docomposition/dispatching inta an Operation can groupd more than one initial request
        /// </summary>
        public Request InitialRequest;

        /// <summary>
        /// Keyed by each extension's Name; adding a second extension with the same name throws
        /// ArgumentException.
        /// </summary>
        public Dictionary<string, OperationExtension> Extensions { get { return _extensions; } }

        /// <summary>
        /// Null when there is no imported database; FromXmlObject sets it only for non-empty text,
        /// and ToXmlObject writes null back in that case.
        /// </summary>
        public Guid? ImportedDatabaseGuid { get; set; }

        /// <summary>
        /// Starts as an empty report, so a newly built operation already has one; FromXmlObject
        /// replaces it only when the XML carries a report.
        /// </summary>
        public ExecutionReport ExecutionReport { get { return _executionReport; } }
        public List<Configuration.RFIAdditionalInfo> RFIAdditionalInformation { get { return _rfiAdditionalInfo;} }


        /// <summary>
        /// Serialized only when non-empty, and copied by Clone into the clone's own collection.
        /// </summary>
        public ArsAttributeCollection PreviousAttributes { get { return _previousAttributes; } }

        /// <summary>
        ///  Defines whether this operation away for cleanup - tat is all subordinate taksks are completed hsa been cancelled
        /// </summary>
        public bool  ReadyForCleanup;
        

        /// <summary>
        /// Deserializes with the shared serializer on Request, then hands the XmlOperation to
        /// FromXmlObject for the field mapping.
        /// </summary>
        public static Operation FromXml(string xml)
        {
            XmlOperation o = (XmlOperation) Request.XmlSerializer.Deserialize(typeof (XmlOperation), xml);
            return FromXmlObject(o);
        }


        public static Operation FromXmlObject(XmlOperation xmlOperation)
        {
            Operation o = new Operation();
            o.Category = xmlOperation.Category;
            o.Type = xmlOperation.Type;
            o.Guid = xmlOperation.Guid.HasValue ? xmlOperation.Guid.Value : Guid.Empty;
            // CleanupTaskID and ImportedDatabaseGuid are parsed only for non-empty text, while
            // DatabaseGuid and ServerGuid are parsed whenever they are non-null; new Guid throws
            // FormatException for text that is not a GUID.
            if (!string.IsNullOrEmpty(xmlOperation.CleanupTaskID))
                o.CleanupTaskID = new Guid(xmlOperation.CleanupTaskID);
                
            if (xmlOperation.DatabaseGuid != null)
                o.DatabaseGuid = new Guid(xmlOperation.DatabaseGuid);
            if (xmlOperation.ServerGuid != null)
                o.ServerGuid = new Guid(xmlOperation.ServerGuid);
            if (!string.IsNullOrEmpty(xmlOperation.ImportedDatabaseGuid))
                o.ImportedDatabaseGuid = new Guid(xmlOperation.ImportedDatabaseGuid);
            o.ServerName = xmlOperation.ServerName;

            // The request must be restored before the response: Response is read through Request,
            // and InitFromXmlObject also receives the request.
            if (xmlOperation.OperationRequest != null && xmlOperation.OperationRequest.Request != null)
                o.Request = Request.FromXmlObject(xmlOperation.OperationRequest.Request);

            if (xmlOperation.OperationResponse != null && xmlOperation.OperationResponse.Response != null)
            {
                o.Response.InitFromXmlObject(o.Request, xmlOperation.OperationResponse.Response);
                // ID is set only after the response is initialized because it is stored in the
                // response's controls; when the XML has no response, the ID is not restored.
                o.ID = xmlOperation.ID;
            }

            if (xmlOperation.InitialOperationRequest != null && xmlOperation.InitialOperationRequest.Request != null)
                o.InitialRequest = Request.FromXmlObject(xmlOperation.InitialOperationRequest.Request);

            o.ParentID = xmlOperation.ParentID;
            o.ParentType = xmlOperation.ParentType;
            o.Initiator = xmlOperation.Initiator;
            o.Target = xmlOperation.Target;
            o.Status = xmlOperation.Status;
            o.ReadyForCleanup = xmlOperation.ReadyForCleanup;
            o.CancellationInitiator= xmlOperation.CancellationInitiator;
            o.CancellationReason = xmlOperation.CancellationReason;
            o.CancellationCause = xmlOperation.CancellationCause;

            // Times are parsed as UTC and kept in UTC by the setters; a missing time stays at the
            // DateTime default.
            if (xmlOperation.CreationTime != null)
                o.CreationTime = XmlConvert.ToDateTime(xmlOperation.CreationTime, XmlDateTimeSerializationMode.Utc);
            if (xmlOperation.ModificationTime != null)
                o.ModificationTime = XmlConvert.ToDateTime(xmlOperation.ModificationTime, XmlDateTimeSerializationMode.Utc);

            if (xmlOperation.ExecutionReport != null)
                o._executionReport = ExecutionReport.FromXmlObject(xmlOperation.ExecutionReport);

            if (xmlOperation.Extensions != null)
            {
                foreach (XmlOperationExtension e in xmlOperation.Extensions)
                {
                    OperationExtension ee = new OperationExtension();
                    ee.FromXmlObject(e);
                    // A duplicate extension name in the XML throws ArgumentException here and
                    // aborts the load.
                    o.Extensions.Add(ee.Name, ee);
                }
            }

            if (xmlOperation.TargetLinks != null)
            {
                // The links are copied into a new array, so the operation does not share the XML
                // object's array.
                o.TargetLinks = new LinkInformation[xmlOperation.TargetLinks.Length];
                xmlOperation.TargetLinks.CopyTo(o.TargetLinks, 0);
            }

            if (xmlOperation.RFIAdditionalInformation != null)
            {
                // RFI entries are added to the operation's existing list by reference, one at a
                // time.
                foreach (RFIAdditionalInfo additionalInfo in xmlOperation.RFIAdditionalInformation)
                {
                    o.RFIAdditionalInformation.Add(additionalInfo);
                }
            }

            // The previous attributes are converted into the operation's existing collection
            // rather than replacing it.
            RequestSerializationHelpers.ConvertXmlObjectArrayToArsAttributeCollection(
                xmlOperation.PreviousAttributes,
                o.PreviousAttributes);
            return o;
        }

        /// <summary>
        /// Checks that an operation Id consists of two positive numeric parts separated by a hyphen.
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public static bool IsValidID(string taskID)
        {
            // A string that does not match yields empty group values, which the TryParse calls
            // below reject, so the method returns false.
            Match m = OperationIdRegex.Match(taskID);
            if (m == null)
                return false; // taskID does not match the required regex format

            string idsrc = m.Groups["src"].Value;
            string idop = m.Groups["op"].Value;

            int idsrcval;
            // NumberStyles.None allows digits only. Example: "12-345" gives src 12 and op 345 and
            // is valid; "0-5" and "12-" fail the pattern; "3000000000-1" matches, but its first
            // part exceeds Int32.MaxValue, so int.TryParse fails.
            bool ok = int.TryParse(idsrc, NumberStyles.None, NumberFormatInfo.InvariantInfo, out idsrcval);
            if (ok == false)
                return false; // the 1st id part is too long, or an invalid int32, or an invalid unsigned integer

            long idopval;
            ok = long.TryParse(idop, NumberStyles.None, NumberFormatInfo.InvariantInfo, out idopval);
            if (ok == false)
                return false; // the 2nd id part is too long, or an invalid int64, or an invalid unsigned integer

            return (idsrcval > 0) && (idopval > 0);
        }

        public string ToXml()
        {
            // Serializes the XmlOperation form from ToXmlObject with the shared serializer on
            // Request.
            return Request.XmlSerializer.Serialize(ToXmlObject());
        }

        public XmlOperation ToXmlObject()
        {
            XmlOperation o = new XmlOperation();
            o.Category = Category;
            o.ID = ID;
            o.ParentID = ParentID;
            o.ParentType = ParentType;
            o.Type = Type;
            o.Guid = Guid;
            // The Guid fields are always written as strings; only ImportedDatabaseGuid is left
            // null when it has no value.
            o.CleanupTaskID = CleanupTaskID.ToString();
            o.DatabaseGuid = DatabaseGuid.ToString();
            o.ServerGuid = ServerGuid.ToString();
            o.ImportedDatabaseGuid = ImportedDatabaseGuid.HasValue
                ? ImportedDatabaseGuid.Value.ToString()
                : null;
            o.ServerName = ServerName;
            // Read from the request's controls, so it is null when there is no Request.
            o.OperationReason = OperationReason;
            // Request and response are written together, and only when a Request exists, since
            // Response is reached through it.
            if (Request != null)
            {
                o.OperationRequest = new XmlOperationRequest();
                o.OperationRequest.Request = Request.ToXmlObject();
                o.OperationResponse = new XmlOperationResponse();
                o.OperationResponse.Response = Response.ToXmlObject(Request);
            }
            if (InitialRequest != null)
            {
                o.InitialOperationRequest = new XmlOperationRequest();
                o.InitialOperationRequest.Request = InitialRequest.ToXmlObject();
            }
            
            o.Initiator = Initiator;
            o.Target = Target;
            o.Status = Status;
            // Only the number of tasks is written, not the tasks themselves.
            o.TaskCount = Tasks.Count;
            // The fields already hold UTC, so they are written in Utc mode, matching how
            // FromXmlObject parses them.
            o.CreationTime = XmlConvert.ToString(_creationTime, XmlDateTimeSerializationMode.Utc);
            o.ModificationTime = XmlConvert.ToString(_modificationTime, XmlDateTimeSerializationMode.Utc);
            o.ReadyForCleanup = ReadyForCleanup;

            o.CancellationInitiator = CancellationInitiator;
            o.CancellationReason = CancellationReason;
            o.CancellationCause = CancellationCause;

            if (ExecutionReport != null)
                o.ExecutionReport = ExecutionReport.ToXmlObject();

            // Collections are emitted only when non-empty, leaving the XML members null otherwise;
            // FromXmlObject treats null as nothing to load.
            if (_extensions.Count > 0)
            {
                o.Extensions = new XmlOperationExtension[_extensions.Count];
                int j = 0;
                // Extensions are written in the dictionary's enumeration order, with j filling the
                // array slots in turn.
                foreach (OperationExtension e in _extensions.Values)
                {
                    o.Extensions[j++] = e.ToXmlObject();
                }
            }

            if (TargetLinks.Length > 0)
            {
                o.TargetLinks = new LinkInformation[TargetLinks.Length];
                TargetLinks.CopyTo(o.TargetLinks, 0);
            }

            if (RFIAdditionalInformation.Count > 0)
            {
                o.RFIAdditionalInformation = new RFIAdditionalInfo[RFIAdditionalInformation.Count];
                // The list is copied into a new array, so the XML object does not hold the
                // operation's own list.
                RFIAdditionalInformation.CopyTo(o.RFIAdditionalInformation,0);
            }

            if (PreviousAttributes.Count > 0)
            {
                o.PreviousAttributes = RequestSerializationHelpers.ConvertArsAttributeCollectionToXmlObjectArray(PreviousAttributes);
            }

            return o;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public Operation Clone()
        {
            // Builds the clone field by field, so a member added to Operation is carried over only
            // if it is also copied here.
            Operation clone = new Operation();
            clone.ParentID = ParentID;
            clone.ParentType = ParentType;
            clone.Guid = Guid;
            clone.Category = Category;
            clone.Type = Type;
            clone.Status = Status;
            clone.Initiator = Initiator;
            clone.Target = Target;
            // TargetLinks is assigned, not copied, so the clone shares the same array as the
            // original.
            clone.TargetLinks = TargetLinks;
            // An operation that has no Request gives a clone without one.
            clone.Request = Request != null ? Request.Clone() : null;
            if (InitialRequest != null)
                clone.InitialRequest = InitialRequest.Clone();
            clone.CleanupTaskID = CleanupTaskID;
            // The backing fields are copied directly, so the times pass through unchanged without
            // another ToUniversalTime call.
            clone._creationTime = _creationTime;
            clone._modificationTime = _modificationTime;
            clone.DatabaseGuid = DatabaseGuid;
            clone.ImportedDatabaseGuid = ImportedDatabaseGuid;
            clone.ServerGuid = ServerGuid;
            clone.ServerName = ServerName;
            clone.CancellationInitiator = CancellationInitiator;
            clone.CancellationReason = CancellationReason;
            clone.CancellationCause = CancellationCause;
            clone.ReadyForCleanup = ReadyForCleanup;

            // If the original has no report, the clone keeps the empty report it was created with.
            if (ExecutionReport != null)
                clone._executionReport = ExecutionReport.Clone();

            // Each task and extension in the clone comes from its own Clone method, placed into
            // the clone's own collections.
            foreach (Task task in _tasks)
            {
                clone._tasks.Add(task.Clone());
            }
            foreach (OperationExtension e in _extensions.Values)
            {
                clone.Extensions.Add(e.Name, e.Clone());
            }

            // RFI entries are added by reference into the clone's own list.
            foreach (var additionalInfo in RFIAdditionalInformation)
            {
                clone.RFIAdditionalInformation.Add(additionalInfo);
            }
            PreviousAttributes.CopyTo(clone.PreviousAttributes);
            return clone;
        }

        /// <summary>
        /// Both parts must start with a digit 1-9, so zero, leading zeros, signs and spaces are
        /// rejected before parsing.
        /// </summary>
        private static readonly Regex OperationIdRegex = new Regex(@"^(?<src>[1-9][0-9]*)-(?<op>[1-9][0-9]*)$", RegexOptions.CultureInvariant);
        private DateTime _creationTime;
        private DateTime _modificationTime;
        /// <summary>
        /// These collections are readonly and created with each instance, so loading and cloning
        /// fill them instead of replacing them.
        /// </summary>
        private readonly TaskCollection _tasks = new TaskCollection();
        private readonly Dictionary<string, OperationExtension> _extensions = new Dictionary<string, OperationExtension>();
        private readonly List<Configuration.RFIAdditionalInfo> _rfiAdditionalInfo = new List<Configuration.RFIAdditionalInfo>();

        /// <summary>
        /// Not readonly, because FromXmlObject and Clone replace it with a loaded or cloned report.
        /// </summary>
        private ExecutionReport _executionReport = new ExecutionReport();
        private readonly ArsAttributeCollection _previousAttributes = new SimpleArsAttributeCollection();

    }

    public class OperationCollection : System.Collections.ObjectModel.Collection<Operation> { }

}
