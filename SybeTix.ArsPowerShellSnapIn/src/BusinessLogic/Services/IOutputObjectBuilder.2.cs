using System;
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    /// <summary>
    /// Builds the directory objects a command returns, from a DN, a GUID or a SID.
    /// </summary>
    public interface IOutputObjectBuilder
    {
        /// <summary>
        /// Returns the generic object based on the object's distinguished name.
        /// </summary>
        /// <param name="dn">Directory object distinguished name.</param>
        IGenericDirectoryObject Build(string dn);
        
        /// <summary>
        /// Returns generic object based on the object's Guid value.
        /// </summary>
        /// <param name="guid">Directory object Guid.</param>
        IGenericDirectoryObject Build(Guid guid);

        /// <summary>
        /// Returns generic object based on the object's SID value.
        /// </summary>
        /// <param name="sid">Directory object SID.</param>
        IGenericDirectoryObject Build(SecurityIdentifier sid);

        /// <summary>
        /// Builds the object for the directory's RootDSE.
        /// </summary>
        RootDSEObject BuildRootDSE();
    }
}
