/*
 * Declares the host service used to write debug trace messages.
 */
using SybeTix.ArsPowerShellSnapIn.Common.Dependency;
using SybeTix.ArsPowerShellSnapIn.DataObjects;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Common
{
    public interface IHostServices
    {
        void DebugTrace(string message);
    }
}
