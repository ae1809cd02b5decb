/*
 * Builds the type part of a search from preferences. It first validates the requested class
 * against the schema, then derives the LDAP filter, the class's full attribute list and its
 * default attribute set. A null type is treated as an empty string throughout. That skips
 * validation, yields no schema attributes and uses the generic default attributes.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using System;
    using System.Collections.Generic;
    using DirectoryAccess;
    using Filtering;
    using Services.Search;

    internal class TypeDescriptorBuilder : ITypeDescriptorBuilder
    {
        private readonly ISchema schema;
        private readonly ITypeFilterBuilder filterBuilder;
        private readonly IDefaultAttributes defaults;

        public TypeDescriptorBuilder(ISchema schema, ITypeFilterBuilder filterBuilder, IDefaultAttributes defaults)
        {
            this.schema = schema;
            this.filterBuilder = filterBuilder;
            this.defaults = defaults;

            // Keys match case-insensitively, so "User" hits the user entry. The lambdas read the
            // defaults on each call rather than capturing values at construction.
            defaultAttributeMap = new Dictionary<string, Func<IEnumerable<string>>>(StringComparer.InvariantCultureIgnoreCase)
            {
                { "user", () => this.defaults.DefaultAttributesForUser },
                { "group", () => this.defaults.DefaultAttributesForGroup },
                { "computer", () => this.defaults.DefaultAttributesForComputer },
                { "msDS-PasswordSettings", () => this.defaults.DefaultAttributesForPasswordSettingObject }
            };
        }

        ITypeDescriptor ITypeDescriptorBuilder.CreateTypeDescriptor(ISearchPreferences preferences)
        {
            // Validation comes first, so a bad class name surfaces as ParameterValidationException
            // before any filter or attribute lookup.
            ValidateType(preferences.Type);

            ObjectTypeDescriptor descriptor = new ObjectTypeDescriptor
            {
                AllAttributes = ResolveAllAttributes(preferences),
                DefaultAttributes = ResolveDefaultAttributes(preferences),
                Filter = ResolveFilter(preferences)
            };

            return descriptor;
        }

        private LdapFilter ResolveFilter(ISearchPreferences preferences)
        {
            string type = GetType(preferences);
            if (!preferences.Tombstone) return filterBuilder.GetRegularFilter(type);

            return filterBuilder.GetTombstoneFilter(type);
        }

        private IEnumerable<string> ResolveDefaultAttributes(ISearchPreferences preferences)
        {
            string type = GetType(preferences);
            // Unknown types, including the empty type, use the generic defaults. A null set
            // becomes an empty array, so callers never receive null.
            IEnumerable<string> attributes = defaultAttributeMap.ContainsKey(type) ? defaultAttributeMap[type]() : defaults.DefaultAttributesForGenericObject;
            return attributes ?? new string[0];
        }

        private IEnumerable<string> ResolveAllAttributes(ISearchPreferences preferences)
        {
            string type = GetType(preferences);
            // The schema is not queried for an empty type.
            if (string.IsNullOrEmpty(type)) return new string[0];

            IClassInfo info = schema.GetClass(type);
            return info.AllAttributes;
        }

        private void ValidateType(string type)
        {
            if (string.IsNullOrEmpty(type)) return;

            // Only InvalidPathnameException is translated into a validation error; other
            // exceptions propagate unchanged.
            try
            {
                schema.GetClass(type);
            }
            catch (InvalidPathnameException ex)
            {
                throw new ParameterValidationException($"Invalid class name specified: {type}", ex);
            }
        }

        private static string GetType(ISearchPreferences preferences)
        {
            return preferences.Type ?? string.Empty;
        }

        private readonly Dictionary<string, Func<IEnumerable<string>>> defaultAttributeMap;
    }
}
