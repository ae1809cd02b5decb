/*
 * Declares three lists of attribute names. The include list depends on preferences, the
 * ITypeDescriptor and parameters, and the exclude list on preferences and parameters. The
 * mandatory list depends on preferences, the search IConditions and parameters, so it is the only
 * list that sees the conditions.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

    public interface IOutputAttributesFactory
    {
        IEnumerable<string> GetAttributesToInclude(
            ISearchPreferences preferences, ITypeDescriptor typeDescriptor, IParameterCollection parameters);

        IEnumerable<string> GetAttributesToExclude(ISearchPreferences preferences, IParameterCollection parameters);

        IEnumerable<string> GetMandatoryAttributes(
            ISearchPreferences preferences,
            IConditions conditions,
            IParameterCollection parameters);
    }
}
