/*
 * Provides a placeholder condition whose every member throws NotSupportedException. It can only
 * mark "no condition" and must never be queried.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    class EmptyCondition : ICondition
    {
        public string Attribute
        {
            get { throw new NotSupportedException(); }
        }

        public LdapFilter Filter
        {
            get { throw new NotSupportedException(); }
        }

        public bool ContainsPSWildcards()
        {
            throw new NotSupportedException();
        }

        public bool SupportsPSWildcards()
        {
            throw new NotSupportedException();
        }

        public bool Match(object input)
        {
            throw new NotSupportedException();
        }
    }
}
