// Stand-in for the management service's request channel (IEDM.ExecuteRequest): the XML requests of SybeTixServer in (operation search, task search, task action), its XML responses out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Interop.ActiveDs;
using SybeTixServer;
using SybeTixServer.Common.Services;
using SybeTixServer.XmlObjects;

namespace SybeTix.Stubs.Directory
{
    public partial class ManagementService
    {
        public string Execute(string request, AdsObject actor)
        {
            lock (DirectoryServer.Sync)
            {
                switch (XElement.Parse(request).Name.LocalName)
                {
                    case "OperationSearchRequest":
                        var operationSearch = Read<XmlOperationSearchRequest>(request);
                        var operations = Page(Operations.Where(o => Matches(operationSearch.Filter, OperationProperty(o), name => AttributeValues(o, name))),
                            operationSearch.PageSize, operationSearch.Cookie, out bool lastOperations, out string operationsCookie);
                        return Write(new XmlOperationSearchResponse
                        {
                            Operations = operations.Select(ToXml).ToArray(),
                            RelatedTasks = operationSearch.IncludeTasks ? operations.Where(o => o.Task != null).Select(o => (object)ToXml(o.Task)).ToArray() : null,
                            LastPage = lastOperations,
                            Cookie = operationsCookie,
                        });
                    case "TaskSearchRequest":
                        var taskSearch = Read<XmlTaskSearchRequest>(request);
                        var tasks = Page(Tasks.Concat(WorkflowInstances).Where(t => Matches(taskSearch.Filter, TaskProperty(t), name => AttributeValues(t.Operation, name))),
                            taskSearch.PageSize, taskSearch.Cookie, out bool lastTasks, out string tasksCookie);
                        return Write(new XmlTaskSearchResponse
                        {
                            Tasks = tasks.Select(t => t.Kind == "WorkflowTask" ? ToXmlWorkflow(t) : (object)ToXml(t)).ToArray(),
                            RelatedOperations = taskSearch.IncludeOperations ? tasks.Select(t => t.Operation).Distinct().Select(ToXml).ToArray() : null,
                            LastPage = lastTasks,
                            Cookie = tasksCookie,
                        });
                    case "ExecuteTaskActionRequest":
                        var action = Read<XmlExecuteTaskActionRequest>(request);
                        var task = Tasks.FirstOrDefault(t => t.ID == action.TaskID)
                            ?? throw new COMException("There is no task " + action.TaskID + ".", unchecked((int)0x80072030));
                        string reason = action.Parameters?.FirstOrDefault(p => p.Name.IndexOf("reason", StringComparison.OrdinalIgnoreCase) >= 0)?.Value;
                        Act(task, action.Action, actor.User, reason);
                        return Write(new XmlExecuteTaskActionResponse());
                    default:
                        throw new COMException("The management service stand-in does not answer " + XElement.Parse(request).Name.LocalName + ".", unchecked((int)0x80004001));
                }
            }
        }

        private static T Read<T>(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        private static string Write(object response)
        {
            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                new XmlSerializer(response.GetType()).Serialize(writer, response);
                return writer.ToString();
            }
        }

        /// <summary>A page of the results: the cookie holds how many came before it.</summary>
        private static List<T> Page<T>(IEnumerable<T> all, int pageSize, string cookie, out bool lastPage, out string nextCookie)
        {
            var list = all.ToList();
            int offset = int.TryParse(cookie, out int n) ? n : 0;
            int size = pageSize > 0 ? pageSize : list.Count;
            lastPage = offset + size >= list.Count;
            nextCookie = lastPage ? null : (offset + size).ToString(CultureInfo.InvariantCulture);
            return list.Skip(offset).Take(size).ToList();
        }

        // ---- filters ----

