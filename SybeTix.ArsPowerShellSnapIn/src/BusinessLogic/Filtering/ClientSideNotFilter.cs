/*
 * Inverts a wrapped client-side filter: Matches asks it about the same object cache and returns
 * the opposite answer.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public class ClientSideNotFilter : IClientSideFilter
    {
        readonly IClientSideFilter _innerFilter;

        public ClientSideNotFilter(IClientSideFilter innerFilter)
        {
            _innerFilter = innerFilter;
        }

        public bool Matches(IObjectCache cache)
        {
            return !_innerFilter.Matches(cache);
        }
    }
}
