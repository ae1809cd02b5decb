/*
 * Describes the object type chosen in the search preferences: the LDAP filter that selects it, its
 * default and full attribute lists, and a check that the type names a known class. The type is
 * read from the preferences on every access and treated as empty when null, so later calls see
 * changes to the preferences. For an empty type, AllAttributes is empty, the generic defaults
 * apply and Validate passes.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public class TypeDescriptor : ITypeDescriptor
    {
        public TypeDescriptor(ISchema schema, ITypeFilterBuilder typeFilterBuilder, IDefaultAttributes defaultSettings, ISearchPreferences searchPreferences)
        {
            _schema = schema;
            _defaults = defaultSettings;
            _searchPreferences = searchPreferences;
            _typeFilterBuilder = typeFilterBuilder;

            // The lookup table ignores case, and each entry reads the defaults when it is invoked
            // rather than here, so later changes to the settings are picked up. Types without an
            // entry fall back to the generic defaults.
            _propertyDelegates.Add("user", () => _defaults.DefaultAttributesForUser);
            _propertyDelegates.Add("group", () => _defaults.DefaultAttributesForGroup);
            _propertyDelegates.Add("computer", () => _defaults.DefaultAttributesForComputer);
            _propertyDelegates.Add("msDS-PasswordSettings", () => _defaults.DefaultAttributesForPasswordSettingObject);
        }

        #region ITypeDescriptor Members

        public LdapFilter Filter
        {
            get
            {
                if (_searchPreferences.Tombstone)
                {
                    return _typeFilterBuilder.GetTombstoneFilter(Type);
                }

                return _typeFilterBuilder.GetRegularFilter(Type);
            }
        }

        public IEnumerable<string> DefaultAttributes
        {
            get
            {
                // A null list from the settings becomes an empty array, so callers can always
                // enumerate the result.
                var defaults = _propertyDelegates.ContainsKey(Type) ? _propertyDelegates[Type].Invoke() : _defaults.DefaultAttributesForGenericObject;

                return defaults ?? new string[0];
            }
        }

        public IEnumerable<string> AllAttributes
        {
            get
            {
                if (string.IsNullOrEmpty(Type))
                {
                    return new string[0];
                }

                IClassInfo type = _schema.GetClass(Type);
                return type.AllAttributes;
            }
        }

        public void Validate()
        {
            if (string.IsNullOrEmpty(Type))
            {
                return;
            }


            // Only InvalidPathnameException becomes a ParameterValidationException naming the
            // type. Any other failure from the schema lookup propagates unchanged.
            try
            {
                _schema.GetClass(Type);
            }
            catch (InvalidPathnameException e)
            {
                throw new ParameterValidationException(string.Format("Invalid class name specified: {0}", Type), e);
            }
        }

        #endregion

        #region Private Members
        private readonly ISchema _schema;
        private readonly ITypeFilterBuilder _typeFilterBuilder;
        private readonly IDefaultAttributes _defaults;
        private readonly ISearchPreferences _searchPreferences;

        private string Type { get { return _searchPreferences.Type ?? string.Empty; } }

        private readonly Dictionary<string, PropertiesDelegate> _propertyDelegates = new Dictionary<string, PropertiesDelegate>(StringComparer.InvariantCultureIgnoreCase);
        private delegate IEnumerable<string> PropertiesDelegate();
        #endregion
    }
}
