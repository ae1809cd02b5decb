/*
 * Exposes only the ClientSid of a session, as a SecurityIdentifier.
 */
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IEdsClientSession
    {
        SecurityIdentifier ClientSid { get; }
    }
}
