/*
 * Base view of a directory server's root DSE, plus a factory that picks the subclass for the
 * server type. Create builds the root DSE from a cache named rootDSE and passes it to
 * AdDirectoryInfo, ArsDirectoryInfo or AdamDirectoryInfo; only the Active Directory variant also
 * keeps the IDirectory. Members that need one particular server type throw NotSupportedException
 * here and are overridden only in the subclass that can answer them.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class DirectoryInfo : IDirectoryInfo
    {
        private readonly IRootDSE _rootDSE;

        public DirectoryInfo(IRootDSE rootDSE)
        {
            _rootDSE = rootDSE;
        }

        protected IRootDSE RootDSE
        {
            get { return _rootDSE; }
        }

        /// <summary>
        /// The directory is checked for null before any factory runs. The root DSE is built before
        /// the switch, so both factories are called even when the server type is unknown and an
        /// ArgumentException follows.
        /// </summary>
        public static IDirectoryInfo Create(IDirectory directory, IObjectCacheFactory cacheFactory, IRootDSEFactory rootDSEFactory)
        {
            if (directory == null)
            {
                throw new ArgumentNullException("directory");
            }

            var cache = cacheFactory.Create("rootDSE");
            var adsi = rootDSEFactory.Create(cache);

            switch (directory.ServerType)
            {
                case SybeTix.ArsPowerShellSnapIn.DirectoryAccess.ServerType.ActiveDirectory:
                    return new AdDirectoryInfo(directory, adsi);
                case SybeTix.ArsPowerShellSnapIn.DirectoryAccess.ServerType.ArsServer:
                    return new ArsDirectoryInfo(adsi);
                case SybeTix.ArsPowerShellSnapIn.DirectoryAccess.ServerType.Adam:
                    return new AdamDirectoryInfo(adsi);
                default:
                    throw new ArgumentException("Unknown directory.ServerType", "directory");
            }
        }

        /// <summary>
        /// Gets the netbios name of the current domain.
        /// </summary>
        public virtual string DomainNetbiosName
        {
            // Only AdDirectoryInfo overrides this, so reading it on an ARS or ADAM instance
            // throws.
            get { throw new NotSupportedException(); }
        }

        public string SchemaNamingContext
        {
            get { return RootDSE.SchemaNamingContext; }
        }

        /// <summary>
        /// Gets the default search context of the source objects.
        /// </summary>
        public virtual string DefaultSearchContext
        {
            // ArsDirectoryInfo and AdamDirectoryInfo replace this. AdDirectoryInfo keeps it and
            // matches it against crossRef nCName values.
            get { return RootDSE.DefaultNamingContext; }
        }

        /// <summary>
        /// Gets the default container for storing new Active Directory objects.
        /// </summary>
        public virtual string ActiveDirectoryContainer
        {
            // Only ArsDirectoryInfo overrides this; Active Directory and ADAM instances throw.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Gets configuration naming context.
        /// </summary>
        public string ConfigurationNamingContext
        {
            get { return RootDSE.ConfigurationNamingContext; }
        }

        /// <summary>
        /// Gets naming contexts.
        /// </summary>
        public string[] NamingContexts
        {
            get { return RootDSE.NamingContexts; }
        }

        /// <summary>
        /// Gets the current domain mode.
        /// </summary>
        public virtual AdOperationMode DcOperationMode
        {
            // Only AdDirectoryInfo overrides this; the other two server types throw.
            get { throw new NotSupportedException(); }
        }
    }
}
