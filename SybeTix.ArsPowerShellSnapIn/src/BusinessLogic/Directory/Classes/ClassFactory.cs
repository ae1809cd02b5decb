/*
 * Builds the class wrappers used for directory objects, choosing an implementation for each class
 * by the connected directory's ServerType. Every Get method returns a new instance bound to the
 * caller's IObjectCache and the shared attribute reader. The factory keeps no per-object state,
 * only the four collaborators injected at construction. Top, group and password settings objects
 * get an Ars-specific class on an ArsServer and a generic one for any other server type, while
 * user classes are split further by server type and domain controller mode. Classes that need the
 * directory itself, such as security principals and domain DNS objects, receive it directly.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class ClassFactory : IClassFactory
    {
        private readonly IDirectory directory;
        private readonly IDirectoryInfo directoryInfo;
        private readonly IMultiValueAttributeReader attributeReader;
        private readonly IOperationStatusConverter operationStatusConverter;

        public ClassFactory(IDirectory directory, IDirectoryInfo directoryInfo, IMultiValueAttributeReader attributeReader, IOperationStatusConverter operationStatusConverter)
        {
            this.directory = directory;
            this.directoryInfo = directoryInfo;
            this.attributeReader = attributeReader;
            this.operationStatusConverter = operationStatusConverter;
        }

        /// <summary>
        /// Only the Ars top class also receives the operation status converter; on any other server
        /// type the plain TopClass is built without it.
        /// </summary>
        public ITopClass GetTop(IObjectCache cache)
        {
            if (directory.ServerType == ServerType.ArsServer)
            {
                return new ArsTopClass(cache, attributeReader, operationStatusConverter);
            }

            return new TopClass(cache, attributeReader);
        }

        public IGroupClass GetGroup(IObjectCache cache)
        {
            if (directory.ServerType == ServerType.ArsServer)
            {
                return new ArsGroupClass(cache, attributeReader);
            }

            return new GroupClass(cache, attributeReader);
        }

        public ISecurityPrincipalClass GetSecurityPrincipal(IObjectCache cache)
        {
            return new SecurityPrincipalClass(cache, attributeReader, directory);
        }

        public IOrganizationalPersonClass GetOrganizationalPerson(IObjectCache cache)
        {
            return new OrganizationalPersonClass(cache, attributeReader);
        }

        public IPersonClass GetPerson(IObjectCache cache)
        {
            return new PersonClass(cache, attributeReader);
        }

        public IPsoClass GetPso(IObjectCache cache)
        {
            if (directory.ServerType == ServerType.ArsServer)
            {
                return new ArsPsoClass(cache, attributeReader);
            }

            return new PsoClass(cache, attributeReader);
        }

        /// <summary>
        /// Unlike the other getters, user classes receive this factory so they can build related
        /// class wrappers themselves, and an unrecognized server type throws NotSupportedException
        /// instead of falling back to a generic class.
        /// </summary>
        public IUserClass GetUser(IObjectCache cache)
        {
            switch(directory.ServerType)
            {
                case ServerType.ActiveDirectory:
                    
                    // On Active Directory the DC operation mode picks the variant: Windows2008
                    // mode yields Ad2008UserClass, any other mode AdUserClass.
                    if (directoryInfo.DcOperationMode == AdOperationMode.Windows2008)
                    {
                        return new Ad2008UserClass(cache, attributeReader, this);
                    }

                    return new AdUserClass(cache, attributeReader, this);

                case ServerType.ArsServer:

                    return new ArsUserClass(cache, attributeReader, this);

                case ServerType.Adam:

                    return new AdamUserClass(cache, attributeReader, this);

                default:
                    throw new System.NotSupportedException();
            }
        }

        public IComputerClass GetComputer(IObjectCache cache)
        {
            return new ComputerClass(cache, attributeReader);
        }

        public IDomainDNSClass GetDomainDNS(IObjectCache cache)
        {
            return new DomainDNSClass(cache, attributeReader, directory);
        }

        public IMailRecipientClass GetMailRecipient(IObjectCache cache)
        {
            return new MailRecipientClass(cache, attributeReader);
        }

        /// <summary>
        /// The Eds getters have no server-type switch and always build the same class from the
        /// cache and attribute reader.
        /// </summary>
        public IEdsTopClass GetEdsTop(IObjectCache cache)
        {
            return new EdsTopClass(cache, attributeReader);
        }

        public IEdsACEClass GetEdsACE(IObjectCache cache)
        {
            return new EdsACEClass(cache, attributeReader);
        }

        public IEdsVersionInfoClass GetEdsVersionInfo(IObjectCache cache)
        {
            return new EdsVersionInfoClass(cache, attributeReader);
        }

        public IEdsClientSession GetEdsClientSession(IObjectCache cache)
        {
            return new EdsClientSession(cache, attributeReader);
        }

        public IEdsRequestStorageConfiguration GetEdsRequestStorageConfiguration(IObjectCache cache)
        {
            return new EdsRequestStorageConfiguration(cache, attributeReader);
        }
    }
}
