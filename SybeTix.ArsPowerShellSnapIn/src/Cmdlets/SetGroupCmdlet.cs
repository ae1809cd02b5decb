using System;
using System.DirectoryServices;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.Cmdlets;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    /// <summary>
    ///     Changes settings of a group.
    /// </summary>
    public class GroupBasedCmdlet : AdsiPropertyCacheBasedCmdlet
    {
        /// <summary>
        ///     Specifies the Security Accounts Manager account name of the group.
        /// </summary>
        [Alias("san", "GroupName")]
        [Parameter]
        public string SamAccountName
        {
            get { return (string) GetPropertyValue("sAMAccountName"); }
            set { SetPropertyValue("sAMAccountName", value, true); }
        }
    }

    /// <summary>
    ///     Changes settings of a group.  
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "MELLEZOGroup", SupportsShouldProcess = true)]
    public class SetGroupCmdlet : GroupBasedCmdlet
    {
        private IdentityParameter _identity;
        private IdentityParameter _managedByIdentity;
        private GroupType _groupType;
        private GroupScope _groupScope;

        /// <summary>
        ///     Specifies the identity of the group to modify. 
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)]
        public IdentityParameter Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }

        /// <summary>
        ///     Specifies the person or group designated to manage the group.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public IdentityParameter ManagedBy
        {
            get { return _managedByIdentity; }
            set { _managedByIdentity = value; }
        }

        /// <summary>
        ///     Specifies notes for the group object.
        /// </summary>
        [Parameter]
        public string Notes
        {
            get { return (string) GetPropertyValue("info"); }
            set { SetPropertyValue("info", value, true); }
        }

        /// <summary>
        ///     Specifies the email address of the security group.
        /// </summary>
        [Parameter]
        public string Email
        {
            get { return (string) GetPropertyValue("mail"); }
            set { SetPropertyValue("mail", value, true); }
        }

        /// <summary>
        ///     Specifies the type of the security group.
        /// </summary>
        [Parameter]
        public GroupType GroupType
        {
            get { return _groupType; }
            set { _groupType = value; }
        }

        /// <summary>
        ///     Specifies the scope of the security group.
        /// </summary>
        [Parameter]
        public GroupScope GroupScope
        {
            get { return _groupScope; }
            set { _groupScope = value; }
        }

        /// <summary>
        ///     Processes the provided collection of itens and outputs all 
        ///     the object found in the directory.
        /// </summary>
        protected override void ProcessRecord()
        {
            var conn = GetConnection();

            var group = conn.GetObject<LegacyGroupObject>(Identity, "group");
            if (group == null)
            {
                // Execution relies on this call throwing, because group is used below without
                // another null check.
                CommonExceptionHelpers.ThrowOnInvalidIdentity(Identity.Value);
            }

            var targetObjectDN = group.DN;
            // Under -WhatIf processing stops here, so the scope checks below never run.
            if (ShouldProcess(targetObjectDN) == false)
            {
                return;
            }

            // A direct change between Global and DomainLocal scope is rejected before anything is
            // written to the group.
            if (group.GroupScope == GroupScope.Global && GroupScope == GroupScope.DomainLocal)
            {
                throw new Exception("Can't change group scope from Global to DomainLocal.");
            }

            if (group.GroupScope == GroupScope.DomainLocal && GroupScope == GroupScope.Global)
            {
                throw new Exception("Can't change group scope from Domain Local to Global.");
            }

            group.GroupType = _groupType;
            group.GroupScope = _groupScope;

            if (_managedByIdentity != null)
            {
                var managedByObj = conn.GetObject<ArsSecurityPrincipalObject>(_managedByIdentity);
                if (managedByObj == null)
                {
                    CommonExceptionHelpers.ThrowOnInvalidIdentity(_managedByIdentity.Value);
                }

                // managedBy goes through the property cache, so UpdateAttributes writes it
                // together with the other cached parameters.
                SetPropertyValue("managedBy", managedByObj.DN, true);
            }

            // This must come after managedBy is cached, or that value is not copied onto the entry
            // before the commit.
            UpdateAttributes(group.DirectoryEntry, false);

            // CommitObject reports failure as returned text instead of throwing; null means the
            // commit succeeded.
            var error = CommitObject(group.DirectoryEntry);
            if (error == null)
            {
                var env = GetEnvironment();

                env.HostServices.WriteObject(env.ObjectBuilder.Build(group.DN));
            }
            else
            {
                WriteWarning(error);
            }
        }
    }
}
