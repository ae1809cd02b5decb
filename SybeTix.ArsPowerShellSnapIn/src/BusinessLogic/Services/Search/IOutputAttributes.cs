/*
 * Lists the attribute names to include in and exclude from output.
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
