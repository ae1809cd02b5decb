/*
 * Adds directory objects to the msDS-PSOAppliesTo attribute of the object given by Identity.
 * BeginProcessing runs a Windows 2008 AD mode requirement check once. ProcessRecord resolves the
 * target, loads it into an object cache, appends each AppliesTo DN that is not already present,
 * and saves once. It then stores the resulting operation ID and status in session variables.
 */
using Microsoft.Practices.Unity;
using System.Collections;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Powershell.Environment;


namespace SybeTix.ArsPowerShellSnapIn.Commands
{
	[Cmdlet(VerbsCommon.Add, UsagePatterns.CommandPrefix + "PasswordSettingsObjectAppliesTo", SupportsShouldProcess = true)]
  public class AddPsoAppliesToCmdlet2 : AdsiConnectionBasedCmdlet
  {
    IdentityParameter _targetIdentity;

    [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
    [ValidateNotNullOrEmpty]
    public IdentityParameter Identity
    {
      get { return _targetIdentity; }
      set { _targetIdentity = value; }
    }

    [Alias("m")]
    [Parameter(Mandatory = true, Position = 1)]
    [ValidateNotNullOrEmpty]
    public IdentityParameter[] AppliesTo { get; set; }

    [Alias("ctrl")]
    [Parameter]
    [ValidateNotNullOrEmpty]
    public Hashtable Control { get; set; }

    protected override void BeginProcessing()
    {
      GetContainer().Resolve<IRequirementsValidator>().Windows2008AdMode();
    }

    protected override void ProcessRecord()
    {
      var identityResolver = GetContainer().Resolve<IIdentityDNResolver>();
      var factory = GetContainer().Resolve<IObjectCacheBuilder>();
      var classFactory = GetContainer().Resolve<IClassFactory>();
      var outputObjectBuilder = GetContainer().Resolve<IOutputObjectBuilder>();
      var sessionVariables = GetContainer().Resolve<ISessionVariables>();
      var controls = GetControls(Control);

      var targetOU = identityResolver.GetDN(_targetIdentity.Identity);

      if(targetOU == null)
      {
        CommonExceptionHelpers.ThrowOnInvalidIdentity(_targetIdentity.Value);
      }

      // The top-level class wrapper is built from the same cache, so after Save it reports the
      // operation ID and status of that save.
      var cache = factory.FromDN(targetOU);
      var top = classFactory.GetTop(cache);

      // Each member is written to output even when it is already applied. Only missing ones are
      // added, so repeating the command adds no duplicate values.
      foreach (var identity in GetDNListForIdentities(AppliesTo))
      {
        if (ShouldProcess(identity))
        {
          WriteObject(outputObjectBuilder.Build(identity));
          if (!PsoIsAppliedToObject(targetOU, identity))
          {
            cache.AddAttributeValue("msDS-PSOAppliesTo", identity);
          }
        }
      }

      // One Save commits all additions together with the request controls, and it runs even when
      // the loop added nothing.
      cache.Save(controls);

      sessionVariables.LastOperationID = top.OperationID;
      sessionVariables.LastOperationStatus = top.OperationStatus;

      // A Pending status means the change was submitted for approval, so the user is warned with
      // the DN and the operation ID.
      if (top.OperationStatus == SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations.OperationStatus.Pending)
      {
        var text = string.Format(StringTable.WarningOperationWasSubmittedForApproval, targetOU, top.OperationID);
        WriteWarning(text);
      }
    }
  }
}
