using System;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    #region General enums

    /// <summary>
    /// This enumeration defines possible values for the mode of DC. 
    /// </summary>
    public enum AdOperationMode
    {
        /// <summary>
        /// Unknown is given no value and takes 4, which places it above every known mode.
        /// </summary>
        Windows2000Mixed = 0,
        Windows2000Native = 1,
        Windows2003 = 2,
        Windows2008 = 3,
        Unknown,
    }

    /// <summary>
    /// Disconnect is 0 and Terminate is 1, the integers that SetUserCmdlet's
    /// TsBrokenConnectionAction takes. That parameter is an int, so binding does not restrict it to
    /// these two values.
    /// </summary>
    public enum BrokenConnectionActionType
    {
        Disconnect,
        Terminate
    }

    #endregion General enums

    /// <summary>
    /// Each method returns a class-specific view over the given IObjectCache.
    /// </summary>
    public interface IClassFactory
    {
        ITopClass GetTop(IObjectCache cache);

        IGroupClass GetGroup(IObjectCache cache);

        ISecurityPrincipalClass GetSecurityPrincipal(IObjectCache cache);

        IOrganizationalPersonClass GetOrganizationalPerson(IObjectCache cache);

        IPersonClass GetPerson(IObjectCache cache);

        IPsoClass GetPso(IObjectCache cache);

        IUserClass GetUser(IObjectCache cache);

        IComputerClass GetComputer(IObjectCache cache);

        IDomainDNSClass GetDomainDNS(IObjectCache cache);

        IMailRecipientClass GetMailRecipient(IObjectCache cache);

        IEdsTopClass GetEdsTop(IObjectCache cache);

        IEdsACEClass GetEdsACE(IObjectCache cache);

        IEdsVersionInfoClass GetEdsVersionInfo(IObjectCache cache);

        /// <summary>
        /// Written fully qualified because no using directive in this file imports the
        /// Directory.Classes namespace.
        /// </summary>
        SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes.IEdsClientSession GetEdsClientSession(IObjectCache cache);
    }

    #region Common interfaces

    /// <summary>
    /// This interface provides acces to common AD properties.
    /// </summary>
    public interface ICommonProperties
    {
        #region Methods

        /// <summary>
        /// This property provides distinguished name of the object.
        /// </summary>
        string DN { get; }

        /// <summary>
        /// This property provides LDAP display name of the object.
        /// </summary>
        string ObjectClass { get; }

        /// <summary>
        /// This property provides hierarchy of classes for the object.
        /// </summary>
        string[] ObjectClassHierarchy { get; }

        /// <summary>
        /// This property provides GUID of the object.
        /// </summary>
        Guid Guid { get; }

        #endregion
    }

    #endregion Common interfaces

    public interface IComputerClass : ICommonProperties
    {
        #region Properties

        ComputerRole ComputerRole { get; }

        string DNSHostName { get; }

        string Location { get; }

        string OperatingSystem { get; }

        string OperatingSystemVersion { get; }

        string OperataingSystemHotfix { get; }

        string OperatingSystemServicePack { get; }

        #endregion
    }

    #region Domain classes

    /// <summary>
    /// This interface provides direct access to properties of domain DNS.
    /// </summary>
    public interface IDomainDNSClass : ISecurityPrincipalClass, ICommonProperties
    {
        #region Properties

        string DnsName { get; }

        /// <summary>
        /// The TimeSpan values are nullable and can be absent, while the counts and lengths are
        /// plain ints.
        /// </summary>
        TimeSpan? MinimumPasswordAge { get; }

        TimeSpan? MaximumPasswordAge { get; }

        TimeSpan? LockoutDuration { get; }

        int LockoutTreshold { get; }

        TimeSpan? ResetLockoutCounterAfter { get; }

        int PasswordHistoryLength { get; }

        int MinimumPasswordLength { get; }

        #endregion
    }
    #endregion Domain classes

    #region ACE

    /// <summary>
    /// This interface provides direct access to ACE.
    /// </summary>
    public interface IEdsACEClass
    {
        #region Methods

        /// <summary>
        /// Only IsSynchronizedWithAD, AccessTemplateGUID and TrusteeSID have setters; both DNs and
        /// SecurableObjectGuid are read-only.
        /// </summary>
        bool IsSynchronizedWithAD { get; set; }

        string AccessTemplateDN { get; }

        Guid AccessTemplateGUID { get; set; }

        string SecurableObjectDN { get; }

        Guid SecurableObjectGuid { get; }

        /// <summary>
        /// Returns trustee as SID.
        /// </summary>
        SecurityIdentifier TrusteeSID { get; set; }

        #endregion
    }
    #endregion
}
