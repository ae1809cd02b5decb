/*
 * Gives access to the client session, and through it the client SID.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Configuration
{
    public interface IServiceConfiguration
    {
        IEdsClientSession ClientSession { get; }
    }
}
