/*
 * Search contract over directory entries: settable filter, scope, page size, size limit, referral,
 * tombstone and security-mask options plus an attribute list, with FindOne giving one
 * ISearchResult and FindAll a sequence. Option types come from System.DirectoryServices.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IDirectorySearcher : IDisposable
    {
        string AttributeScopeQuery { get; set; }

        string Filter { get; set; }

        int PageSize { get; set; }

        void AddAttributeToLoad(string attribute);

        void AddAttributeRangeToLoad(string[] attributes);

        void ClearAttributes();

        void RemoveAttributeRangeToLoad(string[] attributes);

        ReferralChasingOption ReferralChasing { get; set; }

        SearchScope SearchScope { get; set; }

        SecurityMasks SecurityMasks { get; set; }

        int SizeLimit { get; set; }

        bool Tombstone { get; set; }

        ISearchResult FindOne();

        IEnumerable<ISearchResult> FindAll();
    }
}
