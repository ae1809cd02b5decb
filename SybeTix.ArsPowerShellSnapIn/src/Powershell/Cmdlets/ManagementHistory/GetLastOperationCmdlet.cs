/*
 * Fetches the last operation through the "Operation.Get.Last" command and takes no parameters of
 * its own. BeginProcessing runs the ActiveRolesServer requirements check before the command is
 * started; the three lifecycle phases then pass Parameters, Record and the end call to the command
 * resolved by that same key.
 */
using Microsoft.Practices.Unity;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ManagementHistory
{
    [Cmdlet(VerbsCommon.Get, "QARSLastOperation")]
    public class GetLastOperationCmdlet : ConnectionAwareCmdlet
    {
        protected override void BeginProcessing()
        {
            GetContainer().Resolve<IRequirementsValidator>().ActiveRolesServer();
            GetContainer().Resolve<ICommand>("Operation.Get.Last").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            GetContainer().Resolve<ICommand>("Operation.Get.Last").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            GetContainer().Resolve<ICommand>("Operation.Get.Last").EndProcessing();
        }
    }

}
