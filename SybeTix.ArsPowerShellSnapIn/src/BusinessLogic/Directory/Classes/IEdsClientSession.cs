/*
 * Exposes the client's security identifier for the session.
 */
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IEdsClientSession
    {
        SecurityIdentifier ClientSid { get; }
    }
}
