/*
 * Static entry point for client-side filters: Empty hands out one shared EmptyClientSideFilter
 * instance, and Not wraps any filter in a ClientSideNotFilter that inverts it.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public static class ClientSideFilter
    {
        static readonly IClientSideFilter _empty = new EmptyClientSideFilter();

        public static IClientSideFilter Empty
        {
            get { return _empty; }
        }

        public static IClientSideFilter Not(IClientSideFilter innerFilter)
        {
            return new ClientSideNotFilter(innerFilter);
        }
    }
}
