/*
 * Turns cmdlet parameters into directory search preferences in two stages.
 * CreateGenericPreferences reads every supported parameter once, falling back to injected defaults
 * or fixed values when a parameter is empty. CreateObjectSearchPreferences then derives
 * preferences for one identity from that generic result, copying every setting and overriding only
 * the search root and scope, so it must be given the output of the first stage. Search-root
 * identities are resolved to DNs, and when recycled objects are requested a root may be redirected
 * to the domain's deleted objects container. Attribute scope queries and controls run requirement
 * checks before they are accepted.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.DirectoryServices;
    using System.Linq;
    using Data;
    using DirectoryAccess;
    using Parameters;
    using Services.Search;
    using Utility;

    internal class SearchPreferencesBuilder : ISearchPreferencesBuilder
    {
        private readonly IIdentityDNResolver resolver;
        private readonly IDefaultSettings defaults;
        private readonly IRequirementsValidator requires;
        private readonly IDirectoryInfo directoryInfo;
        private readonly IObjectCacheBuilder cacheBuilder;
        private readonly Directory.Classes.IClassFactory classFactory;

        public SearchPreferencesBuilder(IIdentityDNResolver resolver, IDefaultSettings defaults, IRequirementsValidator requires,
                                        IDirectoryInfo directoryInfo, IObjectCacheBuilder cacheBuilder, Directory.Classes.IClassFactory classFactory)
        {
            this.resolver = resolver;
            this.defaults = defaults;
            this.requires = requires;
            this.directoryInfo = directoryInfo;
            this.cacheBuilder = cacheBuilder;
            this.classFactory = classFactory;
        }

        /// <summary>
        /// Each property is resolved independently from the same collection. An unresolvable
        /// search-root identity throws ObjectNotFoundException here, so the whole build fails
        /// rather than returning partial preferences. ActivityName stays null when no progress
        /// activity is given.
        /// </summary>
        ISearchPreferences ISearchPreferencesBuilder.CreateGenericPreferences(IParameterCollection parameters)
        {
            DirectorySearchPreferences preferences = new DirectorySearchPreferences
            {
                LoadAllAttributesAfterSearch = ResolveIncludeAllAttributes(parameters),
                PageSize = ResolvePageSize(parameters),
                ReturnPropertyNamesOnly = ResolveReturnPropertyNamesOnly(parameters),
                AttributeScopeQuery = ResolveAttributeScopeQuery(parameters),
                ConvertToUserFriendly = ResolveConvertToUserFriendly(parameters),
                SearchRoot = ResolveSearchRoot(parameters),
                SearchScope = ResolveSearchScope(parameters),
                SecurityMask = ResolveSecurityMask(parameters),
                SerializeObjects = ResolveSerializeObjects(parameters),
                SizeLimit = ResolveSizeLimit(parameters),
                Tombstone = ResolveTombstone(parameters),
                Type = ResolveType(parameters),
                WildcardMode = ResolveWildcardMode(parameters),
                Controls = ResolveControls(parameters),
                LookupFSP = ResolveLookupFSP(parameters),
                ShowProgress = ResolveValue(parameters, ParameterId.ShowProgress, defaults.ShowProgress),
                ProgressThreshold = ResolveValue(parameters, ParameterId.ProgressThreshold, defaults.ProgressThreshold),
                ActivityName = ResolveValue<string>(parameters, ParameterId.ProgressActivity, null)
            };

            return preferences;
        }

        ISearchPreferences ISearchPreferencesBuilder.CreateObjectSearchPreferences(ISearchPreferences genericPreferences, IIdentityDescriptor descriptor)
        {
            // An explicit object DN wins. Otherwise the generic search roots are used, and if none
            // were given the directory's default search context becomes the single root.
            var searchRoot = descriptor.ObjectDN == null
                                 ? (genericPreferences.SearchRoot ?? new[] {directoryInfo.DefaultSearchContext})
                                 : new[] {descriptor.ObjectDN};

            // Every generic setting is copied field by field, so a property added to the generic
            // preferences must also be added here or it is lost. Scope is narrowed to Base
            // whenever a DN is known or an attribute scope query is set: for example, ObjectDN set
            // with a generic scope of Subtree yields Base. The generic scope carries over only
            // when there is no DN and no query.
            return new DirectorySearchPreferences
            {
                AttributeScopeQuery = genericPreferences.AttributeScopeQuery,
                ConvertToUserFriendly = genericPreferences.ConvertToUserFriendly,
                LoadAllAttributesAfterSearch = genericPreferences.LoadAllAttributesAfterSearch,
                PageSize = genericPreferences.PageSize,
                SizeLimit = genericPreferences.SizeLimit,
                ReturnPropertyNamesOnly = genericPreferences.ReturnPropertyNamesOnly,
                SecurityMask = genericPreferences.SecurityMask,
                SerializeObjects = genericPreferences.SerializeObjects,
                Tombstone = genericPreferences.Tombstone,
                Type = genericPreferences.Type,
                WildcardMode = genericPreferences.WildcardMode,
                Controls = genericPreferences.Controls,
                SearchRoot = searchRoot,
                SearchScope = descriptor.ObjectDN == null && genericPreferences.AttributeScopeQuery == null
                                  ? genericPreferences.SearchScope
                                  : System.DirectoryServices.SearchScope.Base,
                LookupFSP = genericPreferences.LookupFSP,
                ShowProgress = genericPreferences.ShowProgress,
                ProgressThreshold = genericPreferences.ProgressThreshold,
                ActivityName = genericPreferences.ActivityName
            };
        }

        /// <summary>
        /// Tests only whether the parameter is present, not its value, so any supplied value counts
        /// as true.
        /// </summary>
        private static bool ShowRecycled(IParameterCollection parameters)
        {
            return !parameters.Get(ParameterId.ShowRecycled).IsEmpty;
        }

        /// <summary>
        /// Redirection needs both ShowRecycled present and Tombstone set. The object at the root DN
        /// is then loaded as a domainDNS class, and its deleted objects container replaces the root
        /// only when restore is available; otherwise the original DN is kept.
        /// </summary>
        private string UpdateSearchRootForRecycled(string originalDN, IParameterCollection parameters)
        {
            if (!ShowRecycled(parameters) || !ResolveTombstone(parameters))
            {
                return originalDN;
            }

            IObjectCache cache = cacheBuilder.FromDN(originalDN);
            Directory.Classes.IDomainDNSClass domain = classFactory.GetDomainDNS(cache);

            return domain.IsRestoreAvailable ? domain.DeletedObjectsContainerDN : originalDN;
        }

        #region Resolve Methods

        /// <summary>
        /// Returns null rather than an empty list when no root is given, which lets
        /// CreateObjectSearchPreferences fall back to the default search context. Identities are
        /// resolved in order, and each resolved DN may be redirected for recycled objects.
        /// </summary>
        private IEnumerable<string> ResolveSearchRoot(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.SearchRoot);
            if (f.IsEmpty) return null;

            IEnumerable<IIdentityParameter> searchRoots = QConvert.ToArray(f.Value).Cast<IIdentityParameter>();
            var rootDNs = searchRoots.Select(
                searchRoot =>
                    {
                        string stringValue = resolver.GetDN(searchRoot.Identity);
                        if (stringValue == null)
                        {
                            throw new ObjectNotFoundException(string.Format(StringTable.E_CANT_RESOLVE_OBJECT, searchRoot.Identity.Value));
                        }
                        return UpdateSearchRootForRecycled(stringValue, parameters);
                    });

            // ToArray forces the lazy Select to run now. This makes unresolvable identities throw
            // while the preferences are built, and stops resolution from being repeated on every
            // enumeration.
            return rootDNs.ToArray();
        }

        private SearchScope ResolveSearchScope(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.SearchScope);
            if (f.IsEmpty) return defaults.SearchScope;

            return (SearchScope)f.Value;
        }

        /// <summary>
        /// The value is unboxed straight to int, so the parameter must hold an int. Otherwise the
        /// configured default applies.
        /// </summary>
        private int ResolveSizeLimit(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.SizeLimit);
            if (!f.IsEmpty) return (int)f.Value;

            return defaults.SizeLimit;
        }

        /// <summary>
        /// Auto is the fixed fallback when no mode is supplied.
        /// </summary>
        private static WildcardMode ResolveWildcardMode(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.WildcardMode);
            if (!f.IsEmpty) return (WildcardMode)f.Value;

            return WildcardMode.Auto;
        }

        /// <summary>
        /// True only when the switch is supplied and set; a switch passed explicitly as false gives
        /// false.
        /// </summary>
        private static bool ResolveTombstone(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.Tombstone);
            return !f.IsEmpty && (bool)((System.Management.Automation.SwitchParameter)f.Value);
        }

        /// <summary>
        /// Null is passed through, and TypeDescriptorBuilder treats it as an empty type.
        /// </summary>
        private static string ResolveType(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.Type);
            if (!f.IsEmpty) return (string)f.Value;

            return null;
        }

        private int ResolvePageSize(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.PageSize);
            if (!f.IsEmpty) return (int)f.Value;

            return defaults.PageSize;
        }

        /// <summary>
        /// The requirement check runs only when a query is actually supplied.
        /// </summary>
        private string ResolveAttributeScopeQuery(IParameterCollection parameters)
        {
            ParameterValue p = parameters.Get(ParameterId.AttributeScopeQuery);
            if (p.IsEmpty) return null;

            requires.Windows2003OrLater("AttributeScopeQuery");

            return (string)p.Value;
        }

        private static bool IncludeAll(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.IncludeAllProperties);
            return !f.IsEmpty && (bool)((System.Management.Automation.SwitchParameter)f.Value);
        }

        /// <summary>
        /// The logic is inverted: friendly conversion stays on unless the Dont switch is supplied
        /// and set.
        /// </summary>
        private static bool ResolveConvertToUserFriendly(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.DontConvertValuesToFriendlyRepresentation);
            return f.IsEmpty || !((bool)((System.Management.Automation.SwitchParameter)f.Value));
        }

        /// <summary>
        /// Loading all attributes after the search needs IncludeAllProperties and no Type
        /// parameter. With a Type given, it is false even if IncludeAllProperties is set.
        /// </summary>
        private static bool ResolveIncludeAllAttributes(IParameterCollection parameters)
        {
            return IncludeAll(parameters) && parameters.Get(ParameterId.Type).IsEmpty;
        }

        private static bool ResolveReturnPropertyNamesOnly(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.ReturnPropertyNamesOnly);
            return !f.IsEmpty && (bool)((System.Management.Automation.SwitchParameter)f.Value);
        }

        private static bool ResolveSerializeObjects(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.SerializeValues);
            return !f.IsEmpty && (bool)((System.Management.Automation.SwitchParameter)f.Value);
        }

        /// <summary>
        /// Unlike the other flags, this value is unboxed directly as bool rather than read as a
        /// SwitchParameter.
        /// </summary>
        private static bool ResolveLookupFSP(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.LookupFSP);
            return !f.IsEmpty && (bool)f.Value;
        }

        private static System.DirectoryServices.SecurityMasks ResolveSecurityMask(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.SecurityMask);
            if (!f.IsEmpty) return (SecurityMasks)f.Value;

            return System.DirectoryServices.SecurityMasks.None;
        }

        /// <summary>
        /// Returns an empty sequence rather than null when no controls are given. Hashtable entries
        /// become controls, and null or empty values are replaced by the literal text "null". For
        /// example, @{a=$null; b=''; c=5} yields a="null", b="null", c="5". Order follows hashtable
        /// enumeration.
        /// </summary>
        private IEnumerable<Directory.IControl> ResolveControls(IParameterCollection parameters)
        {
            ParameterValue f = parameters.Get(ParameterId.Control);
            if (f.IsEmpty) return Enumerable.Empty<Directory.IControl>();

            requires.ActiveRolesServer(ParameterId.Control);

            Hashtable value = (Hashtable)f.Value;
            var controls = from de in value.Cast<DictionaryEntry>()
                           let controlValue = de.Value ?? "null"
                           let strValue = controlValue.ToString()
                           let finalValue = string.IsNullOrEmpty(strValue) ? "null" : strValue
                           select new Directory.ControlImpl
                           {
                               Name = de.Key.ToString(),
                               Value = finalValue
                           };

            // Materialized so each later enumeration sees the same control objects.
            return controls.ToArray();
        }

        /// <summary>
        /// Unboxing needs the stored value to be exactly of type T, so a mismatched parameter type
        /// throws InvalidCastException instead of falling back to the default.
        /// </summary>
        private static T ResolveValue<T>(IParameterCollection parameters, ParameterId id, T defaultValue)
        {
            ParameterValue value = parameters.Get(id);
            if (!value.IsEmpty)
            {
                return (T)value.Value;
            }
            return defaultValue;
        }

        #endregion
    }
}
