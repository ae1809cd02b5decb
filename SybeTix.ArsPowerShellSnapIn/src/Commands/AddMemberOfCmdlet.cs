/*
 * Adds a target directory object, taken from the pipeline or position 0, to every group named in
 * Group. BeginProcessing resolves the groups once into the groups field, and each ProcessRecord
 * call reuses that list for its own target. Without Replace, each confirmed group that does not
 * already list the target gets a new member value. With Replace, the target is first removed from
 * each group found by a memberOf attribute-scoped search rooted at the target, and then the same
 * add path runs. Every save carries the controls built from Control, and a pending save produces
 * an approval warning.
 */
using Microsoft.Practices.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    [Cmdlet(VerbsCommon.Add, "MELLEZOMemberOf", SupportsShouldProcess=true)]
    public class AddMemberOfCmdlet : AdsiConnectionBasedCmdlet
    {
        IdentityParameter targetIdentity;

        [Parameter(Position=0, Mandatory=true, ValueFromPipeline=true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return targetIdentity; }
            set { targetIdentity = value; }
        } 

        [Parameter(Position=1, Mandatory=true)]
        [ValidateNotNullOrEmpty]
        [Alias("grp")] 
        public IdentityParameter[] Group { get; set; }

        bool replace;
        [Parameter]
        public SwitchParameter Replace {
            get { return replace; }
            set { replace = value; }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("ctrl")]
        public Hashtable Control { get; set; }

        /// <summary>
        /// Filled by BeginProcessing as a list built with ToList, so every identity is resolved
        /// once; an unresolvable group throws before any pipeline record is handled.
        /// </summary>
        private IEnumerable<IGenericDirectoryObject> groups; 

        #region CmdLet process

        /// <summary>
        /// Removal phase for Replace; it runs fully before any group is added.
        /// </summary>
        void  _ProcessAddWithReplace(IGenericDirectoryObject target, IEnumerable<IControl> controls)
        {
            var arsConnection = GetConnection();
            var objCacheBuilder = GetContainer().Resolve<IObjectCacheBuilder>();
            var classFactory = GetContainer().Resolve<IClassFactory>();
            
            var getPreferences = ArsGetPreferences.Default; 
            // Rooting the search at the target and scoping it to memberOf makes the results the
            // objects that the target's memberOf values point to.
            getPreferences.Search.SearchRoot = IdentityParameter.FromDN(target.DN);
            getPreferences.Search.AttributeScopeQuery = "memberOf";

            var res = arsConnection.SearchForObjects(null, getPreferences);

          
            foreach(var item in res)
            {
                var cache = objCacheBuilder.FromDN(item.DN);

                // Each removal is confirmed on its own; a declined group keeps the target as a
                // member.
                if (base.ShouldProcess(item.DN, string.Format("Remove {0} from membership", target.DN)))
                {
                    cache.DeleteAttributeValue("member", target.DN);
                    cache.Save(controls);
                    // The wrapper is read after Save, so the status reflects the save just made.
                    var wr = classFactory.GetTop(cache);
                    if (wr.OperationStatus == OperationStatus.Pending)
                    {
                     string warning = string.Format (StringTable.WarningOperationWasSubmittedForApproval, item.DN, wr.OperationID);
                        WriteWarning(warning);
                    }
                }
            }

            // Adding runs even if every removal was declined.
            _ProcessAddNoReplace(target, controls);
        }

        void  _ProcessAddNoReplace(IGenericDirectoryObject target, IEnumerable<IControl> controls)
        {
            var classFactory = GetContainer().Resolve<IClassFactory>();
            var sessionVariables = GetContainer().Resolve<ISessionVariables>();

            // Where is lazy, so each confirmation prompt appears during the loop, interleaved with
            // the saves of earlier groups.
            var groupsToAdd = groups.Where(g => ShouldProcess(g.DN));


            foreach (var group in groupsToAdd)
            {
                var cache = group.Cache;
                var wrappedCache = classFactory.GetTop(cache);

                
                // Groups that already contain the target are skipped entirely: no save, no warning
                // and no output.
                if(!ObjectIsMemberOf(group.DN, target))
                {
                    if (target.Sid == null)
                        cache.AddAttributeValue("member", target.DN);
                    else     
                        cache.AddMember(string.Format("LDAP://<SID={0}>", target.Sid));

                    cache.Save(controls);

                    // These are overwritten per saved group, so after the loop they hold only the
                    // last group's operation.
                    sessionVariables.LastOperationID = wrappedCache.OperationID;
                    sessionVariables.LastOperationStatus = wrappedCache.OperationStatus;

                    if (wrappedCache.OperationStatus == OperationStatus.Pending)
                    {
                        var warning = string.Format(StringTable.WarningOperationWasSubmittedForApproval, group.DN,
                                                             wrappedCache.OperationID);
                        WriteWarning(warning);
                    }

                    // Only groups that were actually changed are written to the pipeline.
                    WriteObject(group);
                }
            }
        }


        protected override void BeginProcessing()
        {
            groups = GetObjectListForIdentities(Group);
        }


        protected override void ProcessRecord()
        {
            var target = GetObjectByIdentity(targetIdentity);
            // Controls are rebuilt for each record, so the Active Roles requirement check in
            // GetControls runs per record when Control is given.
            var controls = GetControls(Control);

            if (replace)
            {
                _ProcessAddWithReplace(target, controls);
                return;
            }

            _ProcessAddNoReplace(target, controls);
        }
        #endregion

    }
}
