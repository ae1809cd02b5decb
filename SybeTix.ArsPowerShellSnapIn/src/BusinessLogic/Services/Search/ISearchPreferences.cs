/*
 * Collects search settings: root, scope, page size and size limit, wildcard mode, object type and
 * tombstone choice. It also holds an attribute scope query and security masks. The remaining flags
 * choose how results are converted, loaded and written: user-friendly values, loading all
 * attributes, property names only, or serialized objects.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface ISearchPreferences
    {
        string AttributeScopeQuery { get; }
        int PageSize { get; }
        string SearchRoot { get; }
        SearchScope SearchScope { get; }
        int SizeLimit { get; }
        WildcardMode WildcardMode { get; }
        bool Tombstone { get; }
        string Type { get; }
        bool ConvertToUserFriendly { get; }
        bool LoadAllAttributesAfterSearch { get; }
        bool ReturnPropertyNamesOnly { get; }
        bool SerializeObjects { get; }
        SecurityMasks SecurityMask { get; }
    }
}
