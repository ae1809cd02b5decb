/*
 * Security principal that overrides the inherited Name to return its SID in string form; all other
 * behaviour comes from ArsSecurityPrincipalObject.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsForeignSecurityPrincipalObject : ArsSecurityPrincipalObject
    {
        internal ArsForeignSecurityPrincipalObject( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }

        public override string Name
        {
            get
            {
                return Sid.Value;
            }
        }
    }
}
