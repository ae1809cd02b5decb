/*
 * Exposes debug tracing of the host as one string-message call.
 */
namespace SybeTix.ArsPowerShellSnapIn.Common
{
    public interface IHostServices
    {
        void DebugTrace(string message);
    }
}
