/*
 * Looks up one directory object from the Identity parameter and writes either its owner or its
 * full security descriptor in SDDL form. The identity is first turned into a DN by an
 * IIdentityDNResolver taken from the container. If that yields null, an ObjectNotFound error is
 * written and the record is skipped. The DN is then fed back to the connection as an identity to
 * fetch the object. The active parameter set decides the output: Owner writes the owner's DN
 * passed through the environment's object builder, and Sddl writes the descriptor string.
 */
using System.Management.Automation;
using System.Security.AccessControl;

using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;


namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
	/// <summary>
	/// Gets the owner or the security descriptor of the specified object.
	/// </summary>
	[
	Cmdlet(VerbsCommon.Get, "MELLEZOObjectSecurity")
	]
	public class GetObjectSecurityCmdlet : AdsiConnectionBasedCmdlet
	{
		Data.IdentityParameter _identity;

		[
		ValidateNotNullOrEmpty,
		Parameter(
			Position = 0, 
			Mandatory = true,
			ValueFromPipeline = true
		)
		]
		public Data.IdentityParameter Identity
		{
			get { return this._identity; }
			set { this._identity = value; }
		}

		[
		Parameter(
			Mandatory = true,
			ParameterSetName = "Owner"
		)
		]
		public SwitchParameter Owner
		{
			get { return this._owner; }
			set { this._owner = value; }
		}
		SwitchParameter _owner;

		[
		Parameter(
			Mandatory = true, 
			ParameterSetName = "Sddl"
		)
		]
		public SwitchParameter Sddl
		{
			get { return this._sddl; }
			set { this._sddl = value; }
		}
		SwitchParameter _sddl;

		/// <summary>
		/// Writes the owner or the SDDL form of the security descriptor for the specified object.
		/// </summary>
		protected override void ProcessRecord()
		{
			Data.ArsConnection ars = this.GetConnection();

			IIdentityDNResolver fetcher = GetContainer().Resolve<IIdentityDNResolver>();
			string dn = fetcher.GetDN(_identity.Identity);
			if (dn == null)
			{
				var exception = new ObjectNotFoundException(string.Format(StringTable.E_CANT_RESOLVE_OBJECT, this._identity.Value));
				var error = new ErrorRecord(exception, "", ErrorCategory.ObjectNotFound, this._identity.Value);
				this.WriteError(error);
				return;
			}

			LegacyDirectoryObject obj = ars.GetObject(Data.IdentityParameter.FromDN(dn));
			// Owner and Sddl are each mandatory in their own parameter set, so a call names one of
			// them and the set name picks the branch.
			switch (this.ParameterSetName)
			{
				case "Owner":
					IEnvironment env = this.GetEnvironment();
					env.HostServices.WriteObject(env.ObjectBuilder.Build(obj.Security.Owner.DN));

					break;

				case "Sddl":
					this.WriteObject(
						obj.Security.GetSecurityDescriptorSddlForm(AccessControlSections.All));
					break;

				default: break;
			}
		}
	}
}
