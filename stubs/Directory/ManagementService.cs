// Stand-in for the management service: changes made through it ("EDMS://" objects) are recorded as operations; a change its seeded approval rule covers waits, in a workflow instance, as an approval task until it is approved (then applied) or rejected.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Interop.ActiveDs;

namespace SybeTix.Stubs.Directory
{
    /// <summary>Who or what an operation or task names: a DN with the object's class, GUID, SID and account name where it has them.</summary>
    public class Party
    {
        public string DN, ObjectClass, Guid, Sid, NTAccount;

        public static Party Of(DirectoryStore store, Entry entry, string fallbackDN = null) => entry == null ? new Party { DN = fallbackDN } : new Party
        {
            DN = entry.DN,
            ObjectClass = (string)entry.Get("objectClass")?.Last(),
            Guid = entry.Get("objectGUID")?[0] is byte[] g ? new Guid(g).ToString() : null,
            Sid = entry.Get("objectSid")?[0] is byte[] s ? DirectoryStore.FormatSid(s) : null,
            NTAccount = entry.Get("objectSid") != null ? DirectoryServer.TranslateName(store, 1, entry.DN, 3) : null,
        };
    }

    /// <summary>One change made through the service.</summary>
    public class OperationRecord
    {
        public string ID;
        public Guid Guid = Guid.NewGuid();
        public string Type;              // CreateObject, ModifyObject, DeleteObject, MoveObject, RenameObject, UnDeleteObject, Deprovision
        public Party Target;
        public Party Initiator;
        public string Detail;            // the new container of a move, the new RDN of a rename
        public DateTime Created = DateTime.UtcNow;
        public DateTime Modified = DateTime.UtcNow;
        public string Status = "InProgress";   // Pending, Completed, Denied, Failed
        public List<(int op, string name, List<object> values)> Changes = new List<(int, string, List<object>)>();
        public ApprovalTaskRecord Task;
        public ApprovalTaskRecord Workflow;  // the instance of the workflow that holds the change, whose approval step is Task
    }

    /// <summary>An approval task that holds a change until someone acts on it.</summary>
    public class ApprovalTaskRecord
    {
        public string ID;
        public Guid Guid = Guid.NewGuid();
        public OperationRecord Operation;
        public string Status = "Active";       // Active, Completed-Approved, Completed-Rejected
        public List<Party> Approvers = new List<Party>();
        public Party CompletedBy;
        public string CompletionReason;
        public DateTime Created = DateTime.UtcNow;
        public DateTime Modified = DateTime.UtcNow;
        public DateTime? Completed;
        public string Title;
        public Party Definition;               // a workflow instance's definition (its Kind is "WorkflowTask")
        public string Kind = "ApprovalTask";
        internal Func<Entry> Apply;
    }

    public partial class ManagementService
    {
        private static readonly XNamespace Ns = "urn:schemas-quest-com:ActiveRolesServer";
        private readonly DirectoryStore _store;
        private int _nextOperation = 1;
        private string _sessionDN;

        public ManagementService(DirectoryStore store) { _store = store; }

        public List<OperationRecord> Operations { get; } = new List<OperationRecord>();

        public IEnumerable<ApprovalTaskRecord> Tasks => Operations.Where(o => o.Task != null).Select(o => o.Task);

        public IEnumerable<ApprovalTaskRecord> WorkflowInstances => Operations.Where(o => o.Workflow != null).Select(o => o.Workflow);

