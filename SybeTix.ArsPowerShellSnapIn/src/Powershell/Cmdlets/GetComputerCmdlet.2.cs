/*
 * Implements the Get-MELLEZOComputer cmdlet by turning bound parameters into entries of the
 * inherited Parameters collection and handing the search to the command registered in the Unity
 * container as "Object.Get". Each property setter stores its value under a ParameterId key.
 * BeginProcessing then pins the object type to computer and passes the whole collection over,
 * ProcessRecord forwards each Record, and EndProcessing closes the command.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZOComputer")]
    public class GetComputerCmdlet : BaseGetActiveDirectoryObjectCmdlet
    {
        [Parameter]
        [ValidateNotNullOrEmpty]
        [Alias("cr")]
        public ComputerRole ComputerRole
        {
            // Setters run only for parameters the caller supplies, so an absent parameter leaves
            // no key in Parameters; the properties are write-only because PowerShell binding needs
            // just the setter.
            set { Parameters.Set(ParameterId.ComputerRole, value); }
        }

        [Parameter]
        [Alias("mby")]
        public IdentityParameter[] ManagedBy
        {
            set { Parameters.Set(ParameterId.ManagedBy, value); }
        }

        [Alias("san", "ComputerName")]
        [Parameter]
        [ValidateNotNull]
        public string[] SamAccountName
        {
            set { Parameters.Set(ParameterId.SamAccountName, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        [Alias("dns", "dNSHostName")]
        public string[] DnsName
        {
            set { Parameters.Set(ParameterId.DnsName, value); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter]
        [Alias("loc")]
        public string[] Location
        {
            set { Parameters.Set(ParameterId.Location, value); }
        }

        [Parameter]
        [Alias("osn", "operatingSystem")]
        [ValidateNotNullOrEmpty]
        public string[] OSName
        {
            set { Parameters.Set(ParameterId.OSName, value); }
        }

        [Alias("osv", "operatingSystemVersion")]
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] OSVersion
        {
            set { Parameters.Set(ParameterId.OSVersion, value); }
        }

        [Parameter]
        [Alias("oss", "operatingSystemServicePack")]
        [ValidateNotNullOrEmpty]
        public string[] OSServicePack
        {
            set { Parameters.Set(ParameterId.OSServicePack, value); }
        }

        [Parameter]
        public SwitchParameter Inactive
        {
            // The switch is stored as a plain bool through SwitchParameter's conversion, so
            // -Inactive gives true and -Inactive:$false gives false.
            set { Parameters.Set(ParameterId.Inactive, (bool)value); }
        }

        [Parameter]
        public int InactiveFor
        {
            set { Parameters.Set(ParameterId.InactiveFor, value); }
        }

        [Parameter]
        public int NotLoggedOnFor
        {
            // The key differs from the property name: NotLoggedOnFor is stored as
            // AccountNotLoggedOnFor.
            set { Parameters.Set(ParameterId.AccountNotLoggedOnFor, value); }
        }

        [Parameter]
        public int PasswordNotChangedFor
        {
            set { Parameters.Set(ParameterId.PasswordNotChangedFor, value); }
        }


        protected override void BeginProcessing()
        {
            // Command-line parameters are bound before BeginProcessing, so setting Type here, just
            // before the hand-off, fixes the search to computer objects.
            Parameters.Set(ParameterId.Type, "computer");
            // The command is looked up by the same name again in each stage, so any state carried
            // from BeginProcessing to later stages depends on how the container registers it.
            GetContainer().Resolve<ICommand>("Object.Get").BeginProcessing(Parameters);

        }

        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Object.Get").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Object.Get").EndProcessing();
        }
    }
}
