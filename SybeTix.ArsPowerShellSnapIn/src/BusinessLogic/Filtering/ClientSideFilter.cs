/*
 * Client-side filters decide whether a cached directory object matches, each through a single
 * Matches call on an IObjectCache. The static ClientSideFilter class hands out a shared empty
 * filter and wraps any filter in a negation. CompositeClientSideFilter ANDs its inner filters, so
 * filters of all three kinds can be nested to any depth.
 */
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public static class ClientSideFilter
    {
        public static IClientSideFilter Empty
        {
            get { return _empty; }
        }

        public static IClientSideFilter Not(IClientSideFilter innerFilter)
        {
            return new ClientSideNotFilter(innerFilter);
        }

        /// <summary>
        /// One instance is created when the class is first used, and Empty returns that same object
        /// on every call.
        /// </summary>
        private static readonly IClientSideFilter _empty = new EmptyClientSideFilter();
    }

    public class ClientSideNotFilter : IClientSideFilter
    {
        private readonly IClientSideFilter _innerFilter;

        public ClientSideNotFilter(IClientSideFilter innerFilter)
        {
            _innerFilter = innerFilter;
        }

        public bool Matches(IObjectCache cache)
        {
            return !_innerFilter.Matches(cache);
        }
    }

    public class CompositeClientSideFilter : IClientSideFilter
    {
        private readonly IEnumerable<IClientSideFilter> _innerFilters;

        public CompositeClientSideFilter(IEnumerable<IClientSideFilter> innerFilters)
        {
            _innerFilters = innerFilters;
        }

        public bool Matches(IObjectCache cache)
        {
            // The first inner filter that fails ends the loop, so later filters are not evaluated;
            // with no inner filters at all the composite matches everything.
            foreach (IClientSideFilter innerFilter in _innerFilters)
            {
                if (!innerFilter.Matches(cache))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
