/*
 * Implements Get-MELLEZORootDSE by writing one RootDSE object to the pipeline. The object is built
 * by the IOutputObjectBuilder resolved from the connection's container.
 */
using System.Management.Automation;
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet("Get", "MELLEZORootDSE")]
    public class GetRootDSECmdlet : ConnectionAwareCmdlet
    {
        protected override void BeginProcessing()
        {
            // This runs once in BeginProcessing, so piped input does not make the cmdlet write
            // more objects.
            WriteObject(GetContainer().Resolve<IOutputObjectBuilder>().BuildRootDSE());
        }
    }
}
