using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    /// <summary>
    /// Holds at most one filter condition per attribute name and turns the set into an LDAP filter
    /// or a client-side check. Keys are compared case-insensitively, so "cn" and "CN" share one
    /// slot. The first condition set for an attribute is kept, and later ones are dropped. The
    /// wildcard mode picks matching strategies for GetFilter and Match, built anew on each call.
    /// The two strategies split the work: every condition left out of the LDAP filter is checked by
    /// Match, and every condition the filter contains is accepted by Match unchanged.
    /// </summary>
    public class ConditionCollection : IConditions
    {
        private readonly Dictionary<string, ICondition> _conditions
            = new Dictionary<string, ICondition>(System.StringComparer.InvariantCultureIgnoreCase);

        public void Add(IConditions conditions)
        {
            foreach (var condition in conditions.Conditions)
            {
                Set(condition);
            }
        }

        public void Set(ICondition condition)
        {
            // The check is by reference, so only the shared Condition.Empty instance is skipped.
            // This happens before Attribute is read.
            if (ReferenceEquals(condition, Condition.Empty))
                return;
            // Duplicates are dropped silently instead of overwriting. If conditions cn=a and then
            // cn=b are set, cn=a stays.
            if (_conditions.ContainsKey(condition.Attribute))
                return;
            _conditions.Add(condition.Attribute, condition);
        }

        public ICondition Get(string name)
        {
            // An unknown name gives null, not an exception.
            if (!_conditions.ContainsKey(name))
                return null;
            return _conditions[name];
        }

        public IEnumerable<string> AttributeNames
        {
            get
            {
                foreach (KeyValuePair<string, ICondition> pair in _conditions)
                {
                    yield return pair.Key;
                }
            }
        }

        public IEnumerable<ICondition> Conditions
        {
            get
            {
                foreach (KeyValuePair<string, ICondition> pair in _conditions)
                {
                    yield return pair.Value;
                }
            }
        }

        public LdapFilter GetFilter(WildcardMode wildcardMode)
        {
            var filterResolver = FilterResolver.Create(wildcardMode, _conditions);
            return filterResolver.GetFilter();
        }

        public bool Match(string attributeName, object attributeValue, WildcardMode wildcardMode)
        {
            var matcher = Matcher.Create(wildcardMode, _conditions);
            return matcher.Match(attributeName, attributeValue);
        }

        public int Count
        {
            get { return _conditions.Count; }
        }

        abstract class FilterResolver
        {
            public abstract LdapFilter GetFilter();

            public static FilterResolver Create(WildcardMode wildcardMode, IDictionary<string, ICondition> conditions)
            {
                // Any mode other than these three throws NotSupportedException.
                switch (wildcardMode)
                {
                    case WildcardMode.Default:
                        return new LdapFilterResolver(conditions);
                    case WildcardMode.PowerShell:
                        return new PowershellFilterResolver(conditions);
                    case WildcardMode.Auto:
                        return new AutoFilterResolver(conditions);
                }
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// In Default mode every condition goes into the LDAP filter as is, and wildcard characters
        /// are left for the server to interpret.
        /// </summary>
        class LdapFilterResolver : FilterResolver
        {
            readonly IDictionary<string, ICondition> _conditions;

            public LdapFilterResolver(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }

            public override LdapFilter GetFilter()
            {
                var filters = new List<LdapFilter>();
                foreach (ICondition condition in _conditions.Values)
                {
                    filters.Add(condition.Filter);
                }
                return LdapFilter.And(filters);
            }
        }

        class PowershellFilterResolver : FilterResolver
        {
            readonly IDictionary<string, ICondition> _conditions;

            public PowershellFilterResolver(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }

            public override LdapFilter GetFilter()
            {
                var filters = new List<LdapFilter>();
                foreach (ICondition condition in _conditions.Values)
                {
                    // Conditions with PowerShell wildcard characters are left out here and checked
                    // instead by PowershellMatcher after the results arrive.
                    if (!condition.SupportsPSWildcards())
                    {
                        filters.Add(condition.Filter);
                        continue;
                    }
                }
                return LdapFilter.And(filters);
            }
        }

        class AutoFilterResolver : FilterResolver
        {
            readonly IDictionary<string, ICondition> _conditions;

            public AutoFilterResolver(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }

            public override LdapFilter GetFilter()
            {
                var filters = new List<LdapFilter>();
                foreach (ICondition condition in _conditions.Values)
                {
                    // Auto keeps a wildcard value in the LDAP filter unless it holds a bracket
                    // set. For example, "ab*" stays server-side, while "a[bc]" is left to
                    // AutoMatcher. RangeCondition returns false from SupportsPSWildcards, so the
                    // short-circuit never reaches its throwing ContainsPSWildcards.
                    if (!condition.SupportsPSWildcards() || !condition.ContainsPSWildcards())
                    {
                        filters.Add(condition.Filter);
                        continue;
                    }
                }
                return LdapFilter.And(filters);
            }
        }

        abstract class Matcher
        {
            public abstract bool Match(string attributeName, object attributeValue);


            public static Matcher Create(WildcardMode wildcardMode, IDictionary<string, ICondition> conditions)
            {
                switch (wildcardMode)
                {
                    case WildcardMode.Default:
                        return new LdapMatcher();
                    case WildcardMode.PowerShell:
                        return new PowershellMatcher(conditions);
                    case WildcardMode.Auto:
                        return new AutoMatcher(conditions);
                        
                }
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Default mode puts everything in the LDAP filter, so there is nothing left to check on
        /// the client.
        /// </summary>
        class LdapMatcher : Matcher
        {
            public override bool Match(string attributeName, object attributeValue)
            {
                return true;
            }
        }


        class PowershellMatcher : Matcher
        {
            readonly IDictionary<string, ICondition> _conditions;

            public PowershellMatcher(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }
            public override bool Match(string attributeName, object attributeValue)
            {
                ICondition condition;
                // Attributes with no condition, and conditions the LDAP filter already covers,
                // pass through as true.
                if (!_conditions.TryGetValue(attributeName, out condition))
                    return true;
                if (!condition.SupportsPSWildcards())
                    return true;
                // Values that are not strings arrive as null. EqualityCondition.Match then returns
                // false whenever its own value is a string.
                return condition.Match(attributeValue as string);
            }
        }

        class AutoMatcher : Matcher
        {

            readonly IDictionary<string, ICondition> _conditions;

            public AutoMatcher(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }
            public override bool Match(string attributeName, object attributeValue)
            {
                ICondition condition;
                if (!_conditions.TryGetValue(attributeName, out condition))
                    return true;
                // This is the same test AutoFilterResolver uses to keep a condition in the LDAP
                // filter, so each condition is checked exactly once.
                if (!condition.SupportsPSWildcards() || ! condition.ContainsPSWildcards())
                    return true;
                return condition.Match(attributeValue as string);
            }
        }
    }
}
