/*
 * Converts cmdlet identity parameters and value wrappers into the forms the directory layer works
 * with: distinguished names, GUIDs, SIDs, longs and case-insensitive string sets. Identity lookups
 * go through the injected resolvers; a DN can also be checked against allowed object classes by
 * building one object cache and reading its top class from it. When a parameter already carries a
 * resolved object, or its value is already in the wanted format, no resolver is called. An
 * identity that cannot be resolved raises a not-found exception rather than yielding null or an
 * empty value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    ///     <see cref="IParameterTransformations" /> implementation.
    /// </summary>
    internal sealed class ParameterTransformations : IParameterTransformations
    {
        private readonly IIdentityDNResolver resolver;
        private readonly IIdentitySidResolver sidResolver;
        private readonly IIdentityGuidResolver guidResolver;
        /// <summary>
        /// Builds the object cache that IdentityToDN reads the object class from, so the class
        /// check costs one fetch.
        /// </summary>
        private readonly IObjectCacheBuilder cacheBuilder;
        private readonly IClassFactory classFactory;

        public ParameterTransformations(IIdentityDNResolver resolver,
            IIdentitySidResolver sidResolver,
            IIdentityGuidResolver guidResolver,
            IObjectCacheBuilder cacheBuilder,
            IClassFactory classFactory)
        {
            this.resolver = resolver;
            this.sidResolver = sidResolver;
            this.guidResolver = guidResolver;
            this.cacheBuilder = cacheBuilder;
            this.classFactory = classFactory;
        }

        #region IParameterTransformations Members

        /// <summary>
        /// A null identity gives null and the value "*" is passed back unchanged without any
        /// lookup; otherwise the DN is resolved, and when types is given the resolved object must
        /// also pass CheckObjectClass against them.
        /// </summary>
        public string IdentityToDN(IIdentityParameter identity, string[] types)
        {
            if (identity == null)
                return null;

            if (identity.Identity.Value == "*")
                return "*";

            // GetDN narrows the lookup to a type only when exactly one type is given.
            string dn = GetDN(identity, types);
            if (dn == null)
            {
                string message = string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Identity.Value);
                throw new ObjectNotFoundException(message);
            }

            // With no types there is no class to check, so the cache is never built.
            if (types == null)
                return dn;

            // Build single cache here.
            // Next operations will use the cache and save multiple
            // server roundtrips.
            IObjectCache cache = cacheBuilder.FromDN(dn);
            ITopClass top = classFactory.GetTop(cache);

            if (!top.CheckObjectClass(types))
            {
                // Print collection in readable format
                string typenames = types.Aggregate(string.Empty, (acc, x) => acc + x + ",");
                typenames = typenames.TrimEnd(',');

                string message = string.Format(StringTable.E_INVALID_TARGET_OBJECT_CLASS, top.ObjectClass, typenames);

                throw new WrongObjectClassException(message);
            }

            return dn;
        }

        /// <summary>
        /// Tries, in order, the Guid of an attached object, then the identity value parsed directly
        /// when Guid is among its possible formats, then the GUID resolver, whose Guid.Empty result
        /// counts as not found.
        /// </summary>
        public Guid IdentityToGuid(IIdentityParameter identityParameter)
        {
            if (identityParameter.Object != null)
                return identityParameter.Object.Guid;

            IObjectIdentity identity = identityParameter.Identity;

            if (identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Guid))
                return new Guid(identity.Value);

            Guid guid = guidResolver.GetGUID(identityParameter);
            if (guid == Guid.Empty)
                throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));

            return guid;
        }

        /// <summary>
        /// Same order as IdentityToGuid: attached object's Sid, then direct parsing when Sid is a
        /// possible format, then the SID resolver, where null means not found.
        /// </summary>
        public SecurityIdentifier IdentityToSid(IIdentityParameter identityParameter)
        {
            if (identityParameter.Object != null)
                return identityParameter.Object.Sid;

            IObjectIdentity identity = identityParameter.Identity;

            if (identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Sid))
                return new SecurityIdentifier(identity.Value);

            SecurityIdentifier sid = sidResolver.GetSID(identityParameter);
            if (sid == null)
                throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));

            return sid;
        }

        /// <summary>
        /// Converts identities to their dn equivalents.
        /// </summary>
        /// <param name="identities">Identities to translate to their dn equivalents.</param>
        /// <param name="types">List of types identities should translate to in case some are ambiguous.</param>
        /// <returns>List of dns that this identities translate to.</returns>
        public object[] IdentitiesToDN(IEnumerable<IIdentityParameter> identities, string[] types)
        {
            if (identities == null)
                return null;

            // ToArray resolves every identity at once, so the first one that fails throws and no
            // partial array comes back; null entries in the sequence become null entries in the
            // result.
            return identities.Select(id => IdentityToDN(id, types)).Cast<object>().ToArray();
        }

        public object[] StringsToDN(IEnumerable<string> strings, string[] types)
        {
            // Select is called directly on strings, so a null argument throws
            // ArgumentNullException here instead of reaching the null check in IdentitiesToDN;
            // parsing itself is deferred until IdentitiesToDN enumerates.
            IEnumerable<IIdentityParameter> identities =
                strings.Select(s => IdentityParameter.Parse(s)).Cast<IIdentityParameter>();

            return IdentitiesToDN(identities, types);
        }

        /// <summary>
        /// Converts LongValue to long.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>long variant of parameter.</returns>
        public object LongValueToLong(ILongValue value)
        {
            if (value == null)
                return null;

            // The result is boxed so that a missing value can be returned as null, apart from
            // zero.
            return value.AsLong;
        }

        ICollection<string> IParameterTransformations.SequenceToCollection(IEnumerable<string> sequence)
        {
            // Entries that differ only in case collapse, so "Sales" and "sales" give one element;
            // a null sequence makes the HashSet constructor throw.
            return new HashSet<string>(sequence, StringComparer.InvariantCultureIgnoreCase);
        }

        public object[] LongValuesToLong(IEnumerable<ILongValue> values)
        {
            if (values == null)
                return null;

            // Null elements become null entries, so the result keeps the input's length and order.
            return values.Select(v => v == null ? null : (object)v.AsLong).ToArray();
        }

        #endregion

        /// <summary>
        /// Example: types {"user"} calls the typed overload with "user", while null or two or more
        /// types use the untyped lookup; an empty collection reaches First() and throws
        /// InvalidOperationException.
        /// </summary>
        private string GetDN(IIdentityParameter identity, ICollection<string> types)
        {
            if (types == null || types.Count > 1)
                return resolver.GetDN(identity.Identity);

            return resolver.GetDN(identity.Identity, types.First());
        }
    }
}
