/*
 * Base for the per-server-type rule that finds the domain DN of a directory object. Create picks
 * the implementation from the directory's server type, and subclasses read settings through the
 * protected DirectoryInfo.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public abstract class ObjectServices : IObjectServices
    {
        protected ObjectServices(IDirectoryInfo directoryInfo)
        {
            _directoryInfo = directoryInfo;
        }

        protected IDirectoryInfo DirectoryInfo
        {
            get { return _directoryInfo; }
        }

        public abstract string GetObjectDomainDN(IObjectCache cache);

        public static IObjectServices Create(IDirectory directory, IDirectoryInfo directoryInfo)
        {
            // Active Directory and the global catalog share the AD variant, ActiveRoles gets its
            // own, and any other server type throws NotSupportedException.
            switch (directory.ServerType)
            {
                case ServerType.ActiveDirectory:
                case ServerType.ActiveDirectoryGC:
                    return new AdObjectServices(directoryInfo);
                case ServerType.ActiveRoles:
                    return new ArsObjectServices(directoryInfo);
                default:
                    throw new NotSupportedException();
            }
        }

        private readonly IDirectoryInfo _directoryInfo;
    }
}
