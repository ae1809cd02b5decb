using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    /// <summary>
    ///     Changes the owner or the permission inheritance of an object.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "MELLEZOObjectSecurity", SupportsShouldProcess = true)]
    public class SetObjectSecurityCmdlet : AdsiConnectionBasedCmdlet
    {
        private IdentityParameter _identity;

        private IdentityParameter _owner;
        private bool _removeRules;

        private SwitchParameter _lockInheritance;
        private SwitchParameter _unlockInheritance;

        /// <summary>
        ///     Specifies which object will be modify security.
        /// </summary>
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }

        /// <summary>
        ///     Specifies the account which will be the owner of the object.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "Owner")]
        public IdentityParameter Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        ///     Specifies that permission inheritance is to be blocked.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "Lock")]
        public SwitchParameter LockInheritance
        {
            get { return _lockInheritance; }
            set { _lockInheritance = value; }
        }

        /// <summary>
        ///     Specifies that permission inheritance is to be unblocked.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "Unlock")]
        public SwitchParameter UnlockInheritance
        {
            get { return _unlockInheritance; }
            set { _unlockInheritance = value; }
        }

        /// <summary>
        ///     Specifies whether or not to remove the inherited permissions when blocking inheritance.
        /// </summary>
        [Parameter(Mandatory = false, ParameterSetName = "Lock")]
        public SwitchParameter Remove
        {
            // Remove belongs only to the Lock set; in the other sets _removeRules keeps its
            // default false.
            get { return _removeRules; }
            set { _removeRules = value; }
        }

        /// <summary>
        ///     Processes the provided collection of itens and outputs all 
        ///     the object found in the directory.
        /// </summary>
        protected override void ProcessRecord()
        {
            var conn = GetConnection();

            var obj = conn.GetObject(_identity);
            if (obj == null)
            {
                // Execution relies on this call throwing, because obj is used below without
                // another null check.
                CommonExceptionHelpers.ThrowOnInvalidIdentity(_identity.Value);
            }

            string message;
            // Each parameter set has one mandatory parameter that names it, and the switch
            // dispatches on the set name. There is no default branch.
            switch (ParameterSetName)
            {
                case "Owner":
                    var newOwner = conn.GetObject<ArsSecurityPrincipalObject>(_owner);
                    if (newOwner == null)
                    {
                        // Execution relies on this call throwing, because newOwner is used
                        // immediately after this check.
                        CommonExceptionHelpers.ThrowOnInvalidIdentity(_owner.Value);
                    }

                    message = string.Format("Set owner = {0}", newOwner.AccountName);

                    if (ShouldProcess(obj.DN, message))
                    {
                        obj.Security.Owner = newOwner;
                        obj.CommitChanges();

                        var nenv = GetEnvironment();
                        // Output is the new owner object, not the object whose owner was changed.
                        nenv.HostServices.WriteObject(nenv.ObjectBuilder.Build(newOwner.DN));
                    }

                    break;

                case "Lock":
                    // Without -Remove the inherited permissions are kept as copies; with it they
                    // are removed, as the two messages state.
                    message = _removeRules
                        ? "Block permission inheritance and remove inherited permissions"
                        : "Block permission inheritance and copy inherited permissions";

                    if (ShouldProcess(obj.DN, message))
                    {
                        obj.Security.LockPermissionInheritance(_removeRules);
                        obj.CommitChanges();
                    }

                    break;

                case "Unlock":
                    message = "Unblock permission inheritance";

                    if (ShouldProcess(obj.DN, message))
                    {
                        obj.Security.UnlockPermissionInheritance();
                        obj.CommitChanges();
                    }

                    break;
            }
        }
    }
}