        /// <summary>Records the change as an operation, and applies it unless an approval rule holds it for a task;
        /// the actor's OperationID and OperationStatus controls tell which.</summary>
        public Entry Perform(AdsObject actor, string kind, string dn, Func<Entry> apply, List<(int op, string name, List<object> values)> changes, string detail)
        {
            var target = _store.Find(dn);
            if (kind == "Modify" && target != null && changes != null && changes.Any(c => c.name.Equals("edsvaDeprovisionType", StringComparison.OrdinalIgnoreCase)))
            {
                kind = "Deprovision";
                apply = () => Deprovision(target, actor.User);
            }
            else if (kind == "Modify" && target != null && target.IsDeleted && changes != null && changes.Any(c => c.name.Equals("edsvaRestoreObject", StringComparison.OrdinalIgnoreCase)))
            {
                // Restoring: the tombstone goes back under its last known parent, under the name it had; control "11" reports where.
                kind = "UnDelete";
                string rdn = DirectoryStore.SplitDN(target.DN)[0];
                string newDN = rdn.Substring(0, rdn.IndexOf("\\0ADEL:", StringComparison.Ordinal)) + "," + target.First("lastKnownParent");
                apply = () => { actor.Controls["11"] = newDN; return _store.Restore(target, newDN); };
            }
            var request = changes?.ToList();
            if (kind == "Create" && changes != null && changes.Any(c => c.name.Equals("objectClass", StringComparison.OrdinalIgnoreCase) && c.values.Any(v => "edsACE".Equals(v as string, StringComparison.OrdinalIgnoreCase))))
                // A new access-template link is enabled and not synchronized to the directory's permissions, unless the request says otherwise.
                foreach (var (name, value) in new[] { ("edsaLinkDisabled", "FALSE"), ("edsaIsSynchronizedWithAD", "0") })
                    if (!changes.Any(c => c.name.Equals(name, StringComparison.OrdinalIgnoreCase))) changes.Add((2, name, new List<object> { value }));
            var own = changes?.Where(c => Applied.Contains(c.name)).ToList();
            if (own?.Count > 0)
            {
                // The service's own attributes are not kept: the rest of the change is made, then each is applied to the directory's.
                changes.RemoveAll(c => Applied.Contains(c.name));
                var rest = apply;
                apply = () => { var entry = rest(); foreach (var c in own) _store.Modify(entry, Applying(entry, c)); return entry; };
            }
            var operation = new OperationRecord
            {
                ID = "1-" + (_nextOperation++).ToString(CultureInfo.InvariantCulture),
                Type = kind == "Deprovision" ? kind : kind + "Object",
                Target = Party.Of(_store, target, dn),
                Initiator = Party.Of(_store, _store.Find(DirectoryServer.TranslateName(_store, 8, actor.User, 1)), actor.User),
                Detail = detail,
                Changes = request ?? new List<(int, string, List<object>)>(),
            };
            if (target == null && operation.Changes.FirstOrDefault(c => c.name.Equals("objectClass", StringComparison.OrdinalIgnoreCase)).values is List<object> classes)
                operation.Target.ObjectClass = (string)classes.Last();
            Operations.Add(operation);
            actor.Controls["OperationID"] = operation.ID;
            var rule = ApprovalRule(operation.Type, dn);
            if (rule != null)
            {
                operation.Status = "Pending";
                operation.Task = new ApprovalTaskRecord
                {
                    ID = operation.ID + "-1", Operation = operation, Apply = apply, Title = rule.First("description") ?? rule.First("name"),
                    Approvers = (rule.Get("managedBy") ?? new List<object>()).Select(m => Party.Of(_store, _store.Find((string)m), (string)m)).ToList(),
                };
                operation.Workflow = new ApprovalTaskRecord { ID = operation.ID + "-0", Operation = operation, Kind = "WorkflowTask", Title = "Approval", Definition = Party.Of(_store, rule) };
                actor.Controls["OperationStatus"] = "Pending";
                return null;
            }
            var result = Run(operation, apply);
            actor.Controls["OperationStatus"] = "Completed";
            actor.Controls["11"] = result?.DN;   // the DN of the object after the change
            return result;
        }

