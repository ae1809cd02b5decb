using Microsoft.Practices.Unity;
using System;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Holds the group settings shared by cmdlets that derive from it. Every value goes to
    /// Parameters, so it applies to all groups in one pipeline run.
    /// </summary>
    public class SetGroupBaseCmdlet : SetObjectBaseCmdlet
    {
        /// <summary>
        /// The Pre-Windows 2000 logon name of the group to modify.
        /// </summary>
        [Parameter]
        [Alias("san", "GroupName")]
        public string SamAccountName
        {
            set { Parameters.Set(ParameterId.SamAccountName, value); }
        }

        /// <summary>
        /// Specifies the account that should be listed 
        /// as the primary owner of the object the cmdlet creates.
        /// </summary>
        [Parameter]
        [Alias("PrimaryOwner")]
        public IdentityParameter ManagedBy
        {
            set { Parameters.Set(ParameterId.ManagedBy, value); }
        }

        /// <summary>
        /// Description of the object.
        /// </summary>
        [Parameter]
        public string Notes
        {
            set { Parameters.Set(ParameterId.Notes, value); }
        }

        /// <summary>
        /// E-mail address of the group.
        /// </summary>
        [Parameter]
        public string Email
        {
            set { Parameters.Set(ParameterId.Email, value); }
        }

        /// <summary>
        /// Specifies whether this group is a security group or a distribution group.
        /// If this parameter is omitted, the command creates security groups.
        /// </summary>
        [Parameter]
        public GroupType GroupType
        {
            // When omitted, NewGroupCmdlet supplies Security as the default in BeginProcessing.
            set { Parameters.Set(ParameterId.GroupType, value); }
        }

        /// <summary>
        /// Specifies the scope of the new group.
        /// If this parameter is omitted, the command creates global groups.
        /// </summary>
        [Parameter]
        public GroupScope GroupScope
        {
            // When omitted, NewGroupCmdlet supplies Global as the default in BeginProcessing.
            set { Parameters.Set(ParameterId.GroupScope, value); }
        }

        /// <summary>
        /// Sets whether or not to require Approval from designated primary owner to add objects to this group.
        /// When this property is enabled, 
        /// requests (with Approval from designated primary owner) from users, to join this group would be successful only if 
        /// the designated primary owner submits a request to add the requesting user to this group. 
        /// When this property is disabled, 
        /// requests from users,  to join this group would be successful immediately without Approval. 
        /// </summary>
        [Parameter]
        [Alias("RequirePrimaryOwnerApproval")]
        public bool RequireManagerApproval
        {
            set { Parameters.Set(ParameterId.RequireManagerApproval, value); }
        }

        /// <summary>
        /// Sets whether or not to require Approval from designated secondary owner to add objects to this group.
        /// When this property is enabled, 
        /// requests (with Approval from designated secondary owner) from users, to join this group would be successful only if 
        /// the designated secondary owner submits a request to add the requesting user to this group. 
        /// When this property is disabled, 
        /// requests from users,  to join this group would be successful immediately without Approval. 
        /// </summary>
        [Parameter]
        public bool RequireSecondaryOwnerApproval
        {
            set { Parameters.Set(ParameterId.RequireSecondaryOwnerApproval, value); }
        }

        /// <summary>
        /// Sets whether or not designated primary owner can add/remove members to/from this group.
        /// When this property is enabled, designated primary owner can add/remove members to/from this group.
        /// When this property is disabled, designated primary owner cannot add/remove members to/from this group.
        /// </summary>
        [Parameter]
        [Alias("PrimaryOwnerCanUpdateMembershipList")]
        public bool ManagerCanUpdateMembershipList
        {
            set { Parameters.Set(ParameterId.ManagerCanUpdateMembershipList, value); }
        }

        /// <summary>
        /// Sets whether or not designated secondary owners can add/remove members to/from this group.
        /// When this property is enabled, designated secondary owners can add/remove members to/from this group.
        /// When this property is disabled, designated secondary owners cannot add/remove members to/from this group.
        /// </summary>
        [Parameter]
        public bool SecondaryOwnersCanUpdateMembershipList
        {
            set { Parameters.Set(ParameterId.SecondaryOwnersCanUpdateMembershipList, value); }
        }

        /// <summary>
        /// Indicates whether or not the group is published.
        /// </summary>
        [Parameter]
        public bool Published
        {
            set { Parameters.Set(ParameterId.Published, value); }
        }
    }

    /// <summary>
    /// Creates a group object. Parent and name are per-record values; membership, keywords and
    /// owners are shared by every group created in the same pipeline run.
    /// </summary>
    [Cmdlet(VerbsCommon.New, "MELLEZOGroup", SupportsShouldProcess = true)]
    public class NewGroupCmdlet : SetGroupBaseCmdlet
    {
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [Alias("OrganizationalUnit", "OU", "Parent")]
        public IdentityParameter ParentContainer
        {
            // The getter never returns the bound value; the parent is read from Record by the
            // create command.
            get { return null; }
            // Stored per record so that piped input can place each group in a different container.
            set { Record.Set(ParameterId.ParentContainer, value); }
        }

        /// <summary>Specifies the group's common name. You can also refer
        /// to this property by its LDAP display name, cn.</summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [Alias("n")]
        [ValidateNotNullOrEmpty]
        public string Name
        {
            // Reads the current record's name, not a shared value.
            get { return (string)Record.Get(ParameterId.Name).Value; }
            set { Record.Set(ParameterId.Name, value); }
        }

        /// <summary>
        /// Specifies the member users, contacts, or groups of the group.
        /// </summary>
        [Parameter]
        public IdentityParameter[] Member
        {
            // The same member list is applied to every group created from one pipeline.
            set { Parameters.Set(ParameterId.Member, value); }
        }

        /// <summary>
        /// Keywords used for searching objects stored in the Directory.
        /// </summary>
        [Parameter]
        public String[] Keywords
        {
            set { Parameters.Set(ParameterId.Keywords, value); }
        }

        /// <summary>
        /// Specifies one or more users or groups that can manage the object 
        /// the cmdlet creates.
        /// </summary>
        [Parameter]
        public IdentityParameter[] SecondaryOwner
        {
            set { Parameters.Set(ParameterId.SecondaryOwner, value); }
        }

        /// <summary>
        /// The defaults below are set before Parameters are handed to the create command, so that
        /// command sees them together with the user's values.
        /// </summary>
        protected override void BeginProcessing()
        {
            Parameters.Set(ParameterId.Create, null);//we use key=create, value=null explicitly in order to pass a flag to server that object isn't created yet, but to be
            // Fixes the class to group; the Type key is not exposed as a parameter here.
            Parameters.Set(ParameterId.Type, "group");
            Parameters.Set(ParameterId.NamingProperty, "CN");

            //defaults
            SetDefaultValue(ParameterId.GroupType, GroupType.Security);
            // Matches the documented default scope of GroupScope.
            SetDefaultValue(ParameterId.GroupScope, GroupScope.Global);

            // Called after the defaults are in place; moving this call earlier would send
            // Parameters without them.
            GetContainer().Resolve<ICommand>("Object.Create").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.Create").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Create").EndProcessing();
        }
    }
}
