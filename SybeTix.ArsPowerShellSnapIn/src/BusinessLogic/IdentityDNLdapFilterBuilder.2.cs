/*
 * Turns an identity parameter into an LDAP filter on the given attribute by resolving the
 * identity's value to a distinguished name through the injected resolver; "*" and missing values
 * are handled before any resolution is tried.
 */
using System; 

using SybeTix.ArsPowerShellSnapIn.Data; 

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic 
{ 
    public class IdentityDNLdapFilterBuilder : IIdentityDNLdapFilterBuilder, IIdentityLdapFilterBuilder
    { 
        /// <summary>
        /// The resolver is kept per instance, so each builder uses the resolver passed to
        /// its own constructor.
        /// </summary>
        private readonly IIdentityDNResolver _dnResolver;

        public IdentityDNLdapFilterBuilder(IIdentityDNResolver dnResolver)
        {             
            _dnResolver = dnResolver; 
        } 

        public LdapFilter GetFilter(string attributeName, IIdentityParameter identityParameter) 
        { 
            // A null parameter or an empty value selects objects without the attribute, by
            // negating the equality with "*".
            if (identityParameter == null) 
            {                 
                return LdapFilter.Not(LdapFilter.AttributeEqual(attributeName, "*")); 
            } 

            IObjectIdentity identity = identityParameter.Identity; 
            if (identity.Value == "*") 
            { 
                return LdapFilter.AttributeEqual(attributeName, "*"); 
            } 
            if (String.IsNullOrEmpty(identity.Value)) 
            { 
                return LdapFilter.Not(LdapFilter.AttributeEqual(attributeName, "*")); 
            } 
            string resolvedDN = _dnResolver.GetDN(identity); 
            // A null DN from the resolver means the identity matched nothing, which is reported as
            // an IdentityException naming the value.
            if (resolvedDN != null) 
            {                 
                return LdapFilter.AttributeEqual(attributeName, resolvedDN); 
            } 
            throw new IdentityException(ErrorMessage.CannotResolveObjectForIdentity(identity.Value)); 
        } 
    } 
} 
