/*
 * Picks a default search context for ADAM instances, which may not publish defaultNamingContext,
 * by choosing among the advertised naming contexts.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class AdamDirectoryInfo : DirectoryInfo
    {
        public AdamDirectoryInfo(IRootDSE rootDSE)
            : base(rootDSE)
        {
        }

        #region Implementation of IRootDSE

        public override string DefaultSearchContext
        {
            get
            {
                if (RootDSE.DefaultNamingContext != null)
                    return RootDSE.DefaultNamingContext;
                
                // When defaultNamingContext is absent, the last naming context that does not
                // contain "cn=configuration" wins. Only if every context contains that text, or
                // the list is empty, does the last configuration-like one (or null) come back.
                // Example: ["CN=Schema,CN=Configuration,CN=X", "O=App"] gives "O=App", because the
                // schema context also contains the text and counts as configuration.
                string[] namingContexts = RootDSE.NamingContexts;

                string defaultSearchContext = null;
                string configurationContext = null;
                foreach (string namingContext in namingContexts)
                {
                    if (namingContext.ToLower().Contains("cn=configuration"))
                        configurationContext = namingContext;
                    else
                        defaultSearchContext = namingContext;
                }

                return defaultSearchContext ?? configurationContext;
            }
        }

        public override string GetForestConfigurationDN(string forestDN)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