        private static bool Matches(WorkflowObjectFilter filter, Func<string, object> property, Func<string, IEnumerable<string>> attributeValues)
        {
            if (filter == null) return true;
            switch (filter.Operator)
            {
                case WorkflowObjectFilterOperator.And: return filter.Subfilters.All(f => Matches(f, property, attributeValues));
                case WorkflowObjectFilterOperator.Or: return filter.Subfilters.Any(f => Matches(f, property, attributeValues));
                case WorkflowObjectFilterOperator.Not: return !Matches(filter.Subfilters[0], property, attributeValues);
            }
            IEnumerable<object> values = filter.IsAttributeFilter ? attributeValues(filter.Name).Cast<object>()
                : property(filter.Name) is object value ? (value is IEnumerable many && !(value is string) ? many.Cast<object>() : new[] { value }) : Enumerable.Empty<object>();
            if (filter.Operator == WorkflowObjectFilterOperator.Present) return values.Any();
            return values.Any(v => Compare(filter.Operator, v, filter.Value));
        }

        private static bool Compare(WorkflowObjectFilterOperator op, object actual, object wanted)
        {
            int order;
            if (actual is DateTime time)
                order = time.CompareTo(wanted is DateTime w ? w.ToUniversalTime() : DateTime.Parse(Convert.ToString(wanted, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture).ToUniversalTime());
            else
            {
                string a = Convert.ToString(actual, CultureInfo.InvariantCulture), b = Convert.ToString(wanted, CultureInfo.InvariantCulture) ?? "";
                if (op == WorkflowObjectFilterOperator.StartsWith) return a.StartsWith(b, StringComparison.OrdinalIgnoreCase);
                if (op == WorkflowObjectFilterOperator.EndsWith) return a.EndsWith(b, StringComparison.OrdinalIgnoreCase);
                order = long.TryParse(a, out long x) && long.TryParse(b, out long y) ? x.CompareTo(y) : string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
            }
            return op == WorkflowObjectFilterOperator.EqualityMatch ? order == 0 : op == WorkflowObjectFilterOperator.GreaterOrEqual ? order >= 0 : op == WorkflowObjectFilterOperator.LessOrEqual && order <= 0;
        }

        private static IEnumerable<string> AttributeValues(OperationRecord operation, string name) =>
            operation.Changes.Where(c => c.name.Equals(name, StringComparison.OrdinalIgnoreCase)).SelectMany(c => c.values.Count == 0 ? new[] { "" } : c.values.Select(Text));

        private static Func<string, object> OperationProperty(OperationRecord o) => name => name switch
        {
            "OperationID" => o.ID,
            "OperationStatus" => o.Status,
            "OperationType" => o.Type,
            "TargetDN" => o.Target.DN,
            "TargetClass" => o.Target.ObjectClass,
            "TargetGuid" => o.Target.Guid,
            "InitiatorSid" => o.Initiator.Sid,
            "InitiatorGuid" => o.Initiator.Guid,
            "Created" => o.Created,
            "Modified" => o.Modified,
            "TaskCount" => o.Task == null ? "0" : "1",
            _ => null,
        };

        private static Func<string, object> TaskProperty(ApprovalTaskRecord t) => name => name switch
        {
            "TaskID" => t.ID,
            "TaskStatus" => t.Status,
            "TaskType" => t.Kind,
            "WorkflowDefinitionID" => t.Definition?.Guid,
            "ApproverSid" => t.Approvers.Select(a => a.Sid).Where(s => s != null).ToList(),
            "CompletedBy" => t.CompletedBy?.Sid,
            "Created" => t.Created,
            "Modified" => t.Modified,
            "Completed" => t.Completed,
            "OperationType" => t.Operation.Type,
            "ApprovalTaskTitle" => t.Title,
            _ => OperationProperty(t.Operation)(name),
        };

        // ---- the service's XML objects ----

        private static string Time(DateTime t) => XmlConvert.ToString(t, XmlDateTimeSerializationMode.Utc);

        private static string Text(object value) => value is byte[] b ? Convert.ToBase64String(b) : (string)value;

        private static T Information<T>(Party party) where T : ObjectInformation, new() => party == null ? null : new T
        {
            DN = party.DN,
            ObjectClass = party.ObjectClass,
            ObjectGuidString = party.Guid,
            ObjectSidString = party.Sid,
            NTAccountString = party.NTAccount,
        };

        private static XmlArsAttribute[] Attributes(OperationRecord o) => o.Changes.Select(c => new XmlArsAttribute
        {
            Name = c.name,
            Operation = c.op == (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_APPEND ? ArsAttributeOperation.Add : c.op == (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_UPDATE ? ArsAttributeOperation.Replace : ArsAttributeOperation.Delete,
            Values = c.values.Select(v => new XmlArsAttributeValue(Text(v)) { Base64 = v is byte[], Base64Specified = v is byte[] }).ToArray(),
        }).ToArray();

        private static object Request(OperationRecord o) => o.Type switch
        {
            "CreateObject" => new XmlCreateObjectRequest { DN = o.Target.DN, ObjectClass = o.Target.ObjectClass, Attributes = Attributes(o) },
            "DeleteObject" => new XmlDeleteObjectRequest { DN = o.Target.DN },
            "MoveObject" => new XmlMoveObjectRequest { DN = o.Target.DN, NewContainerDN = o.Detail },
            "RenameObject" => new XmlRenameObjectRequest { DN = o.Target.DN, NewRdn = o.Detail },
            "Deprovision" => new XmlDeprovisionRequest { DN = o.Target.DN },
            _ => new XmlModifyObjectRequest { DN = o.Target.DN, ObjectClass = o.Target.ObjectClass, Attributes = Attributes(o) },
        };

        private static XmlOperation ToXml(OperationRecord o) => new XmlOperation
        {
            Guid = o.Guid,
            ID = o.ID,
            Type = o.Type,
            Category = "DirectoryOperation",
            Status = o.Status,
            TaskCount = o.Task == null ? 0 : 1,
            Initiator = Information<InitiatorInformation>(o.Initiator),
            Target = Information<ObjectInformation>(o.Target),
            CreationTime = Time(o.Created),
            ModificationTime = Time(o.Modified),
            OperationRequest = new XmlOperationRequest { Request = Request(o) },
        };

        private static XmlWorkflowTask ToXmlWorkflow(ApprovalTaskRecord t) => new XmlWorkflowTask
        {
            Guid = t.Guid.ToString(),
            ID = t.ID,
            Type = "Workflow",
            OperationGuid = t.Operation.Guid.ToString(),
            Status = t.Status,
            CreationTime = Time(t.Created),
            ModificationTime = Time(t.Modified),
            CompletionTime = t.Completed.HasValue ? Time(t.Completed.Value) : null,
            CurrentActivityName = t.Title,
            WorkflowInstanceID = t.Guid.ToString(),
            WorkflowDefinitionID = t.Definition.Guid,
            Definition = new SybeTixServer.Common.Services.Configuration.ArsWorkflow { Guid = new Guid(t.Definition.Guid), Name = t.Definition.DN.Split(',')[0].Substring(3) }.ToXml(),
        };

        private static XmlApprovalTask ToXml(ApprovalTaskRecord t) => new XmlApprovalTask
        {
            Guid = t.Guid.ToString(),
            ID = t.ID,
            Type = "Approval",
            OperationGuid = t.Operation.Guid.ToString(),
            Status = t.Status,
            Title = t.Title,
            CreationTime = Time(t.Created),
            ModificationTime = Time(t.Modified),
            CompletionTime = t.Completed.HasValue ? Time(t.Completed.Value) : null,
            CompletedBy = Information<InitiatorInformation>(t.CompletedBy),
            CompletionReason = t.CompletionReason,
            Approvers = t.Approvers.Select(Information<ObjectInformation>).ToArray(),
        };
    }
}
