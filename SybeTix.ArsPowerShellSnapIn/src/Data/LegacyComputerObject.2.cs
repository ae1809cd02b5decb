/*
 * Represents a computer account, inheriting the domain-qualified account name from the person base
 * and exposing the snap-in's default output attributes for computers.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class LegacyComputerObject : ArsPersonObject
    {
        internal LegacyComputerObject(
            IEnvironment environment,
            ArsConnection connection,
            IDirectoryObject directoryObject,
            ISearchResult searchResult)
            : base(environment, connection, directoryObject, searchResult)
        {
        }

        public static string[] DefaultOutputAttributes
        {
            // Static, so callers can read the default attribute list without an instance.
            get { return SnapinSettings.DefaultOutputPropertiesForComputerObject; }
        }
    }
}
