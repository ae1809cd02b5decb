/*
 * Builds the object-class wrappers used by the business logic, each bound to the caller's object
 * cache and the shared multi-value attribute reader. For top, group, PSO and user objects the
 * concrete class depends on the connected server type, read from the directory on every call
 * rather than once at construction. All other getters return one fixed implementation. User
 * classes also receive this factory, so they can create further class wrappers themselves.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using ServerType = SybeTix.ArsPowerShellSnapIn.DirectoryAccess.ServerType;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public class ClassFactory : IClassFactory
    {
        readonly IDirectory _directory;
        readonly IDirectoryInfo _directoryInfo;
        readonly IMultiValueAttributeReader _attributeReader;

        public ClassFactory(IDirectory directory, IDirectoryInfo directoryInfo, IMultiValueAttributeReader attributeReader)
        {
            _directory = directory;
            _directoryInfo = directoryInfo;
            _attributeReader = attributeReader;
        }

        public ITopClass GetTop(IObjectCache cache)
        {
            // Only ARS servers get the Ars variant. Any other server type, including unknown ones,
            // falls back to the plain class.
            if (_directory.ServerType == ServerType.Ars)
                return new ArsTopClass(cache, _attributeReader);
            return new TopClass(cache, _attributeReader);
        }

        public IGroupClass GetGroup(IObjectCache cache)
        {
            if (_directory.ServerType == ServerType.Ars)
                return new ArsGroupClass(cache, _attributeReader);
            return new GroupClass(cache, _attributeReader);
        }

        public ISecurityPrincipalClass GetSecurityPrincipal(IObjectCache cache)
        {
            // Unlike most wrappers, this one also gets the directory itself, not just the cache
            // and attribute reader.
            return new SecurityPrincipalClass(cache, _attributeReader, _directory);
        }

        public IOrganizationalPersonClass GetOrganizationalPerson(IObjectCache cache)
        {
            return new OrganizationalPersonClass(cache, _attributeReader);
        }

        public IPersonClass GetPerson(IObjectCache cache)
        {
            return new PersonClass(cache, _attributeReader);
        }

        public IPsoClass GetPso(IObjectCache cache)
        {
            if (_directory.ServerType == ServerType.Ars)
                return new ArsPsoClass(cache, _attributeReader);
            return new PsoClass(cache, _attributeReader);
        }

        public IUserClass GetUser(IObjectCache cache)
        {
            // For AD, the domain controller operation mode picks the class. Windows2008 mode
            // yields Ad2008UserClass, and every other mode yields AdUserClass. ARS and ADAM each
            // have their own class.
            switch (_directory.ServerType)
            {
                case ServerType.Ad:
                    if (_directoryInfo.DcOperationMode == AdOperationMode.Windows2008)
                        return new Ad2008UserClass(cache, _attributeReader, this);
                    else
                        return new AdUserClass(cache, _attributeReader, this);
               case ServerType.Ars:
                    return new ArsUserClass(cache, _attributeReader, this);
                case ServerType.Adam:
                    return new AdamUserClass(cache, _attributeReader, this);
            }
            
            // Server types not handled by the switch reach this line. Here, unlike the other
            // getters, there is no fallback class.
            throw new System.NotSupportedException();
        }

        public IComputerClass GetComputer(IObjectCache cache)
        {
            return new ComputerClass(cache, _attributeReader);
        }

        public IDomainDNSClass GetDomainDNS(IObjectCache cache)
        {
            // The directory is passed here as well, as it is for the security principal wrapper.
            return new DomainDNSClass(cache, _attributeReader, _directory);
        }

        public IMailRecipientClass GetMailRecipient(IObjectCache cache)
        {
            return new MailRecipientClass(cache, _attributeReader);
        }

        public IEdsTopClass GetEdsTop(IObjectCache cache)
        {
            return new EdsTopClass(cache, _attributeReader);
        }
        public IEdsACEClass GetEdsACE(IObjectCache cache)
        {
            return new EdsACEClass(cache, _attributeReader);
        }
        public IEdsVersionInfoClass GetEdsVersionInfo(IObjectCache cache)
        {
            return new EdsVersionInfoClass(cache, _attributeReader);
        }
        public Directory.Classes.IEdsClientSession GetEdsClientSession(IObjectCache cache)
        {
            return new Directory.Classes.EdsClientSession(cache, _attributeReader);
        }
    }
}
