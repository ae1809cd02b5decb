/*
 * Base for services that find the domain DN of a cached object, with a factory that chooses the
 * subclass from the connection's server type. The directory information given at creation is
 * stored once and exposed to subclasses.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public abstract class ObjectServices : IObjectServices
    {
        private readonly IDirectoryInfo _directoryInfo;

        protected ObjectServices(IDirectoryInfo directoryInfo)
        {
            _directoryInfo = directoryInfo;
        }

        public abstract string GetObjectDomainDN(IObjectCache cache);

        protected IDirectoryInfo DirectoryInfo
        {
            get { return _directoryInfo; }
        }

        public static IObjectServices Create(IDirectory directory, IDirectoryInfo directoryInfo)
        {
            // A domain controller and a lightweight directory use AdObjectServices; the management
            // service uses ArsObjectServices, and any other type throws.
            switch (directory.ServerType)
            {
                case ServerType.ActiveDirectory:
                    return new AdObjectServices(directory, directoryInfo);
                case ServerType.Adam:
                    return new AdObjectServices(directory, directoryInfo);
                case ServerType.ActiveRoles:
                    return new ArsObjectServices(directoryInfo);
                default:
                    // Any server type not listed above throws NotSupportedException, so adding a
                    // server type needs a case here.
                    throw new NotSupportedException();
            }
        }
    }
}
