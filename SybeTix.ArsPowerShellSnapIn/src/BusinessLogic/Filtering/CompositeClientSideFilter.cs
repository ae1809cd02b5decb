/*
 * Combines several client-side filters with logical AND: an object cache matches only when every
 * inner filter matches it, and evaluation stops at the first one that fails. Equality is delegated
 * to the stored sequence object itself.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public class CompositeClientSideFilter : IClientSideFilter
    {
        readonly IEnumerable<IClientSideFilter> _innerFilters;

        public CompositeClientSideFilter(IEnumerable<IClientSideFilter> innerFilters)
        {
            _innerFilters = innerFilters;
        }

        public CompositeClientSideFilter(params IClientSideFilter[] innerFilters)
            : this((IEnumerable<IClientSideFilter>)innerFilters)
        {
        }

        /// <summary>
        /// An empty sequence matches every cache, since the loop never runs and true is returned.
        /// </summary>
        public bool Matches(IObjectCache cache)
        {
            foreach (var innerClientSideFilter in _innerFilters)
            {
                if (!innerClientSideFilter.Matches(cache))
                    return false;
            }
            return true;
        }

        public bool Equals(CompositeClientSideFilter obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Compares the sequences with their own Equals, so for arrays and List<T> two
            // composites are equal only when they share the same sequence instance.
            return Equals(obj._innerFilters, _innerFilters);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof (CompositeClientSideFilter)) return false;
            return Equals((CompositeClientSideFilter) obj);
        }

        public override int GetHashCode()
        {
            return _innerFilters.GetHashCode();
        }
    }
}
