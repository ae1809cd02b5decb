/*
 * Every method takes an IObjectCache and returns a class-specific interface for it, such as
 * ITopClass, IUserClass or IDomainDNSClass, so one cached object can be read through several of
 * these interfaces.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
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

        /// <summary>
        /// GetMailRecipient, and each Eds getter except GetEdsTop, returns an interface that does
        /// not extend ICommonProperties, so no DN or Guid is available through it.
        /// </summary>
        IMailRecipientClass GetMailRecipient(IObjectCache cache);

        IEdsTopClass GetEdsTop(IObjectCache cache);
        IEdsACEClass GetEdsACE(IObjectCache cache);
        IEdsVersionInfoClass GetEdsVersionInfo(IObjectCache cache);

        IEdsClientSession GetEdsClientSession(IObjectCache cache);

        IEdsRequestStorageConfiguration GetEdsRequestStorageConfiguration(
            IObjectCache cache);
    }
}
