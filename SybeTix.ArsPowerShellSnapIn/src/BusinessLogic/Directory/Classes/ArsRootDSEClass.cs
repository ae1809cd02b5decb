using System;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Rootdse view for a managed server. It overrides only the members whose attribute name or
    /// value type differs from the plain directory.
    /// </summary>
    public class ArsRootDSEClass : RootDSEClass
    {
        public ArsRootDSEClass(IObjectCache cache)
            : base(cache)
        {
        }

        /// <summary>
        /// Retrieves the currentTime attribute
        /// of the rootDSE object.
        /// </summary>
        public override DateTime CurrentTime
        {
            get
            {
                // Here the cache returns currentTime as a DateTime rather than a generalized-time
                // string, so no parsing is done before the conversion to local time.
                return ((DateTime)Cache.GetAttributeValue("currentTime")).ToLocalTime();
            }
        }

        /// <summary>
        /// Retrieves the highestCommitedUSN attribute
        /// of the rootDSE object.
        /// </summary>
        public override long HighestCommitedUSN
        {
            get
            {
                // The USN is read from a server-specific attribute that already holds a long.
                // Unboxing a missing value throws instead of returning zero.
                return (long)Cache.GetAttributeValue("edsvaHighestCommittedUsn");
            }
        }

        /// <summary>
        /// Retrieves the dNSHostName attribute
        /// of the rootDSE object.
        /// </summary>
        /// <remarks>
        /// The Active Roles server stores the directory server's DNS 
        /// information in the edsvaServiceFullDns attribute of the rootDSE object.
        /// This method checks the value of the edsvaServiceFullDns attribute,
        /// and if it is not null, returns the value as the directory server's DNS name.
        /// The returned string is formatted in the style 
        /// hostname.full_domain_name
        /// (for example, MyServer.MyDomain.com).
        /// The method returns a null reference if the edsvaServiceFullDns attribute
        /// of the rootDSE object is not initialized.
        /// No trailing dot is appended to the returned string.
        /// </remarks>
        public override string DnsHostName
        {
            get
            {
                return (string)Cache.GetAttributeValue("edsvaServiceFullDns");
            }
        }
    }
}
