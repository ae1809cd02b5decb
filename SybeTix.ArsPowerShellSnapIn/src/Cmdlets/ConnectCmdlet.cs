/*
 * Opens a directory connection through the base GetConnection, stores it as the shared
 * ActiveConnection and writes it to the pipeline.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    [Cmdlet(VerbsCommunications.Connect, "MELLEZOService")]
    public class ConnectCmdlet : AdsiConnectionBasedCmdlet
    {
        /// <summary>
        /// Position 0 lets the service be given unnamed; this write-only property hides the base
        /// Service and passes the value straight to it.
        /// </summary>
        [Alias("svc", "dc")]
        [Parameter(Position = 0)]
        [ValidateNotNull()]
        public new string Service
        {
            set { base.Service = value; }
        }

        protected override void ProcessRecord()
        {
            ArsConnection con = GetConnection();
            ActiveConnection = con;
            WriteObject(con);
        }
    }
}
