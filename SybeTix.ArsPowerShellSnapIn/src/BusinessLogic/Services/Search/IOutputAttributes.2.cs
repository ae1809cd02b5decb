/*
 * Names of attributes to include in output and names to exclude from it.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface IOutputAttributes
    {
        IEnumerable<string> IncludeAttributes { get; }
        IEnumerable<string> ExcludeAttributes { get; }
    }
}
