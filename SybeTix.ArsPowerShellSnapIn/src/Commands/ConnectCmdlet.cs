/*
 * Cmdlet that connects, makes the result the active connection and writes it to the pipeline.
 */
namespace SybeTix.ArsPowerShellSnapIn.Commands
{
    using System.Management.Automation;
    using Data;

    [Cmdlet(VerbsCommunications.Connect, "MELLEZOService")]
    public class ConnectCmdlet : AdsiConnectionBasedCmdlet
    {
        #region Parameters

        /// <summary>
        /// Set-only; it hides the base Service and forwards the value to it.
        /// </summary>
        [Alias("dc", "svc")]
        [Parameter(Position = 0)]
        [ValidateNotNullOrEmpty]
        public new string Service
        {
            set { base.Service = value; }
        }

        #endregion

        protected override void ProcessRecord()
        {
            // Explicit connection parameters win; otherwise a passed Connection is reused, and a
            // new one is made when none was passed.
            ArsConnection connection = ConnectionParametersSet || Connection == null
                ? EstablishConnection(ConnectionParameters)
                : Connection;

            ActiveConnection = connection;

            WriteObject(connection);
        }
    }
}
