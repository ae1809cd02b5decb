/*
 * Turns the Identity parameter into a descriptor that holds either a resolved object DN or an LDAP
 * filter for finding the object, never both. The identity is read from the parameters and resolved
 * to a DN unless it is missing or ANR-formatted; a filter is built only when no DN results.
 */
using System;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	/// <summary>
	/// The implementation of <see cref="IIdentityDescriptorBuilder"/> interface
	/// </summary>
	internal class IdentityDescriptorBuilder : IIdentityDescriptorBuilder
	{
		/// <summary>
		/// The service to resolve object DN
		/// </summary>
		private readonly IIdentityDNResolver resolver;

		private readonly IHostServices hostServices;

	    /// <summary>
	    /// Initializes a new instance of the <see cref="IdentityDescriptorBuilder"/> class.
	    /// </summary>
	    /// <param name="resolver">The object DN resolver.</param>
	    /// <param name="hostServices"></param>
	    public IdentityDescriptorBuilder(IIdentityDNResolver resolver,
            IHostServices hostServices)
		{
			this.resolver = resolver;
		    this.hostServices = hostServices;
		}

		public IIdentityDescriptor CreateIdentityDescriptor(string objectClass, IParameterCollection parameters)
		{
			var objectIdentity = GetIdentity(parameters);
			string objectDN = ResolveObjectDN(objectClass, objectIdentity);
			var filter = ResolveFilter(objectIdentity, objectDN);
		    var idescriptor = new TargetIdentityDescriptor { Filter = filter, ObjectDN = objectDN };
            return idescriptor;
		}

		private IObjectIdentity GetIdentity(IParameterCollection parameters)
		{
            var identity = parameters.Get(ParameterId.Identity);
			// With no Identity parameter the value is null, which yields a null DN and an empty
			// filter, so no restriction by identity applies.
			if (identity.IsEmpty) return new Identity(null);

		    var identityParameter = (IIdentityParameter)identity.Value;
		    var objectIdentity = identityParameter.Identity;
		    // The error is only written; the empty identity is still returned, and if no DN
		    // results it becomes a filter that negates objectClass=* and so matches no object.
		    if (string.IsNullOrEmpty(objectIdentity.Value))
		    {
                var hostServicesEx = new Exception("Invalid identity");
		        this.hostServices.WriteError(hostServicesEx, "Invalid identity", null);
		    }
		    return objectIdentity;
		}

		private string ResolveObjectDN(string objectClass, IObjectIdentity identity)
		{
			try
			{
				// ANR identities skip DN resolution so they are always searched through a filter.
				if (GetIsAnr(identity)) return null;
				return identity.Value == null ? null : resolver.GetDN(identity, objectClass);
			}
			catch (IdentityException)
			{
				// A failed lookup is not an error here: the null DN makes ResolveFilter search by
				// name instead.
				return null;
			}
		}

		public LdapFilter ResolveFilter(IObjectIdentity identity, string objectDN)
		{
			if (objectDN != null) return LdapFilter.Empty;

			if (identity.Value == null) return LdapFilter.Empty;
			if (identity.Value == String.Empty) return LdapFilter.Not(LdapFilter.AttributeEqual("objectClass", "*"));

			// For identity smith this gives anr=smith OR name=smith; an ANR-only identity gives
			// just anr=smith.
			return !GetIsAnr(identity)
				? LdapFilter.Or(LdapFilter.AttributeEqual("anr", identity.Value), LdapFilter.AttributeEqual("name", identity.Value))
			    : LdapFilter.AttributeEqual("anr", identity.Value);
		}

		private static bool GetIsAnr(IObjectIdentity identity)
		{
			// A null PossibleFormats counts as not ANR.
			return identity.PossibleFormats != null && identity.PossibleFormats.Contains(NameFormat.Anr);
		}
	}
}
