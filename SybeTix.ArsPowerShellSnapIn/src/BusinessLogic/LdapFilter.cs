/*
 * Defines a tree of LDAP search filters built through static factory methods, with a shared Empty
 * filter meaning no restriction. The factories simplify as they build: And, Or and Not drop or
 * pass through Empty, and a combination of a single filter is that filter itself. Raw filter
 * strings get only a shallow parenthesis check before being wrapped. Empty is recognized by
 * reference identity, so its Clone returns the same instance.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public abstract class LdapFilter : ICloneable
    {
        /// <summary>
        /// This is the single Empty instance. The combiners test for it with ReferenceEquals, so a
        /// separately constructed LdapEmptyFilter would not be treated as empty.
        /// </summary>
        private static readonly LdapFilter _emptyFilter = new LdapEmptyFilter();
        public static LdapFilter Empty { get { return _emptyFilter; } }

        public abstract string Evaluate();

        /// <summary>
        /// Null or empty text gives Empty. Anything else must start with '(' and end with ')' or
        /// LdapFilterException is thrown, so 'cn=x' is rejected while '(cn=x)' is wrapped as is.
        /// </summary>
        public static LdapFilter String(string filterString)
        {
            if (string.IsNullOrEmpty(filterString)) return Empty;
            LdapFilter.ValidateFilter(filterString);
            return new LdapStringFilter(filterString);
        }

        public static LdapFilter Not(LdapFilter innerFilter)
        {
            if (innerFilter == null) throw new ArgumentNullException("innerFilter");
            // Negating Empty yields Empty rather than a filter that matches nothing.
            if (ReferenceEquals(innerFilter, Empty)) return Empty;
            return new LdapNotFilter(innerFilter);
        }

        public static LdapFilter And(IList<LdapFilter> filters)
        {
            if (filters == null) throw new ArgumentNullException("filters");
            // Empty members are dropped. If none remain the result is Empty, and a single survivor
            // is returned unwrapped, so And of [Empty, (cn=a)] is just (cn=a). Or below works the
            // same way.
            if (filters.Count == 0) return Empty;
            
            var filterList = new List<LdapFilter>();
            foreach (var filter in filters)
            {
                if (!ReferenceEquals(filter, Empty))
                {
                    filterList.Add(filter);
                }
            }
            if (filterList.Count == 0) return Empty;
            if (filterList.Count == 1) return filterList[0];

            return new LdapComplexFilter(LdapComplexFilterType.And, filterList);
        }

        public static LdapFilter Or(IList<LdapFilter> filters)
        {
            if (filters == null) throw new ArgumentNullException("filters");
            if (filters.Count == 0) return Empty;
            
            var filterList = new List<LdapFilter>();
            foreach (var filter in filters)
            {
                if (!ReferenceEquals(filter, Empty))
                {
                    filterList.Add(filter);
                }
            }
            if (filterList.Count == 0) return Empty;
            if (filterList.Count == 1) return filterList[0];

            return new LdapComplexFilter(LdapComplexFilterType.Or, filterList);
        }

        public static LdapFilter AttributeEqual(string attributeName, string attributeValue)
        {
            return new LdapAttributeMatchFilter(LdapOperatorType.Equal, attributeName, attributeValue);
        }

        public static LdapFilter AttributeLesserOrEqual(string attributeName, string attributeValue)
        {
            return new LdapAttributeMatchFilter(LdapOperatorType.LesserOrEqual, attributeName, attributeValue);
        }

        public static LdapFilter AttributeGreaterOrEqual(string attributeName, string attributeValue)
        {
            return new LdapAttributeMatchFilter(LdapOperatorType.GreaterOrEqual, attributeName, attributeValue);
        }

        public static LdapFilter AttributeEqual(string attributeName, byte[] octetString)
        {
            return new LdapAttributeMatchFilter(LdapOperatorType.Equal, attributeName, octetString);
        }

        /// <summary>
        /// The Guid is matched as its 16-byte ToByteArray form, so the value follows that method's
        /// byte order.
        /// </summary>
        public static LdapFilter AttributeEqual(string attributeName, Guid guid)
        {
            return LdapFilter.AttributeEqual(attributeName, guid.ToByteArray());
        }

        /// <summary>
        /// The SID is written into a buffer sized by BinaryLength and then matched as an octet
        /// string.
        /// </summary>
        public static LdapFilter AttributeEqual(string attributeName, SecurityIdentifier sid)
        {
            var sidByte = new byte[sid.BinaryLength];

            sid.GetBinaryForm(sidByte, 0);
            return LdapFilter.AttributeEqual(attributeName, sidByte);
        }

        public static LdapFilter AttributeAnd(string attributeName, string flags)
        {
            return new LdapAttributeMatchFilter(LdapOperatorType.BitwiseAnd, attributeName, flags);
        }

        /// <summary>
        /// The integer flags are passed as the decimal text produced by ToString.
        /// </summary>
        public static LdapFilter AttributeAnd(string attributeName, int flags)
        {
            return new LdapAttributeMatchFilter(LdapOperatorType.BitwiseAnd, attributeName, flags.ToString());
        }

        public static LdapFilter AttributeChainEqual(string attributeName, string attributeValue)
        {
            return new LdapAttributeMatchFilter(LdapOperatorType.Chain, attributeName, attributeValue);
        }

        /// <summary>
        /// Does nothing in the base class, and a derived filter may override it.
        /// </summary>
        internal virtual void Normalize()
        {
        }

        /// <summary>
        /// Check for sanity, not for full validity
        /// </summary>
        /// <param name="filter"></param>
        static void ValidateFilter(string filter)
        {
            if (string.IsNullOrEmpty(filter)) return; //Empty is now allow via attribute.
            if (filter[0] != '(') throw new LdapFilterException(string.Format("Invalid filter format: '{0}'", filter));
            if (filter[filter.Length - 1] != ')') throw new LdapFilterException(string.Format("Invalid filter format: '{0}'", filter));
            LdapFilter.ValidateFilterComp(filter.Substring(1, filter.Length - 2));
        }

        /// <summary>
        /// For '&amp;' or '|', the text after the operator goes to ValidateFilterList. For '!', the
        /// rest is checked as a full parenthesized filter, so '!(cn=x)' recurses on '(cn=x)'.
        /// ValidateItem is then called in every case.
        /// </summary>
        static void ValidateFilterComp(string filterComp)
        {
            if (filterComp[0] =='&' || filterComp[0]=='|') LdapFilter.ValidateFilterList(filterComp.Substring(1));
            if (filterComp[0] == '!') LdapFilter.ValidateFilter(filterComp.Substring(1));
            LdapFilter.ValidateItem(filterComp);
        }

        static void ValidateFilterList(string filterList)
        {
        }

        static void ValidateItem(string item)
        {
        }

        #region ICloneable Members

        public abstract object Clone();

        #endregion
        
    }

    internal class LdapEmptyFilter : LdapFilter
    {
        public override string Evaluate()
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns the same instance so that a cloned Empty still passes the reference checks in
        /// the combiners.
        /// </summary>
        public override object Clone()
        {
            return this;
        }
    }
}
