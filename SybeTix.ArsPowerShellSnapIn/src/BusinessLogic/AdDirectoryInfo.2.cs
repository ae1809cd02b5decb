/*
 * Gives an Active Directory server's naming details to the rest of the snap-in by adding
 * directory-backed lookups on top of the RootDSE values held by DirectoryInfo. The domain NetBIOS
 * name comes from a live search of the configuration partition, the operation mode comes straight
 * from RootDSE, and the forest configuration DN is always this server's own configuration naming
 * context.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using DA = SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class AdDirectoryInfo : DirectoryInfo
    {

        private readonly DA.IDirectory _directory;

        public AdDirectoryInfo(DA.IDirectory directory, IRootDSE rootDSE )
            : base(rootDSE)
        {
            _directory = directory;
        }

        protected DA.IDirectory Directory
        {
            get { return _directory; }
        }

        #region Implementation of IRootDSE

        public override string DomainNetbiosName
        {
            get
            {
                // Finds the NetBIOS name through the crossRef object in the configuration
                // partition whose nCName equals DefaultSearchContext. Both the bound object and
                // the searcher are disposed on every path, and the result is null when no crossRef
                // matches.
                using ( DA.IDirectoryObject partitionsContainerObject =
                    Directory.FastBindToObject(RootDSE.ConfigurationNamingContext) )
                using ( var searcher = partitionsContainerObject.GetSearcher() )
                {
                    LdapFilter filter = LdapFilter.And(
                        LdapFilter.AttributeEqual("objectCategory", "crossRef"),
                        LdapFilter.AttributeEqual("nCName", DefaultSearchContext));
                    
                    searcher.Filter = filter.Evaluate();
                    searcher.AddAttributeToLoad("nETBIOSName");
                    DA.ISearchResult foundObject = searcher.FindOne();
                    if (foundObject != null)
                        return (string) foundObject.GetAttributeValue("nETBIOSName");
                }

                return null;
            }
        }

        public override AdOperationMode DcOperationMode
        {
            get { return RootDSE.DomainControllerFunctionality; }
        }

        /// <summary>
        /// The forestDN argument is ignored, because for a directly bound server the only
        /// configuration partition available is its own.
        /// </summary>
        public override string GetForestConfigurationDN(string forestDN)
        {
            return ConfigurationNamingContext;
        }

        #endregion
    }
}
