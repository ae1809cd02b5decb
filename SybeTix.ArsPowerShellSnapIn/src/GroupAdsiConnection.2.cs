/*
 * Directory object wrapper that adds nothing to ArsPersonObject, so its account name and
 * sAMAccountName come from that base.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn
{
    public class GroupAdsiConnection : ArsPersonObject
    {
        internal GroupAdsiConnection(IEnvironment env,
            ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult)
            : base (env, connection, directoryObject, searchResult)
        {
        }
    }
}
