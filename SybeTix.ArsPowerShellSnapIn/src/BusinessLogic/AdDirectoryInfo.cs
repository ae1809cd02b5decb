/*
 * Supplies directory facts for an Active Directory server. The domain's NetBIOS name is found by
 * searching the configuration partition through the injected IDirectory, and the operation mode is
 * read straight from the root DSE; every other member falls back to DirectoryInfo.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class AdDirectoryInfo : DirectoryInfo
    {
        private readonly IDirectory _directory;

        public AdDirectoryInfo(IDirectory directory, IRootDSE rootDSE) : base(rootDSE)
        {
            _directory = directory;
        }

        protected IDirectory Directory
        {
            get { return _directory; }
        }

        /// <summary>
        /// Gets the netbios name of the current domain.
        /// </summary>
        public override string DomainNetbiosName
        {
            get
            {
                // Each read of this property binds and searches again, because nothing is cached
                // here. The crossRef object whose nCName equals the domain's default naming
                // context carries that domain's NetBIOS name.
                using (var configuration = Directory.FastBindToObject(RootDSE.ConfigurationNamingContext))
                {
                    using (var searcher = configuration.GetSearcher())
                    {
                        var filter = LdapFilter.And(
                            LdapFilter.AttributeEqual("objectCategory", "crossRef"),
                            LdapFilter.AttributeEqual("nCName", DefaultSearchContext));
                        searcher.Filter = filter.Evaluate();
                        searcher.AddAttributeToLoad("nETBIOSName");
                        var obj = searcher.FindOne();
                        if (obj != null)
                        {
                            return (string)obj.GetAttributeValue("nETBIOSName");
                        }
                    }
                    // Reached when no crossRef matches, so callers of DomainNetbiosName must
                    // handle a null name.
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the current domain mode.
        /// </summary>
        public override AdOperationMode DcOperationMode
        {
            get { return RootDSE.DomainControllerFunctionality; }
        }
    }
}
