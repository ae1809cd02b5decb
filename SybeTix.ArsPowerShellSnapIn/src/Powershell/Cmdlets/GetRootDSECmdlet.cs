/*
 * Cmdlet that, once per invocation in BeginProcessing, writes a single root DSE object built by
 * the environment's ObjectBuilder.
 */
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    [Cmdlet(VerbsCommon.Get, "MELLEZORootDSE")]
    public class GetRootDSECmdlet : ConnectionAwareCmdlet
    {
        protected override void BeginProcessing()
        {
            var environment = GetEnvironment();

            environment.HostServices.WriteObject(
                environment.ObjectBuilder.BuildRootDSE());
        }
    }
}
