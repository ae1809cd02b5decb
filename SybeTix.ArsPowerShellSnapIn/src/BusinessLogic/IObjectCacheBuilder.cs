/*
 * Six ways to obtain an IObjectCache: from a DN, from a DN with given attribute values, from a
 * GUID, a SID or a search result, or from CreateNew with a DN and type.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using System;
    using System.Collections.Generic;
    using System.Security.Principal;
    using DirectoryAccess;

    public interface IObjectCacheBuilder
    {
        IObjectCache FromDN(string dn);
        IObjectCache FromDN(string dn, IDictionary<string, object> attributes);
        IObjectCache FromGuid(Guid objectGuid);
        IObjectCache FromSID(SecurityIdentifier sid);
        IObjectCache FromSearchResult(ISearchResult searchResult);
        IObjectCache CreateNew(string dn, string type);
    }
}
