/*
 * Turns the cmdlet's bound parameters into search options: each property looks up one ParameterId
 * and falls back to an injected default or a fixed value when that parameter is empty. Nothing is
 * cached, so every property read queries the parameter collection again and reflects its contents
 * at that moment. SearchRoot also resolves an identity to a distinguished name through the
 * resolver. AttributeScopeQuery runs its requirement check only when the parameter is actually
 * set. The auto-properties at the end are not parameter-backed and hold whatever callers assign.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public class SearchPreferences : ISearchPreferences
    {
        private readonly IIdentityDNResolver _dnResolver;
        private readonly IParameterCollection _parameters;
        private readonly IDefaultSearchSettings _defaults;
        private readonly IRequirementsValidator _requires;

        public SearchPreferences(IRequirementsValidator requires, IIdentityDNResolver dnResolver, IDefaultSearchSettings defaults, IParameterCollection parameters)
        {
            _dnResolver = dnResolver;
            _parameters = parameters;
            _defaults = defaults;
            _requires = requires;
        }

        public IEnumerable<string> SearchRoot
        {
            get
            {
                ParameterValue searchRootParam = _parameters.Get(ParameterId.SearchRoot);
                if (searchRootParam.IsEmpty)
                    return null;
                IdentityParameter objectIdentity = (IdentityParameter)searchRootParam.Value;
                // A new Identity is built from the raw text alone, and that is what the resolver
                // turns into a DN.
                Identity builtinObjectIdentity = new Identity(objectIdentity.RawValue);
                string dn = _dnResolver.GetDN( builtinObjectIdentity );
                // An unresolvable root is reported through RaiseError with the raw value the user
                // supplied.
                if (dn == null)
                    RaiseError.CannotResolveObject(objectIdentity.RawValue);
                // A resolved root comes back as a one-element sequence, while an absent parameter
                // yields null rather than an empty sequence, so callers must tell the two apart.
                return new[] { dn };
            }
        }

        public SearchScope SearchScope
        {
            get
            {
                ParameterValue searchScopeParam = _parameters.Get(ParameterId.SearchScope);
                if (searchScopeParam.IsEmpty)
                    return _defaults.SearchScope;
                return (SearchScope)searchScopeParam.Value;
            }
        }

        public int SizeLimit
        {
            get
            {
                ParameterValue sizeLimitParam = _parameters.Get(ParameterId.SizeLimit);
                return (sizeLimitParam.IsEmpty) ? _defaults.SizeLimit : (int)sizeLimitParam.Value;
            }
        }

        public WildcardMode WildcardMode
        {
            get
            {
                ParameterValue wildcardModeParam = _parameters.Get(ParameterId.WildcardMode);
                return (wildcardModeParam.IsEmpty) ? WildcardMode.Auto : (WildcardMode)wildcardModeParam.Value;
            }
        }

        public bool Tombstone
        {
            get
            {
                ParameterValue tombstoneParam = _parameters.Get(ParameterId.Tombstone);
                // Switch parameters read as false when absent; when present the switch value
                // decides, so -Tombstone:$false also gives false.
                return (!tombstoneParam.IsEmpty && (SwitchParameter)tombstoneParam.Value);
            }
        }

        public string Type
        {
            get
            {
                ParameterValue typeParam = _parameters.Get(ParameterId.Type);
                return (!typeParam.IsEmpty) ? (string)typeParam.Value : null;
            }
        }

        public int PageSize
        {
            get
            {
                ParameterValue pageSizeParam = _parameters.Get(ParameterId.PageSize);
                return (!pageSizeParam.IsEmpty) ? (int)pageSizeParam.Value : _defaults.PageSize;
            }
        }

        public string AttributeScopeQuery
        {
            get
            {
                ParameterValue attributeScopeQueryParam = _parameters.Get(ParameterId.AttributeScopeQuery);
                if (attributeScopeQueryParam.IsEmpty)
                    return null;
                // The requirement check runs only when the parameter was supplied, so searches
                // without it never trigger the check.
                _requires.Windows2003OrLater("AttributeScopeQuery");
                return (string)attributeScopeQueryParam.Value;
            }
        }

        private bool IncludeAll
        {
            get
            {
                ParameterValue parameter = _parameters.Get(ParameterId.IncludeAllProperties);
                return (!parameter.IsEmpty && (SwitchParameter)parameter.Value);
            }
        }

        public bool ConvertToUserFriendly
        {
            get
            {
                ParameterValue parameter = _parameters.Get(ParameterId.DontConvertValuesToFriendlyRepresentation);
                // This switch is inverted: absent gives true,
                // -DontConvertValuesToFriendlyRepresentation gives false, and passing that switch
                // as $false gives true again.
                return (parameter.IsEmpty || !(SwitchParameter)parameter.Value);
            }
        }

        public bool LoadAllAttributesAfterSearch
        {
            get
            {
                // All attributes are loaded after the search only when IncludeAllProperties is on
                // and no Type was given; with Type set this stays false even if the switch is
                // present.
                return (IncludeAll && _parameters.Get(ParameterId.Type).IsEmpty);
            }
        }

        public bool ReturnPropertyNamesOnly
        {
            get
            {
                ParameterValue parameter = _parameters.Get(ParameterId.ReturnPropertyNamesOnly);
                return (!parameter.IsEmpty && (SwitchParameter)parameter.Value);
            }
        }

        public bool SerializeObjects
        {
            get
            {
                ParameterValue parameter = _parameters.Get(ParameterId.SerializeValues);
                return (!parameter.IsEmpty && (SwitchParameter)parameter.Value);
            }
        }

        public SecurityMasks SecurityMask
        {
            get
            {
                ParameterValue parameter = _parameters.Get(ParameterId.SecurityMask);
                // Without the parameter the mask is SecurityMasks.None.
                return (!parameter.IsEmpty) ? (SecurityMasks)parameter.Value : SecurityMasks.None;
            }
        }

        /// <summary>
        /// These are plain stored values set by the consuming code, not read from the parameter
        /// collection.
        /// </summary>
        public IEnumerable<IControl> Controls { get; set; }
        public bool LookupFSP { get; set; }
        public bool ShowProgress { get; set; }
        public string ActivityName { get; set; }
        public int ProgressThreshold { get; set; }
    }
}
