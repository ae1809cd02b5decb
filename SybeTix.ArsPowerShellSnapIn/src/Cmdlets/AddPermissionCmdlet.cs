using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Management.Automation;
using System.Security.AccessControl;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    /// <summary>
    ///     Adds permissions to the access control list (ACL) of the specified object.
    /// </summary>
    [Cmdlet(VerbsCommon.Add, "MELLEZOPermission", SupportsShouldProcess = true)]
    public class AddPermissionCmdlet : AceManipulationBase
    {
        private IdentityParameter[] _accounts;
        private readonly ArsPermissionParameters _parameters;
        private ArsPermission _inputPermission;

        public AddPermissionCmdlet()
        {
            // Rights starts at zero so that BeginProcessing can tell whether any of -Rights,
            // -ExtendedRight or -ValidatedWrite supplied a right.
            _parameters = new ArsPermissionParameters
            {
                Rights = default(ActiveDirectoryRights)
            };
        }

        /// <summary>
        ///     Specifies the object to which permissions are to be added.
        /// </summary>
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Default")]
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Copy")]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            get { return TargetIdentity; }
            set { TargetIdentity = value; }
        }

        /// <summary>
        ///     Specifies a complete permission, with all four parts of permission.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipeline = true, ParameterSetName = "Copy")]
        [ValidateNotNullOrEmpty]
        public ArsPermission InputPermission
        {
            get { return _inputPermission; }
            set { _inputPermission = value; }
        }

        /// <summary>
        ///     Specifies the accounts to which the permission applies.
        /// </summary>
        [Parameter(Mandatory = true, ParameterSetName = "Default")]
        [ValidateNotNullOrEmpty]
        public IdentityParameter[] Account
        {
            get { return _accounts; }
            set { _accounts = value; }
        }

        /// <summary>
        ///     Specifies the rights granted by this permission.
        /// </summary>
        [Parameter(ParameterSetName = "Default")]
        public ActiveDirectoryRights Rights
        {
            get { return _parameters.Rights; }
            set { _parameters.Rights = value; }
        }

        /// <summary>
        ///     Specifies that this permission will deny rights.
        /// </summary>
        [Parameter(ParameterSetName = "Default")]
        public SwitchParameter Deny
        {
            get { return _parameters.Type == AccessControlType.Deny; }
            set { _parameters.Type = value ? AccessControlType.Deny : AccessControlType.Allow; }
        }

        /// <summary>
        ///     Specifies how the permissions will be inherited by other objects.
        /// </summary>
        [Parameter(ParameterSetName = "Default")]
        public ArsSecurityInheritance ApplyTo
        {
            get { return _parameters.ApplyTo; }
            set { _parameters.ApplyTo = value; }
        }

        /// <summary>
        ///     Fills internal parameter set with the Properties list
        ///     from the corresponding cmdlet parameter
        /// </summary>
        private void _InitProperties()
        {
            // Null means the switch was not given; an empty list only warns and leaves the
            // parameter unset.
            if (PropertyList != null)
            {
                if (PropertyList.Count > 0)
                {
                    _parameters.Properties = PropertyList;
                }
                else
                {
                    WriteWarning("No valid properties specified. Skip -Property switch.");
                }
            }

            if (PropertySetList != null)
            {
                if (PropertySetList.Count > 0)
                {
                    _parameters.PropertySets = PropertySetList;
                }
                else
                {
                    WriteWarning("No valid property sets specified. Skip -PropertySet switch.");
                }
            }
        }

        /// <summary>
        ///     Fills internal parameter set with the extended right list
        ///     from the corresponding cmdlet parameter
        /// </summary>
        private void _InitExtendedRights()
        {
            if (ExtendedRightList != null)
            {
                if (ExtendedRightList.Count > 0)
                {
                    _parameters.ExtendedRights = ExtendedRightList;
                    // Listed extended rights only take effect with the ExtendedRight bit, and
                    // adding it also makes Rights nonzero for the check in BeginProcessing.
                    _parameters.Rights |= ActiveDirectoryRights.ExtendedRight;
                }
                else
                {
                    WriteWarning("No valid extended rights specified. Skip -ExtendedRight switch.");
                }
            }
        }

        /// <summary>
        ///     Fills internal parameter set with the details of
        ///     validated writes from the corresponding cmdlet parameter
        /// </summary>
        private void _InitValidatedWrites()
        {
            if (ValidatedWriteList != null)
            {
                if (ValidatedWriteList.Count > 0)
                {
                    _parameters.ValidatedWrites = ValidatedWriteList;
                    // Validated writes need the Self bit. As with extended rights, supplying them
                    // alone is enough to pass the Rights check.
                    _parameters.Rights |= ActiveDirectoryRights.Self;
                }
                else
                {
                    WriteWarning("No valid validated writes specified. Skip -ValidatedWrite switch.");
                }
            }
        }

        /// <summary>
        ///     Fills internal parameter set with the details of
        ///     child object types from the corresponding cmdlet parameter
        /// </summary>
        private void _InitChildTypes()
        {
            if (ChildList != null)
            {
                if (ChildList.Count > 0)
                {
                    _parameters.ChildTypes = ChildList;
                }
                else
                {
                    WriteWarning("No valid child types specified. Skip -ChildType switch.");
                }
            }
        }

        /// <summary>
        ///     Fills internal parameter set with the details of
        ///     apply to types from the corresponding cmdlet parameter
        /// </summary>
        private void _InitApplyToTypes()
        {
            if (ApplyToTypeList != null)
            {
                if (ApplyToTypeList.Count > 0)
                {
                    _parameters.ApplyToTypes = ApplyToTypeList;
                }
                else
                {
                    WriteWarning("No valid apply to types specified. Skip -ApplyToType switch.");
                }
            }
        }

        /// <summary>
        ///     Fills internal parameter set with the referred by input
        ///     security principals objects.
        /// </summary>
        private void _InitAccounts()
        {
            var conn = GetConnection();

            if (_accounts == null)
            {
                return;
            }

            // collect whose objects in lists
            var principals = new List<ArsSecurityPrincipalObject>();
            foreach (var input in _accounts)
            {
                var found = conn.GetObject<ArsSecurityPrincipalObject>(input);
                if (found == null)
                {
                    WriteWarning(string.Format("Can't lookup account for identity: '{0}'", input.Value));
                    continue;
                }

                var account = found as ArsSecurityPrincipalObject;
                if (account == null)
                {
                    WriteWarning(string.Format("'{0}' is not valid account object", found.CanonicalName));
                    continue;
                }

                principals.Add(account);
            }

            // Identities that cannot be resolved are skipped with a warning; if none resolve,
            // Accounts is left unset.
            if (principals.Count > 0)
            {
                _parameters.Accounts = principals;
            }
            else
            {
                WriteWarning("No valid accounts specified. Searching permissions for all accounts.");
            }
        }

        /// <summary>
        ///     Prepares the cmdlet for operation.
        /// </summary>
        protected override void BeginProcessing()
        {
            // The Copy set takes the whole permission from InputPermission, so none of the setup
            // below runs for it, including base.BeginProcessing.
            if (ParameterSetName != "Default")
            {
                return;
            }

            base.BeginProcessing();

            // The init steps that add bits to Rights must run before the zero check below.
            _InitAccounts();
            _InitProperties();
            _InitExtendedRights();
            _InitValidatedWrites();
            _InitChildTypes();
            _InitApplyToTypes();

            // A zero value throws once, before any record is processed, so nothing is changed for
            // any input object.
            if (Rights == 0)
            {
                throw new Exception("At least one of these parameters must be supplied: -Rights, -ValidatedWrite, -ExtendedRight");
            }        
        }

        /// <summary>
        ///     Processes the provided collection of itens and outputs all 
        ///     the object found in the directory.
        /// </summary>
        protected override void ProcessRecord()
        {
            var conn = GetConnection();

            var lookup = conn.GetObject(TargetIdentity);
            if (lookup == null)
            {
                WriteWarning(string.Format("Can't lookup object for identity: {0}", TargetIdentity.Value));
                return;
            }

            WriteVerbose(string.Format("GetAttributeValue-MELLEZOPermission: Process '{0}'", lookup.CanonicalName));

            var security = lookup.Security;
            if (security == null)
            {
                // A missing security descriptor is a non-terminating error, so other input objects
                // are still processed.
                var error = new ErrorRecord(new Exception(string.Format("Can't access object security descriptor: '{0}'", lookup.Path)), null, ErrorCategory.PermissionDenied, lookup);
                WriteError(error);
                return;
            }

            if (ParameterSetName == "Default")
            {
                // The new entries are written to output before ShouldProcess, so -WhatIf still
                // shows what would be added.
                var aces = security.CreateAces(_parameters);
                foreach (var entry in aces)
                {
                    WriteObject(entry);
                }

                if (ShouldProcess(lookup.CanonicalName))
                {
                    foreach (var entry in aces)
                    {
                        security.AddPermission(entry);
                    }

                    // Changes are committed once, after all entries are added, so all of them are
                    // written in a single commit.
                    lookup.CommitChanges();
                }
            }
            else
            {
                // The input permission is echoed before ShouldProcess, matching the Default set.
                WriteObject(_inputPermission);

                if (ShouldProcess(lookup.CanonicalName))
                {
                    security.AddPermission(_inputPermission);
                    lookup.CommitChanges();
                }
            }
        }
    }
}
