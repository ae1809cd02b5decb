/*
 * Base for the per-server-type directory descriptions. It holds one IRootDSE and passes the
 * schema, configuration and naming-context values straight through from it. The static Create
 * method builds the RootDSE over a cache named "rootDSE" and picks the subclass from the
 * directory's ServerType. Subclasses override the virtual members whose meaning differs by server
 * type.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using DA = SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// Service providing helper methods shared by multiple Active Directory object types.
    /// </summary>
    public abstract class DirectoryInfo : IDirectoryInfo
    {
        private readonly IRootDSE rootDSE;

        protected DirectoryInfo(IRootDSE rootDSE)
        {
            this.rootDSE = rootDSE;
        }

        protected IRootDSE RootDSE
        {
            get { return rootDSE; }
        }

        /// <summary>
        /// The cache and RootDSE are created before ServerType is checked, so they are built even
        /// when the switch then throws for an unknown type.
        /// </summary>
        public static IDirectoryInfo Create(DA.IDirectory directory, IObjectCacheFactory cacheFactory,
                                            IRootDSEFactory rootDSEFactory)
        {
            if (directory == null) throw new ArgumentNullException("directory");
            
            IObjectCache cache = cacheFactory.Create("rootDSE");
            IRootDSE rootDSE = rootDSEFactory.Create(cache);

            switch (directory.ServerType)
            {
                case DA.ServerType.AD:
                    return new AdDirectoryInfo(directory, rootDSE);
                case DA.ServerType.ARS:
                    return new ArsDirectoryInfo(directory, rootDSE);
                case DA.ServerType.ADAM:
                    // ADAM gets no directory reference because its overrides need only RootDSE
                    // values.
                    return new AdamDirectoryInfo(rootDSE);
                default:
                    throw new ArgumentException("Unknown directory.ServerType", "directory");
            }
        }

        #region Implementation of IRootDSE

        /// <summary>
        /// AdDirectoryInfo overrides this with a crossRef search.
        /// </summary>
        public virtual string DomainNetbiosName
        {
            get { throw new NotImplementedException(); }
        }

        public string SchemaNamingContext
        {
            get { return RootDSE.SchemaNamingContext; }
        }

        /// <summary>
        /// AdamDirectoryInfo and ArsDirectoryInfo replace this default with their own choice of
        /// root.
        /// </summary>
        public virtual string DefaultSearchContext
        {
            get { return RootDSE.DefaultNamingContext; }
        }

        public virtual string ActiveDirectoryContainer
        {
            get { throw new NotImplementedException(); }
        }

        public string ConfigurationNamingContext
        {
            get { return RootDSE.ConfigurationNamingContext; }
        }

        public string[] NamingContexts
        {
            get { return RootDSE.NamingContexts; }
        }

        public virtual AdOperationMode DcOperationMode
        {
            get { throw new NotImplementedException(); }
        }

        public abstract string GetForestConfigurationDN(string forestDN);

        #endregion
    }
}
