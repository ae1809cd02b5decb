using System;
using System.Management.Automation;
using System.Management.Automation.Host;

namespace SybeTix.ArsPowerShellSnapIn.Common
{
    /// <summary>
    ///     Represents a wrapper class that uses a PowerShell Host class
    ///     to perform user interactions.
    /// </summary>
    public class HostServices : IHostServices
    {
        private readonly PSHost _host;
        private readonly SessionState _session;

        /// <summary>
        ///     Return TRUE if the diagnostic mode is ON, that is, if the
        ///     QuestDebug session variable holds true.
        /// </summary>
        private bool _IsDebug()
        {
            // A missing variable yields false. Any value that is not a boolean fails the cast and
            // is caught, so only a true boolean turns the mode on; for example, $QuestDebug = 1
            // gives false.
            var value = _session.PSVariable.GetValue("QuestDebug", false);

            try
            {
                return (bool)value;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="HostServices"/> class with
        ///     a given PowerShell host object.
        /// </summary>
        /// <param name="host">
        ///     A PowerShell host object.
        /// </param>
        /// <param name="session">
        ///     The session state of the host.
        /// </param>
        public HostServices(PSHost host, SessionState session)
        {
            _host = host;
            _session = session;
        }

        /// <summary>
        ///     Does nothing.
        /// </summary>
        /// <param name="message">
        ///     The message to write.
        /// </param>
        void IHostServices.DebugTrace(string message)
        {
        }
    }

    /// <summary>
    ///     This object is used by tests to measure performance
    ///     without PSHost being available.
    /// </summary>
    public class DummyHostServices : IHostServices
    {
        /// <summary>
        ///     Do nothing.
        /// </summary>
        void IHostServices.DebugTrace(string message)
        {
        }
    }
}
