/*
 * Wraps another client-side filter and, unless wildcard matching is off, also requires every
 * attribute named by the conditions to match the value read from the object's cache. The inner
 * filter is always consulted first.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public class ClientSideFilterWithConditions : IClientSideFilter
    {
        public ClientSideFilterWithConditions(IClientSideFilter innerFilter, IConditions conditions, WildcardMode wildcardMode)
        {
            _conditions = conditions;
            _wildcardMode = wildcardMode;
            _innerFilter = innerFilter;
        }

        public bool Matches(IObjectCache cache)
        {
            if (!_innerFilter.Matches(cache)) return false;
            // With WildcardMode.None the conditions are skipped entirely, so the result is exactly
            // the inner filter's.
            if (_wildcardMode == WildcardMode.None) return true;

            // Stops at the first attribute that fails, and an empty name list matches.
            foreach (var name in _conditions.AttributeNames)
            {
                var value = cache.GetAttributeValue(name);
                if (!_conditions.Match(name, value, _wildcardMode)) return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The type must match exactly, so an instance of a subclass is never equal to this
            // one.
            if (obj.GetType() != typeof(ClientSideFilterWithConditions)) return false;
            return Equals((ClientSideFilterWithConditions)obj);
        }

        public bool Equals(ClientSideFilterWithConditions obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            
            return Equals(obj._conditions, _conditions) && Equals(obj._wildcardMode, _wildcardMode) && Equals(obj._innerFilter, _innerFilter);
        }

        private readonly IConditions _conditions;
        private readonly WildcardMode _wildcardMode;
        private readonly IClientSideFilter _innerFilter;
    }
}
