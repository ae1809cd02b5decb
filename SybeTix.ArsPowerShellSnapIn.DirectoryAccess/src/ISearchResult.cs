/*
 * Represents one search result with its path and attributes. The attributes can be read one value
 * at a time, as all values, as IProperty items, as names, or by enumerating name/value pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface ISearchResult : IEnumerable<KeyValuePair<String, Object>>, IEnumerable
    {
        String Path { get; }

        Object GetAttributeValue(String attributeName);

        IEnumerable GetAttributeValues(String attributeName);

        bool Contains(String attributeName);

        IEnumerable<IProperty> Properties { get; }
        ICollection PropertyNames { get; }
    }
}
