
/*
 * Wraps another client-side filter and adds per-attribute conditions read from a cached directory
 * object. An object must first pass the inner filter; the conditions are then tested only when a
 * wildcard mode other than None is set.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public class ClientSideFilterWithConditions : IClientSideFilter
    {
        private readonly IConditions _conditions;
        private readonly WildcardMode _wildcardMode;
        private readonly IClientSideFilter _innerFilter;

        public ClientSideFilterWithConditions(IClientSideFilter innerFilter, IConditions conditions, WildcardMode wildcardMode)
        {
            _conditions = conditions;
            _wildcardMode = wildcardMode;
            _innerFilter = innerFilter;
        }

        public bool Matches(IObjectCache cache)
        {
            // The inner filter runs first, so a rejection there skips all attribute lookups.
            if (!_innerFilter.Matches(cache))
            {
                return false;
            }
            // With no wildcard mode, the conditions are never consulted and the inner filter alone
            // decides.
            if (_wildcardMode == WildcardMode.None)
            {
                return true;
            }

            // Every listed attribute must match; the first failure stops the loop.
            foreach (var attributeName in _conditions.AttributeNames)
            {
                var attributeValue = cache.GetAttributeValue(attributeName);
                if (!_conditions.Match(attributeName, attributeValue, _wildcardMode))
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type is required, so an instance of a derived class never equals this one.
            if (obj.GetType() != typeof (ClientSideFilterWithConditions)) return false;
            return Equals((ClientSideFilterWithConditions) obj);
        }

        public bool Equals(ClientSideFilterWithConditions obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj._conditions, _conditions) && Equals(obj._wildcardMode, _wildcardMode) && Equals(obj._innerFilter, _innerFilter);
        }

    }
}
