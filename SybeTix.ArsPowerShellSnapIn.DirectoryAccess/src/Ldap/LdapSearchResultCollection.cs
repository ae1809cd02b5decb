/*
 * Runs the LDAP search described by a shared LdapSearchPreferences and yields each entry as an
 * LdapSearchResult carrying its ADsPath from the directory. GetEnumerator picks a paged loop when
 * PageSize is positive and a single request otherwise. Both paths build the request through
 * CreateSearchRequest and are iterators, so binding and sending start only at the first MoveNext
 * and repeat for each new enumeration. Server failures reported as DirectoryOperationException or
 * as a non-success result code surface as DirectoryAccessException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Ldap
{
    class LdapSearchResultCollection : ISearchResultCollection
    {
        private readonly IDirectory directory;
        private readonly LdapSearchPreferences searchPref;
        private readonly ILdapAttributeValueReader attributeReader;

        public LdapSearchResultCollection(IDirectory directory, LdapSearchPreferences searchPref)
        {
            this.directory = directory;
            this.searchPref = searchPref;
            // One reader per collection, shared by every result it yields.
            attributeReader = new LdapAttributeValueReader(directory);
        }

        /// <summary>
        /// Holds nothing to release: each enumeration sends its own requests over the directory's connection.
        /// </summary>
        public void Dispose()
        {
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ISearchResult> GetEnumerator()
        {
            // PageSize is read here, when enumeration is requested; zero or a negative value means
            // one unpaged request.
            if (searchPref.PageSize > 0)
            {
                return PagedSearch();
            }
            return NonPagedSearch();
        }

        #endregion

        SearchRequest CreateSearchRequest()
        {
            var searchRequest = new SearchRequest
                {
                    Aliases = DereferenceAlias.Always,
                    DistinguishedName = searchPref.SearchRoot,
                    Filter = searchPref.Filter,
                    Scope = LdapFromAdsi(searchPref.SearchScope),
                    SizeLimit = searchPref.SizeLimit,
                };
            // The attribute list comes from the preference set; when it is empty, LDAP returns all
            // user attributes.
            searchRequest.Attributes.AddRange(searchPref.Attributes.ToArray());

            // Tombstone adds ShowDeletedControl plus a second control given only by its OID, sent
            // non-critical and server-side with no value.
            if (searchPref.Tombstone)
            {
                searchRequest.Controls.Add(new ShowDeletedControl());
                searchRequest.Controls.Add(new DirectoryControl("1.2.840.113556.1.4.2064", null, false, true));
            }

            if (searchPref.AttributeScopeQuery != null)
            {
                searchRequest.Controls.Add(new AsqRequestControl(searchPref.AttributeScopeQuery));
            }

            // The security-descriptor control is always sent. The mask is converted by numeric
            // cast, so SecurityMasks.None sends 0.
            searchRequest.Controls.Add(new SecurityDescriptorFlagControl(LdapFromAdsi(searchPref.SecurityMasks)));

            var directoryControl = new SearchOptionsControl(SearchOption.DomainScope);
            searchRequest.Controls.Add(directoryControl);

            return searchRequest;
        }

        /// <summary>
        /// Any scope value outside the three named ones falls back to Subtree.
        /// </summary>
        static SearchScope LdapFromAdsi(System.DirectoryServices.SearchScope searchScope)
        {
            switch (searchScope)
            {
                case System.DirectoryServices.SearchScope.Base:
                    return SearchScope.Base;
                case System.DirectoryServices.SearchScope.OneLevel:
                    return SearchScope.OneLevel;
                case System.DirectoryServices.SearchScope.Subtree:
                    return SearchScope.Subtree;
                default:
                    return SearchScope.Subtree;
            }
        }

        static SecurityMasks LdapFromAdsi(System.DirectoryServices.SecurityMasks mask)
        {
            return (SecurityMasks)mask;
        }

        IEnumerator<ISearchResult> PagedSearch()
        {
            var searchRequest = CreateSearchRequest();
            // The page size comes from PageSize. The same control object is reused across
            // requests, so only its cookie changes between pages.
            var pageResultRequestControl = new PageResultRequestControl(searchPref.PageSize);
            var searchOptionsControl = new SearchOptionsControl(SearchOption.DomainScope);

            searchRequest.Controls.Add(pageResultRequestControl);
            searchRequest.Controls.Add(searchOptionsControl);

            var connection = directory.GetConnection();
            // Here the session options, including signing and sealing, are set before Bind; the
            // connection is requested from the directory on each enumeration.
            connection.SessionOptions.ProtocolVersion = 3;
            connection.SessionOptions.ReferralChasing = System.DirectoryServices.Protocols.ReferralChasingOptions.All;
            connection.SessionOptions.Signing = true;
            connection.SessionOptions.Sealing = true;
            connection.SessionOptions.AutoReconnect = true;
            connection.Bind();

            while (true)
            {
                SearchResponse searchResponse;
                try
                {
                    // Each page request may wait up to ten minutes. Only
                    // DirectoryOperationException is wrapped; other exceptions from SendRequest
                    // propagate unchanged.
                    searchResponse = (SearchResponse) connection.SendRequest(searchRequest, TimeSpan.FromMinutes(10));
                }
                catch (DirectoryOperationException ex)
                {
                    throw new DirectoryAccessException(ex.Message, ex);
                }

                if (searchResponse.ResultCode != ResultCode.Success)
                {
                    throw new DirectoryAccessException(searchResponse.ErrorMessage);
                }

                var pageResultResponseControl =
                    (PageResultResponseControl)
                    searchResponse.Controls.Where(c => c is PageResultResponseControl).FirstOrDefault();
                // A response without a paging control ends the enumeration with a plain Exception.
                if (pageResultResponseControl == null)
                {
                    throw new Exception("This server doesn't support paged search");
                }

                foreach (SearchResultEntry entry in searchResponse.Entries)
                {
                    string path = directory.GetAdsPath(entry.DistinguishedName);

                    yield return new LdapSearchResult(attributeReader, path, entry);
                }

                // A non-empty cookie asks for the next page, and an empty one ends the loop. If
                // the server returns 500, 500 and 200 entries with non-empty, non-empty and empty
                // cookies, three requests are sent and 1200 results are yielded.
                if (pageResultResponseControl.Cookie.Length != 0)
                {
                    pageResultRequestControl.Cookie = pageResultResponseControl.Cookie;
                }
                else
                {
                    yield break;
                }
            }
        }

        IEnumerator<ISearchResult> NonPagedSearch()
        {
            var request = CreateSearchRequest();
            var connection = directory.GetConnection();
            connection.Bind();
            connection.SessionOptions.ProtocolVersion = 3;
            connection.SessionOptions.ReferralChasing= System.DirectoryServices.Protocols.ReferralChasingOptions.All;
            
            SearchResponse response;
            try
            {
                // A single request fetches all entries at once. The response is bounded by
                // SizeLimit, where 0 sets no client limit, and by the server.
                response = (SearchResponse) connection.SendRequest(request, TimeSpan.FromMinutes(10));
            }
            catch (DirectoryOperationException ex)
            {
                throw new DirectoryAccessException(ex.Message, ex);
            }

            if (response.ResultCode != ResultCode.Success)
            {
                throw new DirectoryAccessException(response.ErrorMessage);
            }

            foreach (SearchResultEntry entry in response.Entries)
            {
                string path = directory.GetAdsPath(entry.DistinguishedName);

                yield return new LdapSearchResult(attributeReader, path, entry);
            }
        }
    }
}
