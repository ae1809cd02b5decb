/*
 * Turns the Identity parameter of a parameter collection into either a resolved distinguished name
 * or an LDAP filter for searching. ObjectDN asks the resolver for the DN and keeps a non-null
 * answer for later reads; Filter is only non-empty when no DN could be had and the identity has a
 * value. An identity whose possible formats include ANR is never resolved to a DN and goes to a
 * search filter instead.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class IdentityDescriptor : IIdentityDescriptor
    {
        readonly string _objectClass;
        readonly IIdentityDNResolver _dnResolver;
        private readonly Parameters.IParameterCollection _record;
        string dn;

        public IdentityDescriptor(IIdentityDNResolver dnResolver, string objectClass, Parameters.IParameterCollection record)
        {
            _objectClass = objectClass;
            _dnResolver = dnResolver;
            _record = record;
        }

        IObjectIdentity Identity
        {
            get
            {
                // Without an Identity parameter this yields an identity with a null value, which
                // makes both ObjectDN and Filter come out empty.
                var o = _record.Get(ParameterId.Identity);
                if (o.IsEmpty)
                    return new Identity(null);

                var identityParameter = (IdentityParameter)o.Value;
                return identityParameter.Identity;
            }
        }


        public string ObjectDN
        {
            get
            {
                try
                {
                    if (IsAnr)
                        return null;
                    // A null result is not kept, so a failed resolution is tried again on the next
                    // read.
                    if (dn != null)
                        return dn;
                    dn = (Identity.Value == null) ? null : _dnResolver.GetDN(Identity, _objectClass);
                    return dn;
                }
                catch (IdentityException)
                {
                    // A resolver IdentityException counts as not resolvable to a DN, which lets
                    // Filter fall back to a search.
                    return null;
                }
            }
        }

        public LdapFilter Filter
        {
            get
            {
                var filter = LdapFilter.Empty;
                if (ObjectDN == null && !string.IsNullOrEmpty(Identity.Value))
                {
                    // ANR identities search only by anr; others match either an anr or a name
                    // equal to the identity.
                    filter = IsAnr
                                 ? LdapFilter.AttributeEqual("anr", Identity.Value)
                                 : LdapFilter.Or(LdapFilter.AttributeEqual("anr", Identity.Value), LdapFilter.AttributeEqual("name", Identity.Value));
                }
                return filter;
            }
        }

        bool IsAnr
        {
            get
            {
                if (Identity.PossibleFormats == null)
                    return false;
                foreach (var possibleFormat in Identity.PossibleFormats)
                {
                    if (possibleFormat == NameFormat.Anr)
                        return true;
                }
                return false;
            }
        }
    }
}
