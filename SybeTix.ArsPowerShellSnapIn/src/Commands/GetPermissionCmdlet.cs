/*
 * Defines a PowerShell cmdlet that lists the access-control permissions on directory objects,
 * filtered by the switches and lists the caller supplies. Most parameters write straight into a
 * single shared ArsPermissionFilter, and the lists inherited from AceManipulationBase are copied
 * into that filter once in BeginProcessing. ProcessRecord then runs for each piped identity: it
 * resolves the object, reads its security descriptor, asks it for the permissions that match the
 * filter, and writes each match to the pipeline. Because the filter is built once, every identity
 * in one pipeline is searched with the same criteria.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Management.Automation;
using System.Security.AccessControl;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOPermission")]
    public class GetPermissionCmdlet : AceManipulationBase
    {
        /// <summary>
        /// Every switch and list below is stored in this filter rather than in fields, so the
        /// filter holds the full search criteria that sec.GetPermissions receives.
        /// </summary>
        readonly ArsPermissionFilter _filter = new ArsPermissionFilter();
        /// <summary>
        /// The identities exactly as bound; they are resolved to principal objects only in
        /// _LookupAccounts.
        /// </summary>
        private IdentityParameter[] _accounts;

        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        [ValidateNotNullOrEmpty]
        public IdentityParameter Identity
        {
            // Backed by the inherited TargetIdentity, which ProcessRecord reads for each pipeline
            // record.
            get { return TargetIdentity; }
            set { TargetIdentity = value; }
        }

        [Parameter]
        public SwitchParameter Inherited
        {
            get { return _filter.IncludeInherited; }
            set { _filter.IncludeInherited = value; }
        }

        [Parameter]
        public SwitchParameter SchemaDefault
        {
            get { return _filter.IncludeSchemaDefault; }
            set { _filter.IncludeSchemaDefault = value; }
        }

        [Parameter]
        public SwitchParameter UseTokenGroups
        {
            get { return _filter.UseTokenGroups; }
            set { _filter.UseTokenGroups = value; }
        }

        [Parameter]
        public SwitchParameter UseExtendedMatch
        {
            // The filter stores the opposite flag, so -UseExtendedMatch sets UseExactMatch to
            // false and reading it returns the negation.
            get { return !_filter.UseExactMatch; }
            set { _filter.UseExactMatch = !value; }
        }

        [Parameter]
        public SwitchParameter Allow
        {
            get
            {
                // AccessControlType is nullable; while neither -Allow nor -Deny has been bound it
                // stays null and this getter reports false.
                if (_filter.AccessControlType == null)
                    return false;

                return _filter.AccessControlType.Value == AccessControlType.Allow;
            }
            // Binding this switch restricts the filter to Allow entries; -Deny writes the same
            // filter property.
            set { _filter.AccessControlType = AccessControlType.Allow; }
        }

        [Parameter]
        public SwitchParameter Deny
        {
            get
            {
                if (_filter.AccessControlType == null)
                    return false;

                return _filter.AccessControlType.Value == AccessControlType.Deny;
            }
            set { _filter.AccessControlType = AccessControlType.Deny; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public ArsSecurityInheritance[] ApplyTo
        {
            get { return _filter.ApplyTo; }
            set { _filter.ApplyTo = value; }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public ActiveDirectoryRights Rights
        {
            get { return _filter.Rights; }
            set { _filter.Rights = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        public IdentityParameter[] Account
        {
            get { return _accounts; }
            set { _accounts = value; }
        }

        /// <summary>
        /// Resolves each -Account identity to a security principal; identities that cannot be found
        /// or are not principals are warned about and skipped rather than failing the command.
        /// </summary>
        private void _LookupAccounts()
        {
            ArsConnection connection = GetConnection();

            // Without -Account, the filter's Accounts is left untouched and permissions are
            // searched for every account.
            if (_accounts == null)
            {
                return;
            }

            var foundAccountList = new List<ArsSecurityPrincipalObject>();

            foreach (IdentityParameter account in _accounts)
            {
                LegacyDirectoryObject ldo = connection.GetObject<ArsSecurityPrincipalObject>(account);
                if (ldo == null)
                {
                    WriteWarning(string.Format("Can't lookup account for identity: '{0}'", account.Value));
                    continue;
                }
                // GetObject can return a directory object that is not a principal, so the cast is
                // checked before it is added.
                var ldoSec = ldo as ArsSecurityPrincipalObject;
                if (ldoSec == null)
                {
                    WriteWarning(string.Format("'{0}' is not valid account object", ldo.CanonicalName));
                    continue;
                }
                foundAccountList.Add(ldoSec);
            }
            // If every identity failed to resolve, Accounts is not set, so the search widens to
            // all accounts instead of returning nothing.
            if (foundAccountList.Count > 0)
            {
                _filter.Accounts = foundAccountList;
            }
            else
            {
                WriteWarning("No valid accounts specified. Searching permissions for all accounts.");
            }
        }
        /// <summary>
        /// -AllProperties takes precedence; the individual -Property and -PropertySet lists are
        /// only used when it is absent.
        /// </summary>
        private void _InitProperties()
        {
            if (AllProperties)
            {
                _filter.AllProperties = true;
            }
            else
            {
                // A null list means the switch was not given; an empty list means it was given but
                // nothing resolved, which only produces a warning.
                if (PropertyList != null)
                {
                    if (PropertyList.Count > 0)
                    {
                        _filter.Properties = PropertyList;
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
                        _filter.PropertySets = PropertySetList;
                    }
                    else
                    {
                        WriteWarning("No valid property sets specified. Skip -PropertySet switch.");
                    }
                }
            }
        }
        /// <summary>
        /// Extended rights are stored under the ExtendedRight access bit, so that bit is ORed into
        /// Rights whenever extended rights are requested; for example, -Rights ReadProperty with
        /// -ExtendedRight becomes ReadProperty | ExtendedRight.
        /// </summary>
        private void _InitExtendedRights()
        {
            if (AllExtendedRights)
            {
                _filter.AllExtendedRights = true;
                _filter.Rights |= ActiveDirectoryRights.ExtendedRight;
            }
            else
            {
                if (ExtendedRightList != null)
                {
                    if (ExtendedRightList.Count > 0)
                    {
                        _filter.ExtendedRights = ExtendedRightList;
                        _filter.Rights |= ActiveDirectoryRights.ExtendedRight;
                    }
                    else
                    {
                        WriteWarning("No valid extended rights specified. Skip -ExtendedRight switch.");
                    }
                }
            }
        }
        /// <summary>
        /// Validated writes are carried by the Self access bit, so Self is ORed into Rights the
        /// same way extended rights add ExtendedRight.
        /// </summary>
        private void _InitValidatedWrites()
        {
            if (AllValidatedWrites)
            {
                _filter.AllValidatedWrites = true;
                _filter.Rights |= ActiveDirectoryRights.Self;
            }
            else
            {
                if (ValidatedWriteList != null)
                {
                    if (ValidatedWriteList.Count > 0)
                    {
                        _filter.ValidatedWrites = ValidatedWriteList;
                        _filter.Rights |= ActiveDirectoryRights.Self;
                    }
                    else
                    {
                        WriteWarning("No valid validated writes specified. Skip -ValidatedWrite switch.");
                    }
                }
            }
        }
        /// <summary>
        /// An "all" switch overrides the matching list, the same pattern as the property helpers
        /// above.
        /// </summary>
        private void _InitChildTypes()
        {
            if (AllChildTypes)
            {
                _filter.AllChildTypes = true;
            }
            else
            {
                if (ChildList != null)
                {
                    if (ChildList.Count > 0)
                    {
                        _filter.ChildTypes = ChildList;
                    }
                    else
                    {
                        WriteWarning("No valid child types specified. Skip -ChildType switch.");
                    }
                }
            }
        }
        private void _InitApplyToTypes()
        {
            if (AllApplyToTypes)
            {
                _filter.AllTypes = true;
            }
            else
            {
                if (ApplyToTypeList != null)
                {
                    if (ApplyToTypeList.Count > 0)
                    {
                        _filter.ApplyToTypes = ApplyToTypeList;
                    }
                    else
                    {
                        WriteWarning("No valid apply to types specified. Skip -ApplyToType switch.");
                    }
                }
            }
        }

        /// <summary>
        /// Runs once before any pipeline input, so the filter is complete before the first
        /// ProcessRecord call; base.BeginProcessing runs first, ahead of the inherited lists these
        /// helpers read.
        /// </summary>
        protected override void BeginProcessing()
        {
            base.BeginProcessing();
            _LookupAccounts();
            _InitProperties();
            _InitExtendedRights();
            _InitValidatedWrites();
            _InitChildTypes();
            _InitApplyToTypes();
        }

        protected override void ProcessRecord()
        {
            // find AD-object
            ArsConnection connection = GetConnection();
            // Runs once for each piped identity; an identity that does not resolve only warns and
            // returns, so the remaining pipeline input is still processed.
            LegacyDirectoryObject ldo = connection.GetObject(TargetIdentity);
            if (ldo == null)
            {
                WriteWarning(string.Format("Can't lookup object for identity: {0}", TargetIdentity.Value));
                return;
            }
            WriteVerbose(string.Format("GetAttributeValue-MELLEZOPermission: Process '{0}'", ldo.CanonicalName));
            // get object security
            ArsObjectSecurity sec = ldo.Security;
            // A null descriptor is reported as a non-terminating PermissionDenied error carrying
            // the object, and processing moves on to the next record.
            if (sec == null)
            {
                var errorRecord = new ErrorRecord(
                    new Exception(string.Format("Can't access object security descriptor: '{0}'", ldo.Path)),
                    null, ErrorCategory.PermissionDenied, ldo);
                WriteError(errorRecord);
                return;
            }
            // search permissions
            ArsPermissionCollection permissions = sec.GetPermissions(_filter);
            // The coloured header goes straight to the host UI, not the pipeline; hosts without a
            // console raise HostException, which is ignored so the permission objects are still
            // written.
            try
            {
                if (permissions.Count > 0)
                {
                    Host.UI.WriteLine(System.ConsoleColor.Green, Host.UI.RawUI.BackgroundColor, string.Format("Permissions for: {0}", ldo.CanonicalName));
                }
            }
            catch (System.Management.Automation.Host.HostException)
            {
                // inconsistent output (not a console)
            }


            foreach (ArsPermission permission in permissions)
            {
                WriteObject(permission);
            }
            // The reminder is written once for each processed object whenever neither inherited
            // nor schema-default permissions were requested.
            if (!_filter.IncludeInherited && !_filter.IncludeSchemaDefault)
            {
                WriteWarning("Only explicit permissions were displayed. To display inherited and AD default permissions use -Inherited and -SchemaDefault switches respectively.");
            }
        }
    }
}
