using System;
using System.Collections.Generic;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    /// <summary>
    /// Holds at most one condition per attribute name, compared case-insensitively, and turns them
    /// into a server-side filter plus a client-side wildcard check.
    /// </summary>
    public class ConditionCollection : IConditions
    {
        /// <summary>
        /// Keys ignore case, so conditions on "sAMAccountName" and "samaccountname" count as the
        /// same attribute.
        /// </summary>
        private readonly Dictionary<string, ICondition> _conditions = new Dictionary<string, ICondition>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Merges another set into this one, so the same first-wins rule of Set applies to every
        /// incoming condition.
        /// </summary>
        public void Add(IConditions conditions)
        {
            foreach (ICondition cond in conditions.Conditions)
            {
                Set(cond);
            }
        }

        public void Set(ICondition condition)
        {
            // Compared by reference to the shared empty instance, which throws on every member, so
            // it must be skipped before Attribute is read below.
            if (condition == ConditionFactory.Empty)
            {
                // skip
                return;
            }

            // The first condition for an attribute wins and later ones are dropped silently, so
            // the order conditions are added in decides which survives.
            if (_conditions.ContainsKey(condition.Attribute))
            {
                // we got another condition for same key
                // it is problem. we assume that user failed to choose another attribute
                return;
            }

            _conditions.Add(condition.Attribute, condition);
        }

        public ICondition Get(string name)
        {
            // Returns null rather than throwing when the attribute has no condition.
            return !_conditions.ContainsKey(name) ? null : _conditions[name];
        }

        public IEnumerable<string> AttributeNames
        {
            get
            {
                foreach(var c in _conditions)
                {
                    yield return c.Key;
                }
            }
        }

        public IEnumerable<ICondition> Conditions
        {
            get
            {
                foreach(var c in _conditions)
                {
                    yield return c.Value;
                }
            }
        }

        /// <summary>
        /// Builds a filter based on <paramref name="wildcardMode"/>
        /// </summary>
        /// <param name="wildcardMode"> Describes mode used to build a filter </param>
        /// <returns> Instance of <see cref="LdapFilter"/> </returns>
        public LdapFilter GetFilter(WildcardMode wildcardMode)
        {
            // The wildcard mode picks which conditions go to the server; the rest are left for
            // Match to check on the client.
            var resolver = FilterResolver.Create(wildcardMode, _conditions);

            return resolver.GetFilter();
        }

        /// <summary>
        /// Matches provided Ldap object against a collection of conditions
        /// </summary>
        /// <param name="attributeName"> <paramref name="attributeValue"/> name </param>
        /// <param name="attributeValue"> Object, e.g. SamAccountName </param>
        /// <param name="wildcardMode"> Describes mode used to match a <paramref name="attributeValue"/> </param>
        public bool Match(string attributeName, object attributeValue, WildcardMode wildcardMode)
        {
            // Must be called with the same wildcard mode as GetFilter, so that every condition
            // left out of the filter is checked here instead.
            var matcher = Matcher.Create(wildcardMode, _conditions);

            return matcher.Match(attributeName, attributeValue);
        }

        /// <summary>
        /// Count of items in a dictionary collection
        /// </summary>
        public int Count
        {
            get
            {
                return _conditions.Count;
            }
        }

        /// <summary>
        /// Describes a filter creator
        /// </summary>
        private abstract class FilterResolver
        {
            /// <summary>
            /// Gets a initilialized instance of resolver
            /// </summary>
            /// <param name="wildcardMode"> Describes mode used to build a filter </param>
            /// <param name="conditions"> Collection of <see cref="ICondition"/> instances </param>
            /// <returns> Instance of <see cref="FilterResolver"/></returns>
            public static FilterResolver Create(WildcardMode wildcardMode, IDictionary<string, ICondition> conditions)
            {
                // Each mode here has a matching Matcher in Create below, so a new mode needs both.
                switch(wildcardMode)
                {
                    case WildcardMode.Default:
                        
                        return new LdapFilterResolver(conditions);
                    
                    case WildcardMode.PowerShell:
                        
                        return new PowershellFilterResolver(conditions);
                    
                    case WildcardMode.Auto:
                        
                        return new AutoFilterResolver(conditions);

                    default:
                        throw new System.NotSupportedException();
                }
            }

            /// <summary>
            /// Gets a filter based on all known <see cref="ICondition"/>s
            /// </summary>
            public abstract LdapFilter GetFilter();
        }

        /// <summary>
        /// Creates a filter that contains all the attributes available
        /// </summary>
        private class LdapFilterResolver : FilterResolver
        {
            private readonly IDictionary<string, ICondition> _conditions;

            public LdapFilterResolver(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }

            public override LdapFilter GetFilter()
            {
                var filters = new List<LdapFilter>();

                // An empty collection passes an empty list to And, so the result rests on what And
                // returns for no operands.
                foreach(var c in _conditions.Values)
                {
                    filters.Add(c.Filter);
                }

                return LdapFilter.And(filters);
            }
        }

        /// <summary>
        /// Creates a filter that contains only attributes that do not support PS wildcards
        /// </summary>
        private class PowershellFilterResolver : FilterResolver
        {
            private readonly IDictionary<string, ICondition> _conditions;

            public PowershellFilterResolver(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }

            public override LdapFilter GetFilter()
            {
                var filters = new List<LdapFilter>();

                foreach(var c in _conditions.Values)
                {
                    // Conditions whose value holds PowerShell wildcard characters are left out of
                    // the filter and checked later by PowershellMatcher.
                    if(!c.SupportsPSWildcards())
                    {
                        filters.Add(c.Filter);
                    }
                }

                return LdapFilter.And(filters);
            }
        }

        /// <summary>
        /// Creates a filter that contains only attributes that do not support PS wildcards or contain no PS wildcards
        /// </summary>
        private class AutoFilterResolver : FilterResolver
        {
            private readonly IDictionary<string, ICondition> _conditions;

            public AutoFilterResolver(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }

            public override LdapFilter GetFilter()
            {
                var filters = new List<LdapFilter>();

                foreach(var c in _conditions.Values)
                {
                    // Only values that hold both '[' and ']' are kept from the server, because
                    // plain '*' works in LDAP filters as well.
                    if(!c.SupportsPSWildcards() || !c.ContainsPSWildcards())
                    {
                        filters.Add(c.Filter);
                    }
                }

                return LdapFilter.And(filters);
            }
        }

        /// <summary>
        /// Describes an ldap object matcher, e. g. <see cref="DirectoryAccess.IDirectoryEntry"/>
        /// </summary>
        private abstract class Matcher
        {
            /// <summary>
            /// Gets a intilialized instance of <see cref="Matcher"/>
            /// </summary>
            /// <param name="wildcardMode"> Describes mode used to match an attribute value </param>
            /// <param name="conditions"> A collection of <see cref="ICondition"/> used to match against </param>
            public static Matcher Create(WildcardMode wildcardMode, IDictionary<string, ICondition> conditions)
            {
                switch(wildcardMode)
                {
                    case WildcardMode.Default:
                        
                        return new LdapMatcher();
                    
                    case WildcardMode.PowerShell:
                        
                        return new PowershellMatcher(conditions);
                    
                    case WildcardMode.Auto:
                        
                        return new AutoMatcher(conditions);

                    default:
                        throw new System.NotSupportedException();
                }
            }

            public abstract bool Match(string attributeName, object attributeValue);
        }

        /// <summary>
        /// Simulates ldap behavior. Always returns <c>true</c>
        /// </summary>
        private class LdapMatcher : Matcher
        {
            public override bool Match(string attributeName, object attributeValue)
            {
                // The server filter already held every condition, so there is nothing left to
                // check.
                return true;
            }
        }

        /// <summary>
        /// Matches attributes using a PS wildcard matching
        /// </summary>
        private class PowershellMatcher : Matcher
        {
            private readonly IDictionary<string, ICondition> _conditions;

            public PowershellMatcher(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }

            public override bool Match(string attributeName, object attributeValue)
            {
                ICondition cond;

                // Attributes with no condition never reject an object.
                if(!_conditions.TryGetValue(attributeName, out cond))
                {
                    return true;
                }

                // The value is cast with as, so a non-string attribute value reaches Match as
                // null.
                return !cond.SupportsPSWildcards() || cond.Match(attributeValue as string);
            }
        }

        /// <summary>
        /// Matches exactly the same behavior as <see cref="PowershellMatcher"/>, except it matches an attribute 
        /// using a PS wildcard matching when and only when the attribute supports PS wildcards and 
        /// contains them
        /// </summary>
        private class AutoMatcher : Matcher
        {
            private readonly IDictionary<string, ICondition> _conditions;

            public AutoMatcher(IDictionary<string, ICondition> conditions)
            {
                _conditions = conditions;
            }

            public override bool Match(string attributeName, object attributeValue)
            {
                ICondition cond;

                if(!_conditions.TryGetValue(attributeName, out cond))
                {
                    return true;
                }

                // These conditions were already sent in the filter by AutoFilterResolver, so they
                // are not checked again.
                if(!cond.SupportsPSWildcards() || !cond.ContainsPSWildcards())
                {
                    return true;
                }

                return cond.Match(attributeValue as string);
            }
        }
    }
}
