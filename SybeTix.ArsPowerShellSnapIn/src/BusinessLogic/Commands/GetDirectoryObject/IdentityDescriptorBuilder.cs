/*
 * Turns the Identity parameter into a descriptor holding a resolved DN and an LDAP filter.
 * GetIdentity reads the parameter, ResolveObjectDN asks the resolver for a DN, and ResolveFilter
 * builds a filter only when no DN came back and the identity has a non-empty value. So at most one
 * of ObjectDN and Filter carries the target: a resolved DN leaves the filter empty, and an
 * unresolved value becomes an anr or name filter.
 */
using System;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    /// <summary>
    /// Provides ability to build <see cref="IIdentityDescriptor"/> configuration based on user parameters.
    /// </summary>
    internal class IdentityDescriptorBuilder : IIdentityDescriptorBuilder
    {
        private readonly IIdentityDNResolver resolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityDescriptorBuilder"/> class.
        /// </summary>
        /// <param name="resolver">Resolver.</param>
        public IdentityDescriptorBuilder(IIdentityDNResolver resolver)
        {
            this.resolver = resolver;
        }

        /// <summary>
        /// Creates target identity config from parameters.
        /// </summary>
        /// <param name="objectClass">Object class.</param>
        /// <param name="parameters">Use parameters.</param>
        /// <returns>Target identity config.</returns>
        public IIdentityDescriptor CreateIdentityDescriptor(string objectClass, IParameterCollection parameters)
        {
            IObjectIdentity identity = GetIdentity(parameters);
            // The DN must be resolved before the filter is built, because ResolveFilter only
            // builds a filter when this DN is null.
            string dn = ResolveObjectDN(objectClass, identity);

            return new TargetIdentityDescriptor
            {
                Filter = this.ResolveFilter(identity, dn),
                ObjectDN = dn
            };
        }

        private static IObjectIdentity GetIdentity(IParameterCollection parameters)
        {
            ParameterValue value = parameters.Get(ParameterId.Identity);
            // An absent Identity parameter becomes an identity built from null rather than a null
            // reference, so later reads of identity.Value and PossibleFormats have an object to
            // work on.
            if (value.IsEmpty)
            {
                return new Identity(null);
            }

            // The cast assumes any non-empty Identity value implements IIdentityParameter; any
            // other type throws InvalidCastException here.
            var parameter = (IIdentityParameter)value.Value;
            return parameter.Identity;
        }

        private string ResolveObjectDN(string objectClass, IObjectIdentity identity)
        {
            try
            {
                // ANR identities and identities without a value never reach the resolver; they
                // yield a null DN and are matched by filter instead.
                return GetIsAnr(identity) || identity.Value == null ? null : this.resolver.GetDN(identity, objectClass);
            }
            catch (IdentityException)
            {
                // A failed lookup is not reported: the null DN makes ResolveFilter fall back to an
                // anr or name filter on the raw value.
                return null;
            }
        }

        /// <summary>
        /// Resolves filter.
        /// </summary>
        /// <param name="identity">Identity.</param>
        /// <param name="objectDN">Object DN.</param>
        /// <returns>Filter to obtain target object.</returns>
        public LdapFilter ResolveFilter(IObjectIdentity identity, string objectDN)
        {
            LdapFilter result = LdapFilter.Empty;
            // For value "jsmith" with no DN, an ANR identity gives anr equal to "jsmith", and any
            // other identity gives an OR of anr and name equal to "jsmith". A null or empty value
            // keeps LdapFilter.Empty.
            if (objectDN == null && !string.IsNullOrEmpty(identity.Value))
            {
                result = GetIsAnr(identity)
                             ? LdapFilter.AttributeEqual("anr", identity.Value)
                             : LdapFilter.Or(LdapFilter.AttributeEqual("anr", identity.Value), LdapFilter.AttributeEqual("name", identity.Value));
            }

            return result;
        }

        private static bool GetIsAnr(IObjectIdentity identity)
        {
            // A null PossibleFormats list counts as not ANR.
            return identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Anr);
        }
    }
}
