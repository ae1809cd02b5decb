/*
 * Combines child filters under one AND or OR operator, and before rendering it lifts the children
 * of any same-operator child filter into itself. Normalize works depth first, so each child is
 * flattened before its own children are lifted. Evaluate normalizes first and then concatenates
 * the children's output inside (& ) or (| ).
 */
using System.Collections.Generic;
using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class LdapComplexFilter : LdapFilter
    {
        private readonly LdapComplexFilterType _type;
        private readonly List<LdapFilter> _filterList = new List<LdapFilter>();
        private bool _normalized;

        public LdapComplexFilter(LdapComplexFilterType filterType, IEnumerable<LdapFilter> filters)
        {
            _filterList.AddRange(filters);
            _type = filterType;
        }

        public override string Evaluate()
        {
            Normalize();
            var builder = new StringBuilder();
            // Any type other than And renders as OR. An empty list gives (&) or (|).
            if (_type == LdapComplexFilterType.And)
            {
                builder.Append("(&");
            }
            else
            {
                builder.Append("(|");
            }
            foreach (LdapFilter filter in _filterList)
            {
                builder.Append(filter.Evaluate());
            }
            builder.Append(")");
            return builder.ToString();
        }

        public override object Clone()
        {
            var innerFilters = new List<LdapFilter>(_filterList.Count);
            foreach (LdapFilter filter in _filterList)
            {
                innerFilters.Add(filter.Clone() as LdapFilter);
            }

            return new LdapComplexFilter(_type, innerFilters) { _normalized = _normalized };
        }

        internal override void Normalize()
        {
            // For a new filter the flag is false and the pass runs. Running it again changes
            // nothing, because after one pass no child shares this filter's type.
            if (_normalized)
                return;

            var toRemove = new List<LdapFilter>();
            var toAdd = new List<LdapFilter>();

            foreach (LdapFilter filter in _filterList)
            {
                filter.Normalize();

                var childFilter = filter as LdapComplexFilter;
                if (childFilter == null)
                    continue;

                if (childFilter._type != _type)
                    continue;

                // Lifted children are appended after the existing ones, so the order changes:
                // (&(a)(&(b)(c))(d)) becomes (&(a)(d)(b)(c)).
                toAdd.AddRange(childFilter._filterList);
                toRemove.Add(filter);
            }

            // Additions and removals wait until after the loop, because changing a List while a
            // foreach enumerates it throws InvalidOperationException.
            _filterList.AddRange(toAdd);
            foreach (var filter in toRemove)
            {
                _filterList.Remove(filter);
            }
        }
    }
}
