using System;
using System.DirectoryServices;
using System.Collections.Generic;
using System.Management.Automation;
using System.Management.Automation.Host;

using SybeTix.ArsPowerShellSnapIn.Data;
using System.Security.AccessControl;


namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
	/// <summary>
	/// Gets permissions of the specified object.
	/// </summary>
	[
	Cmdlet(VerbsCommon.Get, "MELLEZOPermission")
	]
	public class GetPermissionCmdlet : AceManipulationBase
	{
		/// <summary>
		/// Contains permission manipulation parameters passed to command-let.
		/// </summary>
		private readonly ArsPermissionFilter _filter = new ArsPermissionFilter();

		/// <summary>
		/// Identifies target object for permission manipulation.
		/// </summary>
		[
		ValidateNotNullOrEmpty,
		Parameter(Position = 0, Mandatory = true, ValueFromPipeline = true)
		]
		public IdentityParameter Identity
		{
			// The identity is stored on the base class as TargetIdentity, which ProcessRecord
			// reads.
			get { return this.TargetIdentity; }
			set { this.TargetIdentity = value; }
		}

		/// <summary>
		/// Specifies if inherited permissions should be examined during the operation.
		/// </summary>
		[
		Parameter()
		]
		public SwitchParameter Inherited
		{
			get { return this._filter.IncludeInherited; }
			set { this._filter.IncludeInherited = value; }
		}

		/// <summary>
		/// Specifies if schema default permissions should be examined during the operation.
		/// </summary>
		[
		Parameter()
		]
		public SwitchParameter SchemaDefault
		{
			get { return this._filter.IncludeSchemaDefault; }
			set { this._filter.IncludeSchemaDefault = value; }
		}

		/// <summary>
		/// Specifies if token groups should be used while evaluating permissions.
		/// </summary>
		[
		Parameter()
		]
		public SwitchParameter UseTokenGroups
		{
			get { return this._filter.UseTokenGroups; }
			set { this._filter.UseTokenGroups = value; }
		}

		/// <summary>
		/// Specifies if permissions should be matched in extended rather than exact mode.
		/// </summary>
		[
		Parameter()
		]
		public SwitchParameter UseExtendedMatch
		{
			// This switch is the negation of the filter's UseExactMatch, so turning it on disables
			// exact matching.
			get { return !this._filter.UseExactMatch; }
			set { this._filter.UseExactMatch = !value; }
		}

		/// <summary>
		/// Specifies that we mean permissions with Allow AccessControlType.
		/// </summary>
		[
		Parameter()
		]
		public SwitchParameter Allow
		{
			get
			{
				// The getter reports true only when the filter currently holds Allow. Because
				// Allow and Deny share one field, whichever setter runs last decides the filter.
				return this._filter.AccessControlType != null &&
					this._filter.AccessControlType.Value == AccessControlType.Allow;
			}

			set { this._filter.AccessControlType = AccessControlType.Allow; }
		}

		/// <summary>
		/// Specifies that we mean permissions with Deny AccessControlType.
		/// </summary>
		[
		Parameter()
		]
		public SwitchParameter Deny
		{
			get
			{
				return this._filter.AccessControlType != null &&
					this._filter.AccessControlType.Value == AccessControlType.Deny;
			}

			set { this._filter.AccessControlType = AccessControlType.Deny; }
		}

		/// <summary>
		/// Specifies the inheritance scopes of permissions to process.
		/// </summary>
		[
		ValidateNotNullOrEmpty,
		Parameter()
		]
		public ArsSecurityInheritance[] ApplyTo
		{
			get { return this._filter.ApplyTo; }
			set { this._filter.ApplyTo = value; }
		}

		/// <summary>
		/// Specifies mask of access rights to process.
		/// </summary>
		[
		ValidateNotNullOrEmpty,
		Parameter()
		]
		public ActiveDirectoryRights Rights
		{
			get { return this._filter.Rights; }
			set { this._filter.Rights = value; }
		}

		Data.IdentityParameter[] _accounts;

		/// <summary>
		/// Specifies accounts permissions of which should be processed. 
		/// If none of the specified accounts can be resolved, permissions for all accounts are processed.
		/// </summary>
		[
		Parameter(),
		ValidateNotNullOrEmpty
		]
		public Data.IdentityParameter[] Account
		{
			get { return this._accounts; }
			set { this._accounts = value; }
		}

		/// <summary>
		/// Builds the account list for the filter. Accounts that cannot be resolved, or that are
		/// not security principals, are warned about and skipped. If none remain, the filter's
		/// Accounts is left unset, so every account is matched.
		/// </summary>
		private void _LookupAccounts()
		{
			Data.ArsConnection ars = this.GetConnection();
			if (this._accounts == null)
				return;

			List<Data.ArsSecurityPrincipalObject> ids = new List<Data.ArsSecurityPrincipalObject>();

			foreach (Data.IdentityParameter identity in this._accounts)
			{
				Data.LegacyDirectoryObject obj = ars.GetObject<Data.ArsSecurityPrincipalObject>(identity);
				if (obj == null)
				{
					this.WriteWarning(string.Format("Can't lookup account for identity: '{0}'", identity.Value));
					continue;
				}

				Data.ArsSecurityPrincipalObject account = obj as Data.ArsSecurityPrincipalObject;
				if (account == null)
				{
					this.WriteWarning(string.Format("'{0}' is not valid account object", obj.CanonicalName));
					continue;
				}

				ids.Add(account);
			}

			if (ids.Count > 0)
			{
				this._filter.Accounts = ids;
				return;
			}

			this.WriteWarning("No valid accounts specified. Searching permissions for all accounts.");
		}

		private void _InitProperties()
		{
			// AllProperties takes precedence over -Property and -PropertySet, which are then
			// ignored.
			if (this.AllProperties)
			{
				this._filter.AllProperties = true;
				return;
			}

			if (this.PropertyList != null)
			{
				// An empty list produces a warning and leaves the filter unrestricted for
				// properties rather than matching nothing.
				if (this.PropertyList.Count > 0)
					this._filter.Properties = this.PropertyList;
				else
					this.WriteWarning("No valid properties specified. Skip -Property switch.");
			}

			if (this.PropertySetList != null)
			{
				if (this.PropertySetList.Count > 0)
					this._filter.PropertySets = this.PropertySetList;
				else
					this.WriteWarning("No valid property sets specified. Skip -PropertySet switch.");
			}

			return;
		}

		private void _InitExtendedRights()
		{
			// Selecting extended rights also adds ExtendedRight to the rights mask, so matching
			// ACEs must carry that bit. For example, -Rights ReadProperty becomes ReadProperty |
			// ExtendedRight.
			if (this.AllExtendedRights)
			{
				this._filter.AllExtendedRights = true;
				this._filter.Rights |= ActiveDirectoryRights.ExtendedRight;
				return;
			}

			if (this.ExtendedRightList != null)
			{
				if (this.ExtendedRightList.Count != 0)
				{
					this._filter.ExtendedRights = this.ExtendedRightList;
					this._filter.Rights |= ActiveDirectoryRights.ExtendedRight;
				}
				else
					this.WriteWarning("No valid extended rights specified. Skip -ExtendedRight switch.");
			}

			return;
		}

		private void _InitValidatedWrites()
		{
			// Validated writes are checked through the Self right, so it is added to the rights
			// mask in the same way as ExtendedRight above.
			if (this.AllValidatedWrites)
			{
				this._filter.AllValidatedWrites = true;
				this._filter.Rights |= ActiveDirectoryRights.Self;
				return;
			}

			if (this.ValidatedWriteList != null)
			{
				if (this.ValidatedWriteList.Count != 0)
				{
					this._filter.ValidatedWrites = this.ValidatedWriteList;
					this._filter.Rights |= ActiveDirectoryRights.Self;
				}
				else
					this.WriteWarning("No valid validated writes specified. Skip -ValidatedWrite switch.");
			}

			return;
		}

		private void _InitChildTypes()
		{
			// AllChildTypes takes precedence over an explicit child-type list.
			if (this.AllChildTypes)
			{
				this._filter.AllChildTypes = true;
				return;
			}

			if (this.ChildList != null)
			{
				if (this.ChildList.Count != 0)
					this._filter.ChildTypes = this.ChildList;
				else
					this.WriteWarning("No valid child types specified. Skip -ChildType switch.");
			}

			return;
		}

		private void _InitApplyToTypes()
		{
			// AllApplyToTypes takes precedence over an explicit apply-to type list.
			if (this.AllApplyToTypes)
			{
				this._filter.AllTypes = true;
				return;
			}

			if (this.ApplyToTypeList != null)
			{
				if (this.ApplyToTypeList.Count != 0)
					this._filter.ApplyToTypes = this.ApplyToTypeList;
				else
					this.WriteWarning("No valid apply to types specified. Skip -ApplyToType switch.");
			}

			return;
		}

		/// <summary>
		/// Initializes the items in the resulting filter condition taken from the cmdlet parameters.
		/// </summary>
		protected override void BeginProcessing()
		{
			// The filter is built once here and reused for every object piped into ProcessRecord.
			// Account lookup warnings therefore appear only once per invocation.
			base.BeginProcessing();

			this._LookupAccounts();
			this._InitProperties();
			this._InitExtendedRights();
			this._InitValidatedWrites();
			this._InitChildTypes();
			this._InitApplyToTypes();
		}

		/// <summary>
		/// Processes the items in the resulting filter condition.
		/// </summary>
		protected override void ProcessRecord()
		{
			Data.ArsConnection ars = this.GetConnection();
			LegacyDirectoryObject obj = ars.GetObject(this.TargetIdentity);
			if (obj == null)
			{
				this.WriteWarning(string.Format("Can't lookup object for identity: {0}", this.TargetIdentity.Value));
				return;
			}
			this.WriteVerbose(string.Format("GetAttributeValue-MELLEZOPermission: Process '{0}'", obj.CanonicalName));

			ArsObjectSecurity security = obj.Security;
			// An unreadable security descriptor is reported with the PermissionDenied category,
			// and the cmdlet moves on to the next pipeline item.
			if (security == null)
			{
				ErrorRecord error = new ErrorRecord(
					new Exception(string.Format("Can't access object security descriptor: '{0}'", obj.Path)),
					null,
					ErrorCategory.PermissionDenied, 
					obj
				);
				this.WriteError(error);
				return;
			}

			ArsPermissionCollection perms = security.GetPermissions(this._filter);

			// Hosts that cannot write colored output throw HostException. Only the header is
			// skipped, and the permissions are still written to the pipeline.
			try
			{
				if (perms.Count > 0)
					this.Host.UI.WriteLine(
						ConsoleColor.Green,
						this.Host.UI.RawUI.BackgroundColor, string.Format("Permissions for: {0}", obj.CanonicalName));
			}
			catch (HostException)
			{}

			foreach (ArsPermission permission in perms)
				this.WriteObject(permission);

			// Without -Inherited or -SchemaDefault, only explicit ACEs are returned, and this
			// warning repeats for each processed object.
			if (!this._filter.IncludeInherited && !this._filter.IncludeSchemaDefault)
				this.WriteWarning("Only explicit permissions were displayed. To display inherited and AD default permissions use -Inherited and -SchemaDefault switches respectively.");
		}
	}
}
