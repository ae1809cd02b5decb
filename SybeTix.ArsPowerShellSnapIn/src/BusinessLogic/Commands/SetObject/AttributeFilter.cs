using System;
using System.Collections.Generic;
using System.Linq;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// An attribute takes part unless it is excluded, by the caller or by the default list; a
    /// non-empty include list then admits only the names on it. Names compare without case.
    /// </summary>
    internal sealed class AttributeFilter : IAttributeFilter
    {
        public bool Matches(ISetObjectConfig config, IAttribute attribute)
        {
            if (Contains(config.ExcludeAttributes, attribute.Name) || Contains(config.DefaultExcludedAttributes, attribute.Name))
            {
                return false;
            }

            ICollection<string> include = config.IncludeAttributes;
            return include == null || include.Count == 0 || Contains(include, attribute.Name);
        }

        private static bool Contains(IEnumerable<string> names, string name)
        {
            return names != null && names.Any(n => string.Equals(n, name, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
