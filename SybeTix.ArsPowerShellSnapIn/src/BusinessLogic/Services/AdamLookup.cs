/*
 * Lookup for AD LDS servers, chosen by ObjectLookup.Create when the server type is Adam; it
 * inherits every lookup except by account name, which always throws an IdentityException.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    class AdamLookup : ObjectLookup
    {
        public AdamLookup(IDirectory directory, IDirectoryInfo directoryInfo, ITypeFilterBuilder typeFilterBuilder, ILookupSearcher lookupSearcher) : base(directory, directoryInfo, typeFilterBuilder, lookupSearcher)
        {
        }

        public override string LookupAccountName(string accountName)
        {
            throw new IdentityException("AD LDS objects can't be referenced by account name.");
        }
    }
}
