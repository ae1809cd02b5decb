/*
 * Object lookup for AD LDS that hands all its dependencies to the ObjectLookup base but refuses
 * lookup by account name.
 */
using System.DirectoryServices;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Interfaces;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    class AdamLookup : ObjectLookup
    {
        public AdamLookup(IDirectory directory, IDirectoryInfo directoryInfo, ITypeFilterBuilder typeFilterBuilder, ILookupSearcher lookupSearcher) 
            : base(directory, directoryInfo, typeFilterBuilder, lookupSearcher)
        {
        }

        /// <summary>
        /// Never returns a value; every call throws an IdentityException, so callers must reference
        /// AD LDS objects by some other identity.
        /// </summary>
        public override string LookupAccountName(string accountName)
        {
            throw new IdentityException("AD LDS objects can't be referenced by account name.");
        }
    }
}
