/*
 * Picks the membership filter factory for the connected server type: ARS and AD share the AD
 * factory, ADAM has its own, and any other type throws MethodInvocationException.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public class CustomFiltersFactory : ICustomFiltersFactory
    {
        readonly IDirectory _directory;

        public CustomFiltersFactory(IDirectory directory)
        {
            _directory = directory;
        }

        public IMembershipFilterFactory GetMembershipFilters()
        {
            switch (_directory.ServerType)
            {
                case ServerType.Ars:
                    return new AdMembershipFilterFactory();
                case ServerType.Ad:
                    return new AdMembershipFilterFactory();
                case ServerType.Adam:
                    return new AdamMembershipFilterFactory();
            }
            throw new MethodInvocationException("Unknown directory type");
        }
    }
}
