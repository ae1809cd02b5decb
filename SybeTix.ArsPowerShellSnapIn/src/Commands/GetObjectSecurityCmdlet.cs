/*
 * Writes either the owner or the SDDL text of a directory object's security descriptor. The
 * identity is resolved to a DN and the object is fetched through the connection by that DN. The
 * chosen parameter set then decides which part of the object's security is written.
 */
using Microsoft.Practices.Unity;
using System;
using System.Linq;
using System.Management.Automation;
using System.Security.AccessControl;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Commands
{
	[Cmdlet(VerbsCommon.Get, UsagePatterns.CommandPrefix + "ObjectSecurity")]
  public class GetObjectSecurityCmdlet : AdsiConnectionBasedCmdlet
  {
    private IdentityParameter _identity;
    private SwitchParameter _owner;
    private SwitchParameter _sddl;

    [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
    [ValidateNotNullOrEmpty]
    public IdentityParameter Identity
    {
      get { return _identity; }
      set { _identity = value; }
    }

    /// <summary>
    /// Owner and Sddl are each mandatory in their own parameter set, so ProcessRecord always sees
    /// ParameterSetName as either "Owner" or "Sddl".
    /// </summary>
    [Parameter(Mandatory = true, ParameterSetName = "Owner")]
    public SwitchParameter Owner
    {
      get{ return _owner; }
      set { _owner = value; }
    }

    [Parameter(Mandatory = true, ParameterSetName = "Sddl")]
    public SwitchParameter Sddl
    {
      get { return _sddl; }
      set { _sddl = value; }
    }


    protected override void ProcessRecord()
    {
      var connection = GetConnection();
      var dn = GetContainer().Resolve<IIdentityDNResolver>().GetDN(_identity.Identity);

      if(dn == null)
      {
				var exception = new DirectoryAccess.ObjectNotFoundException(String.Format(StringTable.E_CANT_RESOLVE_OBJECT, _identity.Value));
        ErrorRecord errorRecord = new ErrorRecord(exception, String.Empty, ErrorCategory.ObjectNotFound, _identity.Value);
        WriteError(errorRecord);
        return;
      }

      var adsiobject = connection.GetObject(IdentityParameter.FromDN(dn));
      var outputObjectBuilder = GetContainer().Resolve<IOutputObjectBuilder>();

      // A missing security descriptor is reported as PermissionDenied, and only this record is
      // skipped.
      if (adsiobject.Security == null)
      {
        var exception = new Exception(String.Format("Can't access object security descriptor: '{0}'", adsiobject.Path));
        WriteError(new ErrorRecord(exception, null, ErrorCategory.PermissionDenied, adsiobject));
        return;
      }

      switch (ParameterSetName)
      {
        case "Owner":
          // The owner is written as an output object built from the owner's DN.
          WriteObject(outputObjectBuilder.Build(adsiobject.Security.Owner.DN)); 
          break;

        case "Sddl":
          // AccessControlSections.All requests the owner, group, DACL and SACL parts in the SDDL
          // string.
          WriteObject(adsiobject.Security.GetSecurityDescriptorSddlForm(AccessControlSections.All));
          break;
      }
    }
  }
}
