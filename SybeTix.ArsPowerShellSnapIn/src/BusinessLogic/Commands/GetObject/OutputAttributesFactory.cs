/*
 * Decides which directory attributes a get-object search loads, drops and must always have, using
 * search preferences, cmdlet parameters and injected default output settings. Each interface
 * method builds its result by concatenating small sequences from private helpers. A helper returns
 * an empty sequence when its parameter or condition is absent, so the parts combine without null
 * checks. When attributes are loaded after the search, the include list is empty and the mandatory
 * list is only objectClass. Concatenation keeps duplicates, so a name can appear more than once in
 * a result.
 */
using System.DirectoryServices;
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    internal class OutputAttributesFactory : IOutputAttributesFactory
    {
        /// <summary>
        /// Supplies the default exclude list and the exclude list for non-base-scope searches; only
        /// the exclude helpers read it.
        /// </summary>
        private readonly IDefaultOutputSettings defaults;

        public OutputAttributesFactory(IDefaultOutputSettings defaults)
        {
            this.defaults = defaults;
        }

        IEnumerable<string> IOutputAttributesFactory.GetAttributesToInclude(ISearchPreferences preferences,
            ITypeDescriptor typeDescriptor, IParameterCollection parameters)
        {
            // When every attribute is loaded after the search, a selective include list has no
            // use, so none is named.
            if (preferences.LoadAllAttributesAfterSearch)
            {
                return Enumerable.Empty<string>();
            }

            // Without IncludeAllProperties the list is the defaults plus the explicit names, e.g.
            // defaults {cn} and IncludedProperties {mail} give {cn, mail}; with it present, every
            // attribute of the type is used.
            if (parameters.Get(ParameterId.IncludeAllProperties).IsEmpty)
            {
                return GetDefaultIncludeAttributes(typeDescriptor, parameters)
                    .Concat(GetExplicitIncludeAttributes(parameters));
            }

            return typeDescriptor.AllAttributes;
        }

        private static IEnumerable<string> GetDefaultIncludeAttributes(ITypeDescriptor typeDescriptor,
            IParameterCollection parameters)
        {
            if (!parameters.Get(ParameterId.DontUseDefaultIncludedProperties).IsEmpty)
            {
                return Enumerable.Empty<string>(); //do not use default settings if dont use default included properties is requested
            }

            return typeDescriptor.DefaultAttributes;
        }

        private static IEnumerable<string> GetExplicitIncludeAttributes(IParameterCollection parameters)
        {
            if (!parameters.Get(ParameterId.IncludedProperties).IsEmpty)
            {
                // The parameter value is cast, so it must hold a string sequence; any other value
                // throws InvalidCastException here.
                return (IEnumerable<string>)parameters.Get(ParameterId.IncludedProperties).Value;
            }

            return Enumerable.Empty<string>();
        }

        IEnumerable<string> IOutputAttributesFactory.GetAttributesToExclude(ISearchPreferences preferences,
            IParameterCollection parameters)
        {
            return GetDefaultExcludedAttributes(parameters)
                .Concat(GetExplicitExcludedAttributes(parameters))
                .Concat(GetExcludedIfNonBase(preferences));
        }

        private IEnumerable<string> GetDefaultExcludedAttributes(IParameterCollection parameters)
        {
            var useDefaultExcludedProperties = parameters.Get(ParameterId.UseDefaultExcludedProperties);

            // The switch must be both present and true; a present false value adds no defaults.
            if (!useDefaultExcludedProperties.IsEmpty && ((bool)useDefaultExcludedProperties.Value) == true)
            {
                return defaults.ExcludeAttributes;
            }

            return Enumerable.Empty<string>();
        }

        private static IEnumerable<string> GetExplicitExcludedAttributes(IParameterCollection parameters)
        {
            var explicitlyExcludedAttributes = parameters.Get(ParameterId.ExcludedProperties);
            if (!explicitlyExcludedAttributes.IsEmpty)
            {
                return (IEnumerable<string>)explicitlyExcludedAttributes.Value;
            }

            return Enumerable.Empty<string>();
        }

        private IEnumerable<string> GetExcludedIfNonBase(ISearchPreferences preferences)
        {
            // A base-scope search and a load-all search get none of the non-base exclusions; every
            // other scope gets the default non-base list.
            bool noExclusion = preferences.SearchScope == SearchScope.Base || preferences.LoadAllAttributesAfterSearch;
            return noExclusion
                ? Enumerable.Empty<string>()
                : defaults.ExcludeAttributesIfNonBaseSearch;
        }

        IEnumerable<string> IOutputAttributesFactory.GetMandatoryAttributes(ISearchPreferences preferences,
            IConditions conditions,
            IParameterCollection parameters)
        {
            if (!preferences.LoadAllAttributesAfterSearch)
            {
                // objectClass and the attribute names used by the conditions are requested even if
                // nobody asked for them. nTSecurityDescriptor is added when any security mask is
                // set, and the three deletion attributes are added when tombstones are searched.
                IEnumerable<string> l = conditions.AttributeNames.Concat(new[] { "objectClass" });
                return l.Concat(preferences.SecurityMask != SecurityMasks.None ? new[] { "nTSecurityDescriptor" } : Enumerable.Empty<string>())
                    .Concat(preferences.Tombstone ? new[] { "isDeleted", "lastKnownParent", "isRecycled" } : Enumerable.Empty<string>());
            }

            // In load-all mode only objectClass is requested up front, whatever the conditions,
            // mask or tombstone setting.
            return new[] { "objectClass" };
        }
    }
}
