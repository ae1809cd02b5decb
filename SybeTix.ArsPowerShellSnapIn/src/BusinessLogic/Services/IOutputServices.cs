/*
 * Declares loading an object cache's properties and wrapping the cache as a PowerShell PSObject.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IOutputServices
    {
        void LoadProperties(IObjectCache cache);
        PSObject GetPSObject(IObjectCache cache);
    }
}
