using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    #region Command interface

    /// <summary>
    /// This enumeration defines the possible values for the type of attribute operations.
    /// </summary>
    public enum AttributeOperation
    {
        /// <summary>
        /// Add, Delete and Replace are 0, 1 and 2, so default(AttributeOperation) is Add.
        /// </summary>
        Add,
        Delete,
        Replace,
    }
    /// <summary>
    /// BeginProcessing runs once with all parameters, ProcessRecord runs once per input record, and
    /// EndProcessing runs once at the end.
    /// </summary>
    public interface ICommand
    {
        #region Methods

        /// <summary>
        /// This method is intended to process any command parameters and perform any requested setup operations.
        /// </summary>
        /// <param name="parameters">A collection of parameters that are inputs to the command.</param>
        void BeginProcessing(IParameterCollection parameters);

        /// <summary>
        /// This method is intended to process each record of command input, one record at a time. 
        /// Within this method, you can do one of the following:
        /// Assign the data from one or multiple parameters onto the given instance of command input data to create a record consumable by business logic.
        /// Assign the data from one or multiple parameters onto the given instance of command input data to create multiple records consumable by business logic.
        /// </summary>
        /// <param name="record">This is the instance of a command input used to collect data from one or multiple parameters and to create a record consumable by business logic.</param>
        void ProcessRecord(IParameterCollection record);

        /// <summary>
        /// This method is intended to perform any clean-up after the command has been issued and all input has been processed by the business logic.
        /// Within this method, you can retrieve output data from business logic.
        /// </summary>
        void EndProcessing();

        #endregion
    }

    #endregion

    /// <summary>
    /// This class defines the names of commands.
    /// </summary>
    public static class CommandNames
    {
        #region Constant names

        /// <summary>
        /// Command name for search operations.
        /// </summary>
        public const string OperationSearch = "Operation.Search";
        /// <summary>
        /// Command name for task search operations.
        /// </summary>
        public const string TaskSearch = "TaskUI.Search";
        /// <summary>
        /// Command name for task actions.
        /// </summary>
        public const string TaskAction = "TaskUI.Action";

        #endregion
    }

    #region Directory attributes

    /// <summary>
    /// Schema information for a single attribute; only its syntax is exposed.
    /// </summary>
    public interface IAttributeInfo
    {
        #region Methods

        /// <summary>
        /// Gets the syntax of atrribute.
        /// </summary>
        ISyntax Syntax { get; }

        #endregion
    }

    #endregion

    #region Classes

    /// <summary>
    /// Schema information for a single object class.
    /// </summary>
    public interface IClassInfo
    {
        #region Methods

        /// <summary>
        /// Gets the default category of the class.
        /// </summary>
        string DefaultCategory { get; }

        /// <summary>
        /// Gets the LDAP display name of the class.
        /// </summary>
        string LdapDisplayName { get; }

        /// <summary>
        /// Gets the names of attributes of the objects of the class.
        /// </summary>
        string[] AllAttributes { get; }

        #endregion
    }

    #endregion Classes

    #region DefaultAttributes

    /// <summary>
    /// Each list names the attributes loaded for that kind of object by default.
    /// </summary>
    public interface IDefaultAttributes
    {
        #region Properties

        /// <summary>
        /// Gets the list of attributes to load for object by default.
        /// </summary>
        IEnumerable<string> DefaultAttributesForGenericObject { get; }

        /// <summary>
        /// Gets the list of attributes to load for user by default.
        /// </summary>
        IEnumerable<string> DefaultAttributesForUser { get; }

        /// <summary>
        /// Gets the list of attributes to load for group by default.
        /// </summary>
        IEnumerable<string> DefaultAttributesForGroup { get; }

        /// <summary>
        /// Gets the list of attributes to load for computer by default.
        /// </summary>
        IEnumerable<string> DefaultAttributesForComputer { get; }

        /// <summary>
        /// Gets the list of attributes to load for PSO by default.
        /// </summary>
        IEnumerable<string> DefaultAttributesForPasswordSettingObject { get; }

        #endregion
    }

    #endregion

    #region General Settings
    /// <summary>
    /// Besides the two exclusion lists, this names the attributes whose values are treated as
    /// TimeSpan or DateTime on output.
    /// </summary>
    public interface IDefaultOutputSettings
    {
        #region Properties

        /// <summary>
        /// Gets names of attributes that need to be excluded from output by default.
        /// </summary>
        IEnumerable<string> ExcludeAttributes { get; }

        /// <summary>
        /// Gets names of attributes that need to be excluded from output by default, if current search is not base search.
        /// </summary>
        IEnumerable<string> ExcludeAttributesIfNonBaseSearch { get; }

        /// <summary>
        /// Gets names of attributes that are of <see cref="TimeSpan"/>s type.
        /// </summary>
        IEnumerable<string> TimeSpanAttributes { get; }

        /// <summary>
        /// Gets names of attributes that are <see cref="DateTime"/>s.
        /// </summary>
        IEnumerable<string> DateTimeAttributes { get; }

        #endregion
    }

    /// <summary>
    /// This interface should be implemented by classes that complete settings for LDAP and PowerShell searches.
    /// </summary>
    public interface IDefaultSearchSettings
    {
        #region Methods

        /// <summary>
        /// Gets the initial <see cref="SearchScope"/> that defines how deep to search.
        /// </summary>
        SearchScope SearchScope { get; }

        /// <summary>
        /// Gets the maximum number of records to be returned.
        /// </summary>
        int SizeLimit { get; }

        /// <summary>
        /// Gets the page size for queries.
        /// </summary>
        int PageSize { get; }

        /// <summary>
        /// This property indicates whether to use wildcards or not.
        /// </summary>
        WildcardMode WildcardMode { get; }

        #endregion
    }
    #endregion  DefaultSettings

    #region DirectoryAttributes

    /// <summary>
    /// A read-only name and value pair for one attribute, as listed by
    /// IObjectCache.AttributesInCache.
    /// </summary>
    public interface IDirectoryAttribute
    {
        #region Methods

        string Name { get; }
        object Value { get; }

        #endregion
    }

    #endregion

    #region Directory Info

    /// <summary>
    /// This interface provides access to the information about environment.
    /// </summary>
    public interface IDirectoryInfo
    {
        #region Methods

        /// <summary>
        /// This property provides the DN of the Active Directory container.
        /// </summary>
        string ActiveDirectoryContainer { get; }

        /// <summary>
        /// This property provides the configuration naming context.
        /// </summary>
        string ConfigurationNamingContext { get; }

        /// <summary>
        /// This property provides the default search context.
        /// </summary>
        string DefaultSearchContext { get; }

        /// <summary>
        /// This property provides the NetBIOS domain name.
        /// </summary>
        string DomainNetbiosName { get; }

        /// <summary>
        /// This property provides the schema naming context.
        /// </summary>
        string SchemaNamingContext { get; }

        /// <summary>
        /// This property provides the naming contexts.
        /// </summary>
        string[] NamingContexts { get; }

        /// <summary>
        /// This method provides the mode of current domain controller.
        /// </summary>
        AdOperationMode DcOperationMode { get; }

        #endregion
    }

    /// <summary>
    /// Builds the IDirectoryInfo from services obtained through the given locator.
    /// </summary>
    public interface IDirectoryInfoFactory
    {
        #region Methods

        IDirectoryInfo Create(IServiceLocator serviceLocator);

        #endregion
    }
    #endregion

    #region Environment

    /// <summary>
    /// Bundle of the services a command works with. SetUserCmdlet uses HostServices to write output
    /// and ObjectBuilder to build that output from a DN.
    /// </summary>
    public interface IEnvironment
    {
        #region Properties

        /// <summary>
        /// This method provides the directory through witch you can access all the environment.
        /// </summary>
        IDirectory Directory { get; }

        /// <summary>
        /// This property provides the information about environment.
        /// </summary>
        IDirectoryInfo DirectoryInfo { get; }

        /// <summary>
        /// This property provides the <see cref="IIdentityDNResolver"/> that can convert <see cref="IObjectIdentity"/>
        /// to distinguished name.
        /// </summary>
        IIdentityDNResolver DNResolver { get; }

        /// <summary>
        /// This property provides the <see cref="IIdentityGuidResolver"/> that converts <see cref="IObjectIdentity"/> to
        /// <see cref="Guid"/>.
        /// </summary>
        IIdentityGuidResolver GuidResolver { get; }

        /// <summary>
        /// This property provides the <see cref="IIdentitySidResolver"/> that converts <see cref="IObjectIdentity"/> to
        /// <see cref="SecurityIdentifier"/>.
        /// </summary>
        IIdentitySidResolver SidResolver { get; }

        IHostServices HostServices { get; }

        IDefaultSettings DefaultSettings { get; }

        ISchema Schema { get; }

        IClassFactory ClassFactory { get; }

        IObjectServices ObjectServices { get; }

        IRequirementsValidator Requires { get; }

        IObjectCacheBuilder ObjectCacheBuilder { get; }

        IObjectFactory ObjectFactory { get; }

        IOutputObjectBuilder ObjectBuilder { get; }

        IMultiValueAttributeReader AttributeReader { get; }

        IAttributeScopeQuery AttributeScopeQuery { get; }

        ITypeFilterBuilder TypeFilterBuilder { get; }

        #endregion
    }


    #endregion

    #region HostServices


    /// <summary>
    /// Output, warnings, errors and confirmation requests sit behind this interface, so code
    /// holding only an IEnvironment can report to the host and ask for confirmation.
    /// </summary>
    public interface IHostServices
    {
        #region Methods

        void ThrowTerminatingError(Exception exception, string message, object targetObject);

        void WriteObject(object sendToPipeline);

        void WriteWarning(string warning);

        void WriteError(Exception exception, string message, object targetObject);

        /// <summary>
        /// Takes both a target and an action, unlike the single-argument ShouldProcess the cmdlet
        /// calls.
        /// </summary>
        bool ShouldProcess(string target, string action);

        #endregion
    }

    #endregion

    #region IdentityDNResolver

    public interface IIdentityDNResolver
    {
        #region Methods

        /// <summary>
        /// Determines DN of the object specified by its identity.
        /// </summary>
        /// <param name="identity">Object identity.</param>
        /// <returns>Distinguished name.</returns>
        /// <exception cref="ObjectNotFoundBLException">
        /// The object is not found.
        /// </exception>
        string GetDN(IObjectIdentity identity);

        /// <summary>
        /// Determines DN of the object specified by its identity.
        /// </summary>
        /// <param name="identity">Object identity.</param>
        /// <param name="objectClass">LDAP displayName of class to use when building the DN from an NT.  If null, ignored.</param>
        /// <returns>Distinguished name.</returns>
        /// <exception cref="ObjectNotFoundBLException">
        /// The object is not found.
        /// </exception>
        string GetDN(IObjectIdentity identity, string objectClass);

        #endregion
    }
    #endregion


    #region Lookup

    /// <summary>
    /// There is one lookup per identity form. LookupUnknown also takes an object class, for input
    /// whose form is not known.
    /// </summary>
    public interface ILookup
    {
        #region Methods

        string LookupDN(string distinguishedName);

        string LookupCanonicalName(string canonicalName);

        string LookupAccountName(string accountName);

        string LookupUserPrincipalName(string userPrincipalName);

        string LookupGuid(string guid);

        string LookupSid(string sid);

        string LookupUnknown(string identity, string objectClass);

        #endregion
    }

    #endregion

    #region MembershipFilters

    /// <summary>
    /// Eight filters in four pairs. Each pair is direct or indirect membership, seen from the
    /// member's side (MemberOf) or from the group's side (ContainsMember), and each filter also has
    /// its negation.
    /// </summary>
    public interface IMembershipFilters
    {
        /// <summary>
        /// This property returns filter to find members of group.
        /// </summary>
        LdapFilter MemberOfFilter { get; }

        /// <summary>
        /// This returns filter to find non-members of group.
        /// </summary>
        LdapFilter NotMemberOfFilter { get; }

        /// <summary>
        /// This returns filter to find indirect members of group.
        /// </summary>
        LdapFilter IndirectMemberOfFilter { get; }

        /// <summary>
        /// This returns filter to find non-indirectly members of group.
        /// </summary>
        LdapFilter NotIndirectMemberOfFilter { get; }

        /// <summary>
        /// This property returns filter to find groups that contains object as member.
        /// </summary>
        LdapFilter ContainsMemberFilter { get; }

        /// <summary>
        /// This returns filter to find groups that does not contains object as member.
        /// </summary>
        LdapFilter NotContainsMemberFilter { get; }

        /// <summary>
        /// This returns filter to find groups that contains object as indirect member.
        /// </summary>
        LdapFilter ContainsIndirectMemberFilter { get; }

        /// <summary>
        /// This returns filter to find groups that does not containscontain object as indirect member.
        /// </summary>
        LdapFilter NotContainsIndirectMemberFilter { get; }
    }

    #endregion

    #region Objects

    /// <summary>
    /// Holds the attribute values of one directory object, located by Path. Values can be read by
    /// attribute name or by property name, through separate methods.
    /// </summary>
    public interface IObjectCache
    {
        #region Properties

        IDirectory Directory { get; }

        IEnumerable<IDirectoryAttribute> AttributesInCache { get; }

        AdsPath Path { get; }

        #endregion

        #region Methods

        object GetAttributeValue(string attributeName);

        object GetPropertyValue(string propertyName);

        void SetAttributeValue(string attributeName, object newValue);

        void AddAttributeValue(string attributeName, object newValue);

        void DeleteAttributeValue(string attributeName, object value);

        void LoadAttributes(IEnumerable<string> attributeNames);

        IDirectoryObject GetDirectoryObject();

        void Save();

        #endregion
    }

    #endregion

    #region ObjectCacheBuilder

    /// <summary>
    /// Builds one cache per object, reached by DN, GUID, SID or an existing search result.
    /// </summary>
    public interface IObjectCacheBuilder
    {
        #region Methods

        /// <summary>
        /// This method returns cache built on DN.
        /// </summary>
        /// <param name="dn">DN on which to build.</param>
        /// <returns>A new object cache, build on DN.</returns>
        IObjectCache Build(string dn);

        /// <summary>
        /// This method returns cache built on GUID.
        /// </summary>
        /// <param name="objectGuid">An <see cref="Guid"/> on which to build cache.</param>
        /// <returns>A new object cache.</returns>
        IObjectCache Build(Guid objectGuid);

        /// <summary>
        /// This method returns cache built on SID.
        /// </summary>
        /// <param name="sid">An <see cref="SecurityIdentifier"/> on which to build cache.</param>
        /// <returns>A new object cache.</returns>
        IObjectCache Build(SecurityIdentifier sid);

        /// <summary>
        /// This method returns cache built from LDAP search result.
        /// </summary>
        /// <param name="searchResult">LDAP search result.</param>
        /// <returns>A new object cache.</returns>
        IObjectCache Build(ISearchResult searchResult);

        #endregion
    }

    #endregion

    #region ObjectCacheFactory

    /// <summary>
    /// Unlike IObjectCacheBuilder, this creates a cache from a DN only.
    /// </summary>
    public interface IObjectCacheFactory
    {
        #region Methods

        /// <summary>
        /// This method creates new <see cref="IObjectCache"/> based on distinguished name.
        /// </summary>
        /// <param name="dn">Object distinguished name.</param>
        /// <returns>The object cache.</returns>
        IObjectCache Create(string dn);

        #endregion
    }

    #endregion

    #region ObjectFactory

    /// <summary>
    /// Turns a populated cache into an object. The RootDSE has its own method and return type.
    /// </summary>
    public interface IObjectFactory
    {
        #region Methods

        GenericDirectoryObject Create(IObjectCache cache);
        RootDSEObject CreateRootDSE(IObjectCache cache);

        #endregion
    }
    #endregion Factory

    #region ObjectIdentity

    /// <summary>
    /// This interface identifies a directory object by a value and the formats in which that value can be recognized.
    /// </summary>
    public interface IObjectIdentity
    {
        #region Properties

        /// <summary>
        /// Value is the identity text as given. PossibleFormats lists the NameFormat values it may
        /// be read as, and a single string can fit more than one.
        /// </summary>
        string Value { get; }

        NameFormat[] PossibleFormats { get; }

        #endregion
    }
    #endregion

    /// <summary>
    /// Each check returns nothing, so a caller cannot branch on the result; an unmet requirement
    /// can only surface from inside the call.
    /// </summary>
    public interface IRequirementsValidator
    {
        #region Methods

        void ActiveRolesServer();

        void Windows2008AdMode();

        /// <summary>
        /// Takes the name of the feature that needs the later version.
        /// </summary>
        void Windows2003OrLater(string feature);

        void NoActiveRoles();

        #endregion
    }

    #region Schema

    /// <summary>
    /// Lookups go by LDAP display name, except GetClassByDN, which takes the DN of the class. The
    /// IsValid methods test a name without fetching its definition.
    /// </summary>
    public interface ISchema
    {
        #region Methods

        IClassInfo GetClass(string ldapDisplayName);

        IAttributeInfo GetAttribute(string ldapDisplayName);

        IClassInfo GetClassByDN(string classDN);

        bool IsValidClassName(string className);

        bool IsValidAttributeName(string attributeName);

        #endregion
    }

    #endregion

    #region ServiceLocator

    /// <summary>
    /// Resolve returns a registered service. BuildUp fills dependencies into an object that already
    /// exists, and its non-generic form serves when the type is known only at run time.
    /// </summary>
    public interface IServiceLocator
    {
        #region Methods

        T Resolve<T>();

        T BuildUp<T>(T obj);

        object BuildUp(Type type, object obj);

        #endregion
    }

    #endregion

    #region GeneralEnumerations

    /// <summary>
    /// This enumeration indicates type of AND or OR expression.
    /// </summary>
    public enum LdapComplexFilterType
    {
        And,
        Or
    }

    /// <summary>
    /// This enumeration indicates type of operator used for filters.
    /// </summary>
    public enum LdapOperatorType
    {
        /// <summary>
        /// BitwiseAnd, BitwiseOr and Chain have no operator of their own in LDAP filter text.
        /// Active Directory expresses them as extensible matching rules.
        /// </summary>
        Equal,
        ApproximatelyEqual,
        GreaterOrEqual,
        LesserOrEqual,
        BitwiseAnd,
        BitwiseOr,
        Chain
    }

    /// <summary>
    /// This enumeration defines the formats, in which identity can be recognized.
    /// </summary>
    public enum NameFormat
    {
        /// <summary>
        /// Unknown is 0 and is therefore the default value.
        /// </summary>
        Unknown,
        ArsDirectoryObject,
        Path,
        DistinguishedName,
        PseudoDN,
        Sid,
        Guid,
        AccountName,
        UserPrincipalName,
        CanonicalName,
        Anr,
    }

    /// <summary>
    /// This enumeration defines indexes for parameters known by Management Automation.
    /// </summary>
    public enum ParameterId
    {
        #region Parameter ids

        /// <summary>
        /// Values are implicit and follow declaration order, so inserting or removing a member
        /// renumbers every member after it.
        /// </summary>
        OperationID,
        TaskID,
        Task,
        TaskType,
        OperationType,
        OperationStatus,
        InitiatedBy,
        InitiatedByMe,
        TargetObject,
        TargetObjectType,
        Parent,
        AttributesChanges,
        AttributesModified,
        Operation,
        TaskStatus,
        Approver,
        ApproverIsMe,
        CompletedBy,
        CompletedByMe,
        InitiatedAfter,
        InitiatedBefore,
        InitiatedOn,
        InitiatedRecently,
        CompletedAfter,
        CompletedBefore,
        CompletedOn,
        CompletedRecently,
        CreatedRecently,
        Reason,
        Force,
        TaskAction,
        AccessTemplate,
        AccountDisabled,
        AccountEnabled,
        AccountExpiresAfter,
        AccountExpiresBefore,
        AccountNeverExpires,
        AccountLocked,
        AccountPasswordNeverExpires,
        Anr,
        AttributeScopeQuery,
        ChangedAfter,
        ChangedAt,
        ChangedBefore,
        City,
        ContainsMember,
        ContainsIndirectMember,
        Company,
        ComputerRole,
        CreatedAfter,
        CreatedOn,
        CreatedBefore,
        Department,
        Description,
        DisplayName,
        DirectoryObject,
        DnsName,
        DontConvertValuesToFriendlyRepresentation,
        DontUseDefaultIncludedProperties,
        Dynamic,
        Empty,
        ExcludedProperties,
        Fax,
        FirstName,
        GroupType,
        GroupScope,
        HomeDirectory,
        HomeDrive,
        HomePhone,
        Identity,
        IncludeAllProperties,
        IncludedProperties,
        IndirectMemberOf,
        Initials,
        LastKnownParent,
        LastName,
        LdapFilter,
        LinkEnabled,
        LinkDisabled,
        LinkFlags,
        Location,
        LockoutDuration,
        LockoutTreshold,
        LogonScript,
        Email,
        ManagedBy,
        Manager,
        MaximumPasswordAge,
        MinimumPasswordAge,
        MinimumPasswordLength,
        MobilePhone,
        MemberOf,
        Name,
        Nested,
        NotContainsMember,
        NotContainsIndirectMember,
        Notes,
        NotIndirectMemberOf,
        NotMemberOf,
        ObjectAttributes,
        Office,
        OSName,
        OSVersion,
        OSServicePack,
        Pager,
        PageSize,
        PasswordComplexityEnabled,
        PasswordHistoryLength,
        PhoneNumber,
        PostalCode,
        PostOfficeBox,
        Precedence,
        Predefined,
        ProfilePath,
        ResetLockoutCounterAfter,
        ReturnPropertyNamesOnly,
        ReversibleEncriptionEnabled,
        SamAccountName,
        SearchRoot,
        SearchScope,
        SecurityMask,
        SerializeValues,
        SizeLimit,
        StateOrProvince,
        StreetAddress,
        SynchronizedWithAD,
        Title,
        Tombstone,
        Trustee,
        Type,
        UseDefaultExcludedProperties,
        UseDefaultExcludedpropertiesExcept,
        UserPrincipalName,
        WebPage,
        WildcardMode,
        #endregion
    }

    #endregion
}
