/*
 * Removes a directory object from groups: either from the groups given in Group, or, with
 * RemoveAll, from every group found through the target's memberOf. BeginProcessing resolves the
 * Group identities once into the groups field, and ProcessRecord then resolves each piped target
 * and branches on the switch. Both branches delete the target from each group's member attribute
 * and save with the controls built from Control. They also store the operation ID and status in
 * session variables, warn when approval is pending, and write the group to the output. The list
 * branch depends on BeginProcessing having filled groups before the first record arrives.
 */
using Microsoft.Practices.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    /// <summary>
    /// Remove MELLEZO Member Of command line object.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "MELLEZOMemberOf", SupportsShouldProcess = true)]
    public class RemoveMemberOfCmdlet : AdsiConnectionBasedCmdlet
    {
        private IdentityParameter targetIdentity;
        private IdentityParameter[] groupIdentities;
        /// <summary>
        /// Backs the RemoveAll switch and decides in BeginProcessing whether the groups field is
        /// filled at all.
        /// </summary>
        private bool removeAll;
        /// <summary>
        /// Filled once per invocation and reused for every piped target; it stays null in the
        /// RemoveAll parameter set.
        /// </summary>
        private IEnumerable<IGenericDirectoryObject> groups;

        /// <summary>
        /// The target object to process.
        /// </summary>
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return targetIdentity; }
            set { targetIdentity = value; }
        }

        /// <summary>
        /// The group object(s) to remove the target object from.
        /// </summary>
        [Parameter(Mandatory = true, Position = 1, ParameterSetName = "RemoveList")]
        [Alias(new[] { "m" })]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] Group
        {
            get
            {
                return groupIdentities;
            }

            set
            {
                groupIdentities = value;
            }
        }

        /// <summary>
        /// Remove from all groups.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "RemoveAll")]
        [Alias(new[] { "All", "Clear" })]
        public SwitchParameter RemoveAll
        {
            get { return removeAll; }
            set { removeAll = value; }
        }

        /// <summary>
        /// Set additional object processed behavior.
        /// </summary>
        [Parameter]
        [Alias(new[] { "ctrl" })]
        [ValidateNotNullOrEmpty]
        public Hashtable Control { get; set; }

        protected override void BeginProcessing()
        {
            // Group identities are resolved once before any record, so a long pipeline of targets
            // does not repeat the lookups; in the RemoveAll set Group is not bound, so nothing is
            // resolved.
            if (!removeAll)
                groups = GetObjectListForIdentities(Group);
        }

        /// <summary>
        /// Finds the target's groups with a search instead of using Group, then removes the target
        /// from each confirmed group through a fresh cache built from that group's DN.
        /// </summary>
        private void ProcessRemoveAll(IGenericDirectoryObject target)
        {
            ArsConnection connection = GetConnection();

            var variables = GetContainer().Resolve<ISessionVariables>();
            IObjectCacheBuilder cacheBuilder = GetContainer().Resolve<IObjectCacheBuilder>();
            IClassFactory classesFactory = GetContainer().Resolve<IClassFactory>();
            IObjectFactory objectFactory = GetContainer().Resolve<IObjectFactory>();
            IEnumerable<IControl> controls = this.GetControls(Control);
            ArsGetPreferences preferences = ArsGetPreferences.Default;
            // An attribute-scoped query on memberOf, rooted at the target, returns the objects
            // named in the target's memberOf values rather than searching a subtree.
            preferences.Search.AttributeScopeQuery = "memberOf";
            preferences.Search.SearchRoot = IdentityParameter.FromDN(target.DN);
            var results = connection.SearchForObjects(null, preferences);
            foreach (LegacyDirectoryObject groupObject in results)
            {
                if (ShouldProcess(groupObject.DN))
                {
                    IObjectCache cache = cacheBuilder.FromDN(groupObject.DN);
                    ITopClass groupClasses = classesFactory.GetTop(cache);
                    cache.DeleteAttributeValue("member", target.DN);
                    cache.Save(controls);
                    // These are overwritten for every group, so after the loop they hold the
                    // outcome of the last group saved.
                    variables.LastOperationID = groupClasses.OperationID;
                    variables.LastOperationStatus = groupClasses.OperationStatus;
                    WriteObject(objectFactory.Create(cache));
                    if (groupClasses.OperationStatus ==  BusinessLogic.ManagementHistory.Operations.OperationStatus.Pending)
                    {
                        string warning = string.Format(StringTable.WarningOperationWasSubmittedForApproval, groupObject.DN, groupClasses.OperationID);
                        WriteWarning(warning);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the target only from the preresolved groups that it actually belongs to,
        /// removing by SID when the target has one and by DN otherwise.
        /// </summary>
        private void ProcessRemoveSelected(IGenericDirectoryObject target)
        {
            var classesFactory = GetContainer().Resolve<IClassFactory>();
            var variables = GetContainer().Resolve<ISessionVariables>();
            IEnumerable<IControl> controls = this.GetControls(this.Control);

            // Where is lazy, so ShouldProcess runs during the foreach, one group at a time, and
            // runs again for every piped target because the query is enumerated anew each call.
            var validGroups = groups.Where(g => ShouldProcess(g.DN));
            foreach (IGenericDirectoryObject groupObject in validGroups)
            {
                // The cache comes from the group object resolved in BeginProcessing, so with
                // several piped targets the same cache is changed and saved once per target.
                IObjectCache cache = groupObject.Cache;
                ITopClass groupClasses = classesFactory.GetTop(cache);
                // A group that does not contain the target is skipped with no save, no output and
                // no change to the session variables.
                if (ObjectIsMemberOf(groupObject.DN, target))
                {
                    if (target.Sid == null)
                    {
                        cache.DeleteAttributeValue("member", target.DN);
                    }
                    else
                    {
                        // A target with a SID is removed through a path that binds by SID rather
                        // than by DN.
                        cache.RemoveMember("LDAP://<SID=" + target.Sid + ">");
                    }

                    cache.Save(controls);
                    variables.LastOperationID = groupClasses.OperationID;
                    variables.LastOperationStatus = groupClasses.OperationStatus;
                    if (groupClasses.OperationStatus == BusinessLogic.ManagementHistory.Operations.OperationStatus.Pending)
                    {
                        string warning = string.Format(StringTable.WarningOperationWasSubmittedForApproval, groupObject.DN, groupClasses.OperationID);
                        WriteWarning(warning);
                    }
                    WriteObject(groupObject);
                }
            }
        }

        /// <summary>
        /// Runs once per pipeline input; the target is resolved here, so each piped identity is
        /// handled independently against the same group list.
        /// </summary>
        protected override void ProcessRecord()
        {
            var target = GetObjectByIdentity(Identity);
            
            if (!RemoveAll)
                ProcessRemoveSelected(target);
            else
                ProcessRemoveAll(target);
        }
    }
}
