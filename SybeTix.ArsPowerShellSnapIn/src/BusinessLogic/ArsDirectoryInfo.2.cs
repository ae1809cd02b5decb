/*
 * Serves proxy-mode connections, where the search root and the Active Directory container both
 * come from RootDSE.EdsaActiveDirectoryDN, and a forest's configuration DN is built from the
 * caller's forest DN and checked by binding to it.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    /// <summary>
    /// Service providing helper methods shared by multiple Active Directory object types.
    /// </summary>
    public class ArsDirectoryInfo : DirectoryInfo
    {
        private readonly DirectoryAccess.IDirectory directory;

        public ArsDirectoryInfo(DirectoryAccess.IDirectory directory, IRootDSE rootDSE)
            : base( rootDSE)
        {
            this.directory = directory;
        }

        #region Implementation of IRootDSE

        public override string ActiveDirectoryContainer
        {
            get { return RootDSE.EdsaActiveDirectoryDN; }
        }

        public override string GetForestConfigurationDN(string forestDN)
        {
            if (string.IsNullOrEmpty(forestDN))
                throw new ArgumentException("Forest DN should be specified when working in proxy mode.");

            // The path is built by prefixing the forest DN, so "DC=a,DC=b" becomes
            // "CN=Configuration,DC=a,DC=b".
            string configurationContainerPath = "CN=Configuration," + forestDN;
            try
            {
                // The bind is made only to prove that the container exists. Its result is
                // discarded, and any bind failure is reported to the caller as an
                // ArgumentException naming the forest DN.
                directory.BindToObject(configurationContainerPath);
            }
            catch (Exception)
            {
                throw new ArgumentException(
                    String.Format("{0} is not valid forest distinguished name.", forestDN));
            }

            return configurationContainerPath;
        }

        public override string DefaultSearchContext
        {
            get { return RootDSE.EdsaActiveDirectoryDN; }
        }

        #endregion
    }
}
