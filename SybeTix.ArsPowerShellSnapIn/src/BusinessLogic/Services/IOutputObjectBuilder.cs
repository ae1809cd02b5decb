/*
 * Declares building the output object for a directory entry named by DN, GUID or SID, and a
 * separate build for the root DSE.
 */
using System;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IOutputObjectBuilder
    {
        GenericDirectoryObject Build(string dn);
        GenericDirectoryObject Build(Guid guid);
        GenericDirectoryObject Build(SecurityIdentifier sid);
        RootDSEObject BuildRootDSE();
    }
}
