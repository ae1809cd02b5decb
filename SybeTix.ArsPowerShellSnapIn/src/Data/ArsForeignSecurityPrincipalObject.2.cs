/*
 * Represents a foreign security principal, whose name is taken from its SID rather than from a
 * naming attribute.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// The object with object class 'foreignSecurityPrincipal'.
    /// </summary>
    public class ArsForeignSecurityPrincipalObject : ArsSecurityPrincipalObject
    {
        internal ArsForeignSecurityPrincipalObject(
            IEnvironment environment,
            ArsConnection connection,
            IDirectoryObject directoryObject,
            ISearchResult searchResult)
            : base(environment, connection, directoryObject, searchResult)
        {
        }

        public override string Name
        {
            // Sid.Value is the string form of the SID, which begins with "S-1-", so the name reads
            // as that string.
            get { return Sid.Value; }
        }
    }
}
