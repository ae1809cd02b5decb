/*
 * Declares a single lookup that reads one attribute of the directory object named by a
 * distinguished name.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Services
{
    public interface IDirectoryExtensions
    {
        /// <summary>
        /// The result is typed object, so each caller must cast or convert it to the type it
        /// expects for that attribute.
        /// </summary>
        object GetAttributeValue(string objectDN, string attributeName);
    }
}
