/*
 * Turns the eight membership parameters of a directory search into group and user sequences for a
 * MembershipSearchPreferences object. Each parameter holds identities. Each identity is resolved
 * to a distinguished name, a cache object is built for that name, and the class factory wraps it
 * as a group for the member-of conditions or as a user for the contains-member conditions. The
 * resolution is written as iterators, so nothing is resolved while the preferences object is
 * built. It happens only when a consumer enumerates a property, and again on every enumeration.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Interface

	internal interface IMembershipPreferencesBuilder
	{
		IMembershipPreferences CreateMembershipPreferences (IParameterCollection parameters);
	}

	#endregion

	#region Implementation

	internal class MembershipPreferencesBuilder : IMembershipPreferencesBuilder
	{
		#region fields

		private readonly IObjectCacheBuilder cacheBuilder;
		private readonly IIdentityDNResolver resolver;
		private readonly Classes.IClassFactory classFactory;

		#endregion

		#region constructors

		public MembershipPreferencesBuilder (IObjectCacheBuilder cacheBuilder, IIdentityDNResolver resolver, Classes.IClassFactory classFactory)
		{
			this.cacheBuilder = cacheBuilder;
			this.resolver = resolver;
			this.classFactory = classFactory;
		}

		#endregion

		#region IMembershipPreferencesBuilder Members

		/// <summary>
		/// Each property is null when its parameter is empty, and otherwise a deferred sequence.
		/// </summary>
		IMembershipPreferences IMembershipPreferencesBuilder.CreateMembershipPreferences (IParameterCollection parameters)
		{
			return new MembershipSearchPreferences
			{
				ContainsIndirectMembers = ResolveContainsIndirectMembers (parameters),
				ContainsMembers = ResolveContainsMembers (parameters),
				IndirectMemberOf = ResolveIndirectMemberOf (parameters),
				MemberOf = ResolveMemberOf (parameters),
				NotContainsIndirectMembers = ResolveNotContainsIndirectMembers (parameters),
				NotContainsMembers = ResolveNotContainsMembers (parameters),
				NotIndirectMemberOf = ResolveNotIndirectMemberOf (parameters),
				NotMemberOf = ResolveNotMemberOf (parameters)
			};
		}

		#endregion

		#region Utils

		/// <summary>
		/// Expects the parameter value to be an IdentityParameter array; any other type fails the
		/// cast. The other seven resolvers repeat this shape and differ only in the parameter id
		/// and in whether groups or users are produced.
		/// </summary>
		private IEnumerable<Classes.IGroupClass> ResolveMemberOf (IParameterCollection parameters)
		{
			ParameterValue pv = parameters.Get (ParameterId.MemberOf);
			// ReSharper disable PossibleNullReferenceException
			return pv.IsEmpty ? null : GetGroups ((IdentityParameter[]) pv.Value);
			// ReSharper restore PossibleNullReferenceException
		}

		private IEnumerable<Classes.IGroupClass> ResolveNotMemberOf (IParameterCollection parameters)
		{
			ParameterValue pv = parameters.Get (ParameterId.NotMemberOf);
			// ReSharper disable PossibleNullReferenceException
			return pv.IsEmpty ? null : GetGroups ((IdentityParameter[]) pv.Value);
			// ReSharper restore PossibleNullReferenceException
		}

		private IEnumerable<Classes.IGroupClass> ResolveIndirectMemberOf (IParameterCollection parameters)
		{
			ParameterValue pv = parameters.Get (ParameterId.IndirectMemberOf);
			// ReSharper disable PossibleNullReferenceException
			return pv.IsEmpty ? null : GetGroups ((IdentityParameter[]) pv.Value);
			// ReSharper restore PossibleNullReferenceException
		}

		private IEnumerable<Classes.IGroupClass> ResolveNotIndirectMemberOf (IParameterCollection parameters)
		{
			ParameterValue pv = parameters.Get (ParameterId.NotIndirectMemberOf);
			// ReSharper disable PossibleNullReferenceException
			return pv.IsEmpty ? null : GetGroups ((IdentityParameter[]) pv.Value);
			// ReSharper restore PossibleNullReferenceException
		}

		/// <summary>
		/// The contains-member conditions produce users, not groups, from the same identity
		/// resolution.
		/// </summary>
		private IEnumerable<Classes.IUserClass> ResolveContainsMembers (IParameterCollection parameters)
		{
			ParameterValue pv = parameters.Get (ParameterId.ContainsMember);
			// ReSharper disable PossibleNullReferenceException
			return pv.IsEmpty ? null : GetUsers ((IdentityParameter[]) pv.Value);
			// ReSharper restore PossibleNullReferenceException
		}

		private IEnumerable<Classes.IUserClass> ResolveNotContainsMembers (IParameterCollection parameters)
		{
			ParameterValue pv = parameters.Get (ParameterId.NotContainsMember);
			// ReSharper disable PossibleNullReferenceException
			return pv.IsEmpty ? null : GetUsers ((IdentityParameter[]) pv.Value);
			// ReSharper restore PossibleNullReferenceException
		}

		private IEnumerable<Classes.IUserClass> ResolveContainsIndirectMembers (IParameterCollection parameters)
		{
			ParameterValue pv = parameters.Get (ParameterId.ContainsIndirectMember);
			// ReSharper disable PossibleNullReferenceException
			return pv.IsEmpty ? null : GetUsers ((IdentityParameter[]) pv.Value);
			// ReSharper restore PossibleNullReferenceException
		}

		private IEnumerable<Classes.IUserClass> ResolveNotContainsIndirectMembers (IParameterCollection parameters)
		{
			ParameterValue pv = parameters.Get (ParameterId.NotContainsIndirectMember);
			// ReSharper disable PossibleNullReferenceException
			return pv.IsEmpty ? null : GetUsers ((IdentityParameter[]) pv.Value);
			// ReSharper restore PossibleNullReferenceException
		}

		/// <summary>
		/// Wraps each resolved object as a group. As an iterator it runs only when enumerated, so
		/// resolution errors surface at that point.
		/// </summary>
		private IEnumerable<Classes.IGroupClass> GetGroups (IEnumerable<IdentityParameter> identities)
		{
			foreach (IObjectCache objectCache in GetObjects (identities))
			{
				yield return classFactory.GetGroup (objectCache);
			}
		}

		/// <summary>
		/// Works like GetGroups, but wraps each object as a user.
		/// </summary>
		private IEnumerable<Classes.IUserClass> GetUsers (IEnumerable<IdentityParameter> identities)
		{
			foreach (IObjectCache objectCache in GetObjects (identities))
			{
				yield return classFactory.GetUser (objectCache);
			}
		}

		/// <summary>
		/// Resolves identities in input order, one per yielded item, so an enumeration that stops
		/// early leaves the later identities unresolved.
		/// </summary>
		private IEnumerable<IObjectCache> GetObjects (IEnumerable<IdentityParameter> identities)
		{
			foreach (IdentityParameter identity in identities)
			{
				// Only the raw text of the parameter is used to build the identity.
				Identity id = new Identity (identity.RawValue);
				string dn = resolver.GetDN (id);
				// An identity that resolves to no distinguished name stops the whole enumeration
				// with IdentityException naming the raw value. Objects already yielded stay with
				// the consumer.
				if (dn == null)
				{
					throw new IdentityException (ErrorMessage.CannotResolveObjectForIdentity (identity.RawValue));
				}
				// The cache object is built from the resolved name, not from the raw identity.
				yield return cacheBuilder.Build (dn);
			}
		}

		#endregion
	}

	#endregion
}
