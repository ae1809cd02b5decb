using System.Management.Automation;
using System.Management.Automation.Host;

namespace SybeTix.ArsPowerShellSnapIn.Common
{
    /// <summary>
    /// Host services for their snap-ins.
    /// </summary>
    public class HostServices : IHostServices
    {
        /// <summary>
        /// The Host.
        /// </summary>
        private PSHost _host;

        /// <summary>
        /// The Execution Context.
        /// </summary>
        private SessionState _session;

        /// <summary>
        /// Indicates whether debug mode is on.
        /// </summary>
        private bool _IsDebug()
        {
            // If QuestDebug is unset, false is returned. A value that is not a bool fails the cast
            // and also gives false.
            var debug = _session.PSVariable.GetValue( "QuestDebug", false );
            try
            {
                return (bool) debug;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The HostServices constructor.
        /// </summary>
        /// <param name="host">The Host.</param>
        /// <param name="session">The SessionState.</param>
        public HostServices( PSHost host, SessionState session )
        {
            _host = host;
            _session = session;
        }

        /// <summary>
        /// Does nothing, so debug messages are discarded whatever _IsDebug returns.
        /// </summary>
        void IHostServices.DebugTrace( string message )
        {
        }
    }

    public class DummyHostServices : IHostServices
    {
        public DummyHostServices()
        {

        }

        void IHostServices.DebugTrace(string message)
        {
        }
    }
}