        private Entry Run(OperationRecord operation, Func<Entry> apply)
        {
            try
            {
                var result = apply();
                operation.Status = "Completed";
                if (result != null && operation.Type != "DeleteObject") operation.Target = Party.Of(_store, result);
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
        /// and whose edsaWorkflowTargetContainer holds the object; its managedBy approves.</summary>
        private Entry ApprovalRule(string type, string dn) =>
            _store.Entries.FirstOrDefault(w => w.Is("edsWorkflowDefinition") && !w.IsDeleted
                && (w.Get("edsaWorkflowOperationType")?.Any(o => string.Equals((string)o, type, StringComparison.OrdinalIgnoreCase)) ?? false)
                && w.Get("edsaWorkflowTargetContainer") is List<object> c && DirectoryStore.IsUnder(dn, (string)c[0], false));

        /// <summary>The client session (the root DSE's edsaClientSessionDN) as a connection reads it: its edsvaClientSid is the SID of the
        /// account the connection was bound as. Other objects are read as they are.</summary>
        internal Entry Session(Entry entry, string user)
        {
            _sessionDN ??= _store.RootDse(true).First("edsaClientSessionDN") ?? "";
            if (!DirectoryStore.SameDN(entry.DN, _sessionDN) || !(DirectoryServer.TranslateName(_store, 8, user, 12) is string sid)) return entry;
            var session = new Entry(entry.DN);
            foreach (var pair in entry.Attributes) session.Attributes[pair.Key] = pair.Value;
            session.Set("edsvaClientSid", DirectoryStore.ParseSid(sid));
            return session;
        }

        private static readonly HashSet<string> Applied = new[] { "edsaAccountIsDisabled", "edsaPasswordNeverExpires", "edsaAccountLockedOut", "edsaPassword", "edsva-MsExch-ApplyEmailAddressPolicy" }
            .Concat(DirectoryStore.ServiceRemoteDesktop.Keys).ToHashSet(StringComparer.OrdinalIgnoreCase);

        /// <summary>What a change of one of the service's own attributes does to the directory's: disabled and password-never-expires are
        /// userAccountControl bits, unlocking clears lockoutTime, a password is set on the account, and the e-mail address policy flag moves
        /// the policy between msExchPoliciesIncluded and msExchPoliciesExcluded as the module's direct path does, and a remote-desktop
        /// setting is kept in userParameters as ADSI keeps it.</summary>
        private static List<(int, string, List<object>)> Applying(Entry entry, (int op, string name, List<object> values) change)
        {
            bool on = change.op != (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR && change.values.Count > 0 && string.Equals(change.values[0] as string, "TRUE", StringComparison.OrdinalIgnoreCase);
            long uac = long.Parse(entry.First("userAccountControl") ?? "0", CultureInfo.InvariantCulture);
            List<object> one(object v) => new List<object> { v };
            string bit(long flag) => (on ? uac | flag : uac & ~flag).ToString(CultureInfo.InvariantCulture);
            string to = on ? "msExchPoliciesIncluded" : "msExchPoliciesExcluded", from = on ? "msExchPoliciesExcluded" : "msExchPoliciesIncluded";
            switch (change.name.ToLowerInvariant())
            {
                case "edsaaccountisdisabled": return new() { (2, "userAccountControl", one(bit((long)ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE))) };
                case "edsapasswordneverexpires": return new() { (2, "userAccountControl", one(bit((long)ADS_USER_FLAG.ADS_UF_DONT_EXPIRE_PASSWD))) };
                case "edsaaccountlockedout": return on ? new() : new() { (2, "lockoutTime", one("0")) };
                case "edsapassword": return new() { (2, "unicodePwd", new List<object>()) };
                case string ts when DirectoryStore.ServiceRemoteDesktop.TryGetValue(ts, out var setting):
                    var settings = DirectoryStore.RemoteDesktop(entry.First("userParameters"));
                    string value = change.op == (int)ADS_PROPERTY_OPERATION_ENUM.ADS_PROPERTY_CLEAR || change.values.Count == 0 ? null : Convert.ToString(change.values[0], CultureInfo.InvariantCulture);
                    if (value == null) settings.Remove(setting.name);
                    else settings[setting.name] = setting.kind switch
                    {
                        'f' => on ? "1" : "0",
                        'n' => on ? "0" : "1",
                        'm' => (long.Parse(value, CultureInfo.InvariantCulture) / 60000).ToString(CultureInfo.InvariantCulture),
                        _ => value,
                    };
                    return DirectoryStore.RemoteDesktopText(settings) is string text ? new() { (2, "userParameters", one(text)) } : new() { (1, "userParameters", new List<object>()) };
                default: return new() { (1, from, new List<object>()), (2, to, one(EmailAddressPolicy)) };
            }
        }

        /// <summary>The GUID that msExchPoliciesIncluded and msExchPoliciesExcluded name the e-mail address policy by, as the module's direct path writes it.</summary>
        private const string EmailAddressPolicy = "{26491CFC-9E50-4857-861B-0CB8DF22B5D7}";

        /// <summary>Deprovisioning: the account is disabled and marked deprovisioned, and a report of what was done is kept on it.</summary>
        private Entry Deprovision(Entry user, string initiator)
        {
            long uac = long.Parse(user.First("userAccountControl") ?? "512", CultureInfo.InvariantCulture);
            var report = new XElement(Ns + "REPORTS", new XElement(Ns + "REPORT",
                new XAttribute("object", user.DN), new XAttribute("initiator", initiator ?? ""), new XAttribute("time", DirectoryStore.Time(DateTime.UtcNow)),
                new XElement(Ns + "ACTION", new XAttribute("name", "DisableAccount"), new XAttribute("result", "Succeeded"))));
            _store.Modify(user, new List<(int, string, List<object>)>
            {
                (2, "userAccountControl", new List<object> { (uac | (long)ADS_USER_FLAG.ADS_UF_ACCOUNTDISABLE).ToString(CultureInfo.InvariantCulture) }),
                (2, "edsvaDeprovisionStatus", new List<object> { "1" }),
                (2, "edsvaDeprovisionReportXML", new List<object> { report.ToString(SaveOptions.DisableFormatting) }),
            });
            return user;
        }

        /// <summary>Approve applies the held change; reject denies it.</summary>
        public void Act(ApprovalTaskRecord task, string action, string approver, string reason)
        {
            if (task.Status != "Active") throw new System.Runtime.InteropServices.COMException("The task " + task.ID + " is not pending.", unchecked((int)0x8007139F));
            bool approve = string.Equals(action, "Approve", StringComparison.OrdinalIgnoreCase);
            if (!approve && !string.Equals(action, "Reject", StringComparison.OrdinalIgnoreCase))
                throw new System.Runtime.InteropServices.COMException("Unknown task action: " + action, unchecked((int)0x80070057));
            task.CompletedBy = Party.Of(_store, _store.Find(DirectoryServer.TranslateName(_store, 8, approver, 1)), approver);
            task.CompletionReason = reason;
            task.Modified = DateTime.UtcNow;
            task.Completed = task.Modified;
            task.Status = approve ? "Completed-Approved" : "Completed-Rejected";
            task.Operation.Workflow.Status = "Completed";
            task.Operation.Workflow.Title = null;
            task.Operation.Workflow.Modified = task.Modified;
            task.Operation.Workflow.Completed = task.Modified;
            if (approve)
                Run(task.Operation, task.Apply);
            else
            {
                task.Operation.Status = "Denied";
                task.Operation.Modified = task.Modified;
            }
        }
    }
}
