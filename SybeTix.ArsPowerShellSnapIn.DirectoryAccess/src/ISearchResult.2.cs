/*
 * One search hit: its path, attribute access by name as a single value, a value sequence or an
 * IProperty list, and enumeration as name-object pairs.
 */
using System.Collections;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface ISearchResult : IEnumerable<KeyValuePair<string, object>>
    {
        string Path { get; }
        object GetAttributeValue(string attributeName);

        IEnumerable GetAttributeValues(string attributeName);

        bool Contains(string attributeName);

        IEnumerable<IProperty> Properties { get; }

        ICollection PropertyNames { get; }
    }
}
