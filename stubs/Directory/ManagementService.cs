// Stand-in for the management service: changes made through it ("EDMS://" objects) are recorded as operations; a change its seeded approval rule covers waits as an approval task until it is approved (then applied) or rejected.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SybeTix.Stubs.Directory
{
    /// <summary>One change made through the service.</summary>
    public class OperationRecord
    {
        public int Id;
        public Guid Guid = Guid.NewGuid();
        public string Type;              // Create, Modify, Delete, Move, Rename, Deprovision
        public string TargetDN;
        public string TargetClass;
        public string Initiator;
        public DateTime Created = DateTime.UtcNow;
        public DateTime Modified = DateTime.UtcNow;
        public string Status = "InProgress";   // Pending, Completed, Rejected, Failed
        public List<(int op, string name, List<object> values)> Changes = new List<(int, string, List<object>)>();
        public ApprovalTaskRecord Task;
    }

    /// <summary>An approval task that holds a change until someone acts on it.</summary>
    public class ApprovalTaskRecord
    {
        public int Id;
        public Guid Guid = Guid.NewGuid();
        public OperationRecord Operation;
        public string Status = "Pending";      // Pending, Completed (approved), Canceled (rejected)
        public string Resolution;             // Approve, Reject
        public string Approver;
        public string Reason;
        public DateTime Created = DateTime.UtcNow;
        public DateTime Modified = DateTime.UtcNow;
        public string WorkflowDN;
        internal Func<Entry> Apply;
    }

    public partial class ManagementService
    {
        private static readonly XNamespace Ns = "urn:schemas-quest-com:ActiveRolesServer";
        private readonly DirectoryStore _store;
        private int _nextOperation = 1;
        private int _nextTask = 1;

        public ManagementService(DirectoryStore store) { _store = store; }

        public List<OperationRecord> Operations { get; } = new List<OperationRecord>();

        public IEnumerable<ApprovalTaskRecord> Tasks => Operations.Where(o => o.Task != null).Select(o => o.Task);

        /// <summary>Records the change as an operation, and applies it unless an approval rule holds it for a task; the actor's OperationStatus control tells which.</summary>
        public Entry Perform(AdsObject actor, string kind, string dn, Func<Entry> apply, List<(int op, string name, List<object> values)> changes)
        {
            var target = _store.Find(dn);
            if (kind == "Modify" && target != null && changes != null && changes.Any(c => c.name.Equals("edsvaDeprovisionType", StringComparison.OrdinalIgnoreCase)))
            {
                kind = "Deprovision";
                apply = () => Deprovision(target, actor.User);
            }
            var operation = new OperationRecord
            {
                Id = _nextOperation++, Type = kind, TargetDN = dn, Initiator = actor.User,
                TargetClass = (string)(target?.Get("objectClass") ?? actor.Entry?.Get("objectClass"))?.LastOrDefault(),
                Changes = changes ?? new List<(int, string, List<object>)>(),
            };
            Operations.Add(operation);
            actor.Controls["OperationID"] = operation.Id.ToString(CultureInfo.InvariantCulture);
            var rule = ApprovalRule(kind, dn);
            if (rule != null)
            {
                operation.Status = "Pending";
                operation.Task = new ApprovalTaskRecord { Id = _nextTask++, Operation = operation, Apply = apply, WorkflowDN = rule.DN };
                actor.Controls["OperationStatus"] = "Pending";
                return null;
            }
            var result = Run(operation, apply);
            actor.Controls["OperationStatus"] = "Completed";
            return result;
        }

        private Entry Run(OperationRecord operation, Func<Entry> apply)
        {
            try
            {
                var result = apply();
                operation.Status = "Completed";
                operation.TargetDN = result?.DN ?? operation.TargetDN;
                return result;
            }
            catch
            {
                operation.Status = "Failed";
                throw;
            }
            finally
            {
                operation.Modified = DateTime.UtcNow;
            }
        }

        /// <summary>The seed's approval rule that covers a change: a workflow definition whose edsaWorkflowOperationType names the kind of change
        /// and whose edsaWorkflowTargetContainer holds the object.</summary>
        private Entry ApprovalRule(string kind, string dn) =>
            _store.Entries.FirstOrDefault(w => w.Is("edsWorkflowDefinition") && !w.IsDeleted
                && (w.Get("edsaWorkflowOperationType")?.Any(o => string.Equals((string)o, kind, StringComparison.OrdinalIgnoreCase)) ?? false)
                && w.Get("edsaWorkflowTargetContainer") is List<object> c && DirectoryStore.IsUnder(dn, (string)c[0], false));

        /// <summary>Deprovisioning: the account is disabled and marked deprovisioned, and a report of what was done is kept on it.</summary>
        private Entry Deprovision(Entry user, string initiator)
        {
            long uac = long.Parse(user.First("userAccountControl") ?? "512", CultureInfo.InvariantCulture);
            var changes = new List<(int, string, List<object>)>
            {
                (2, "userAccountControl", new List<object> { (uac | 2).ToString(CultureInfo.InvariantCulture) }),
                (2, "edsvaDeprovisionStatus", new List<object> { "1" }),
                (2, "edsvaDeprovisionReportXML", new List<object> { new XElement(Ns + "REPORTS",
                    new XElement(Ns + "REPORT",
                        new XAttribute("object", user.DN), new XAttribute("initiator", initiator ?? ""),
                        new XAttribute("time", DirectoryStore.Time(DateTime.UtcNow)),
                        new XElement(Ns + "ACTION",
                            new XAttribute("name", "DisableAccount"), new XAttribute("result", "Succeeded"))))
                    .ToString(SaveOptions.DisableFormatting) }),
            };
            _store.Modify(user, changes);
            return user;
        }

        /// <summary>Approve applies the held change; reject cancels it.</summary>
        public void Act(ApprovalTaskRecord task, string action, string approver, string reason)
        {
            if (task.Status != "Pending") throw new InvalidOperationException("The task " + task.Id + " is not pending.");
            task.Approver = approver;
            task.Reason = reason;
            task.Modified = DateTime.UtcNow;
            if (string.Equals(action, "Approve", StringComparison.OrdinalIgnoreCase))
            {
                task.Resolution = "Approve";
                task.Status = "Completed";
                Run(task.Operation, task.Apply);
            }
            else
            {
                task.Resolution = "Reject";
                task.Status = "Canceled";
                task.Operation.Status = "Rejected";
                task.Operation.Modified = DateTime.UtcNow;
            }
        }
    }
}
