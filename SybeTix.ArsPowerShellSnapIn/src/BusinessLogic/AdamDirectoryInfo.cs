/*
 * Picks the search context for an ADAM server from the root DSE, preferring its default naming
 * context and otherwise choosing among the listed naming contexts.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class AdamDirectoryInfo : DirectoryInfo
    {
        public AdamDirectoryInfo(IRootDSE rootDSE) : base(rootDSE)
        {
        }

        /// <summary>
        /// Gets the default search context of the source objects.
        /// </summary>
        public override string DefaultSearchContext
        {
            get
            {
                if (RootDSE.DefaultNamingContext != null)
                {
                    return RootDSE.DefaultNamingContext;
                }

                var contexts = RootDSE.NamingContexts;
                string preferredContext = null;
                string unwantedContext = null;
                // The last context that does not contain cn=configuration wins, so schema and
                // configuration partitions are both unwanted. Example:
                // [CN=Schema,CN=Configuration,..., O=App] gives O=App, and an empty list gives
                // null.
                foreach (var context in contexts)
                {
                    if (context.ToLower().Contains("cn=configuration"))
                    {
                        unwantedContext = context;
                    }
                    else
                    {
                        preferredContext = context;
                    }
                }
                return preferredContext ?? unwantedContext;
            }
        }
    }
}
