/*
 * Supplies three attribute-name lists: those to include, those to exclude and those that are
 * mandatory, each built from a different subset of inputs.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IOutputAttributesFactory
    {
        /// <summary>
        /// Alone among the three, the include list receives the type descriptor.
        /// </summary>
        IEnumerable<string> GetAttributesToInclude(ISearchPreferences preferences,
                                                   ITypeDescriptor typeDescriptor,
                                                   IParameterCollection parameters);

        /// <summary>
        /// The exclude list is built from preferences and parameters only.
        /// </summary>
        IEnumerable<string> GetAttributesToExclude(ISearchPreferences preferences,
                                                   IParameterCollection parameters);

        /// <summary>
        /// Only the mandatory list receives the search conditions.
        /// </summary>
        IEnumerable<string> GetMandatoryAttributes(ISearchPreferences preferences,
                                                   IConditions conditions,
                                                   IParameterCollection parameters);
    }
}
