/*
 * Read-only directory search options: roots, scope, paging and size limits, controls, wildcard
 * mode, tombstone and security mask settings, how results are loaded and converted, and progress
 * reporting.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface ISearchPreferences
    {
        string AttributeScopeQuery { get; }
        bool ConvertToUserFriendly { get; }
        IEnumerable<IControl> Controls { get; }
        int PageSize { get; }
        /// <summary>
        /// SearchRoot is a sequence, so it can hold more than one starting point.
        /// </summary>
        IEnumerable<string> SearchRoot { get; }
        SearchScope SearchScope { get; }
        int SizeLimit { get; }
        WildcardMode WildcardMode { get; }
        bool Tombstone { get; }
        string Type { get; }

        bool LoadAllAttributesAfterSearch { get; }
        bool ReturnPropertyNamesOnly { get; }
        bool SerializeObjects { get; }
        SecurityMasks SecurityMask { get; }

        bool LookupFSP { get; }

        /// <summary>
        /// ShowProgress, ActivityName and ProgressThreshold together make up the progress settings.
        /// </summary>
        bool ShowProgress { get; }
        string ActivityName { get; }
        int ProgressThreshold { get; }
    }
}
