/*
 * Resolves an identity parameter into a directory identifier: a DN, a SID, a SID-or-GUID pair, or
 * a GUID-or-DN pair. Each method first uses an already bound directory object. Failing that, it
 * takes the identity value itself when its PossibleFormats include the wanted format. Only then
 * does it ask the matching injected resolver. A resolver result of null, or Guid.Empty in the GUID
 * path, raises DirectoryObjectNotFoundException carrying the identity value.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	/// <summary>
	/// Result of GetObjectGuidOrDN; each return path sets only one of the two fields.
	/// </summary>
	public class GuidOrDN
	{
		public Guid? Guid;
		public string DN;
	}

	/// <summary>
	/// Result of GetObjectSidOrGuid; each return path sets only one of the two fields.
	/// </summary>
	public class SidOrGuid
	{
		public System.Security.Principal.SecurityIdentifier Sid;
		public Guid? Guid;
	}

	public class ObjectIdentityBuilder : IObjectIdentityBuilder
	{
		private readonly IIdentityDNResolver dnResolver;
		private readonly IIdentitySidResolver sidResolver;
		private readonly IIdentityGuidResolver guidResolver;

		public ObjectIdentityBuilder(IIdentityDNResolver dnResolver, IIdentitySidResolver sidResolver, IIdentityGuidResolver guidResolver)
		{
			this.dnResolver = dnResolver;
			this.sidResolver = sidResolver;
			this.guidResolver = guidResolver;
		}

		string IObjectIdentityBuilder.GetObjectDN(IIdentityParameter identityParameter)
		{
			if (identityParameter.Object != null)
				return identityParameter.Object.DN;

			// An identity that may already be a DN is returned as typed, with no resolver call.
			if (identityParameter.Identity.PossibleFormats != null && Array.Exists(identityParameter.Identity.PossibleFormats, f => f == NameFormat.DistinguishedName))
				return identityParameter.Identity.Value;
			
			var dn = dnResolver.GetDN(identityParameter.Identity);
			if (dn == null)
				throw new DirectoryObjectNotFoundException(identityParameter.Identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identityParameter.Identity.Value));

			return dn;
		}

		System.Security.Principal.SecurityIdentifier IObjectIdentityBuilder.GetObjectSid(IIdentityParameter identityParameter)
		{
			if (identityParameter.Object != null)
				return identityParameter.Object.Sid;

			var identity = identityParameter.Identity;
			if (identity.PossibleFormats != null && Array.Exists(identity.PossibleFormats, f => f == NameFormat.Sid))
			{
				// The SecurityIdentifier constructor parses the string form and throws if the
				// value is not a valid SID.
				return new System.Security.Principal.SecurityIdentifier(identity.Value);
			}

			var sid = sidResolver.GetSID(identityParameter);
			if (sid == null)
				throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));

			return sid;
		}

		SidOrGuid IObjectIdentityBuilder.GetObjectSidOrGuid(IIdentityParameter identityParameter)
		{
			var result = new SidOrGuid();

			if (identityParameter.Object != null)
			{
				result.Sid = identityParameter.Object.Sid;
				return result;
			}

			var identity = identityParameter.Identity;
			if (identity.PossibleFormats != null)
			{
				// SID is tested before GUID, so a value listed as possibly either is parsed as a
				// SID.
				if (Array.Exists(identity.PossibleFormats, f => f == NameFormat.Sid))
				{
					result.Sid = new System.Security.Principal.SecurityIdentifier(identity.Value);
					return result;
				}

				if (Array.Exists(identity.PossibleFormats, f => f == NameFormat.Guid))
				{
					result.Guid = new Guid(identity.Value);
					return result;
				}
			}

			// The resolver path reports failure by comparison with Guid.Empty rather than by null.
			result.Guid = guidResolver.GetGUID(identityParameter);
			if (result.Guid == Guid.Empty)
				throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));

			return result;
		}

		GuidOrDN IObjectIdentityBuilder.GetObjectGuidOrDN(IIdentityParameter identityParameter)
		{
			var result = new GuidOrDN();

			if (identityParameter.Object != null)
			{
				// A bound object is reported by its DN, and Guid is left null.
				result.DN = identityParameter.Object.DN;
				return result;
			}

			var identity = identityParameter.Identity;
			if (identity.PossibleFormats != null)
			{
				// DN is preferred over GUID when the formats allow both; the Guid constructor
				// throws on a malformed value.
				if (Array.Exists(identity.PossibleFormats, f => f == NameFormat.DistinguishedName))
				{
					result.DN = identity.Value;
					return result;
				}

				if (Array.Exists(identity.PossibleFormats, f => f == NameFormat.Guid))
				{
					result.Guid = new Guid(identity.Value);
					return result;
				}
			}

			result.DN = dnResolver.GetDN(identity);
			if (result.DN == null)
				throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));

			return result;
		}
	}
}
