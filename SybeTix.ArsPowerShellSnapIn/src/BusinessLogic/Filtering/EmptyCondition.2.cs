/*
 * Placeholder condition whose every member throws NotSupportedException; ConditionCollection.Set
 * detects it by reference and returns before reading Attribute, so a collection never stores it.
 */
using System;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    internal class EmptyCondition : ICondition
    {
        #region Implementation of ICondition

        public string Attribute
        {
            get
            {
                // Throws even for Attribute, so any code that keys conditions by attribute must
                // filter this instance out first.
                throw new NotSupportedException();
            }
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

        #endregion
    }
}
