/*
 * Turns the membership identity parameters into lazily built group and user objects for membership
 * filtering. Each public property reads one parameter from the shared collection. When that
 * parameter is empty, the property returns null; otherwise it passes the IdentityParameter array
 * to _GetGroups or _GetUsers. Both of those wrap _GetObjects, which resolves each identity to a
 * distinguished name and builds an object cache from it; the class factory then wraps that cache
 * as a group or user. Every step uses yield, so nothing is resolved until the caller enumerates,
 * and each enumeration resolves again.
 */
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
	public class MembershipPreferences : IMembershipPreferences
	{
        private readonly IObjectCacheBuilder _cacheBuilder;
        private readonly IIdentityDNResolver _dnResolver;
        private readonly IClassFactory _classFactory;
		/// <summary>
		/// This is the source of all eight membership parameters; every property access reads it
		/// again instead of caching a result here.
		/// </summary>
		private readonly IParameterCollection _parameters;

		public MembershipPreferences(
            IObjectCacheBuilder cacheBuilder, 
            IClassFactory classFactory, 
            IIdentityDNResolver dnResolver, 
            IParameterCollection parameters)
		{
		    _cacheBuilder = cacheBuilder;
            _dnResolver = dnResolver;
            _classFactory = classFactory;
		    _parameters = parameters;
		}

        public IEnumerable<IGroupClass> MemberOf
        {
            get
            {
                ParameterValue parameterValue = _parameters.Get(ParameterId.MemberOf);
                // Null, rather than an empty sequence, signals that the parameter was not given;
                // MembershipFilters checks for null to return LdapFilter.Empty.
                if (! parameterValue.IsEmpty)
                {
                    // The stored value must be an IdentityParameter array; any other type makes
                    // this cast throw InvalidCastException when the property is read.
                    return _GetGroups((IdentityParameter[])parameterValue.Value);
                }
                return null;
            }
        }
        
        public IEnumerable<IGroupClass> NotMemberOf
        {
            get
            {
                ParameterValue parameterValue = _parameters.Get(ParameterId.NotMemberOf);
                if (! parameterValue.IsEmpty)
                {
                    return _GetGroups((IdentityParameter[])parameterValue.Value);
                }
                return null;
            }
        }

        public IEnumerable<IGroupClass> IndirectMemberOf
        {
            get
            {
                ParameterValue parameterValue = _parameters.Get(ParameterId.IndirectMemberOf);
                if (! parameterValue.IsEmpty)
                {
                    return _GetGroups((IdentityParameter[])parameterValue.Value);
                }
                return null;
            }
        }

        public IEnumerable<IGroupClass> NotIndirectMemberOf
        {
            get
            {
                ParameterValue parameterValue = _parameters.Get(ParameterId.NotIndirectMemberOf);
                if (!parameterValue.IsEmpty)
                {
                    return _GetGroups((IdentityParameter[])parameterValue.Value);
                }
                return null;
            }
        }

	    /// <summary>
	    /// This follows the same pattern as the group properties, but each resolved object is
	    /// wrapped as a user through _GetUsers.
	    /// </summary>
	    public IEnumerable<IUserClass> ContainsMembers
	    {
            get 
            {
                ParameterValue parameterValue = _parameters.Get(ParameterId.ContainsMember);
                if (! parameterValue.IsEmpty)
                {
                    return _GetUsers((IdentityParameter[])parameterValue.Value);
                }
                return null;

            }
	    }      

        public IEnumerable<IUserClass> NotContainsMembers
        {
            get
            {
                ParameterValue parameterValue = _parameters.Get(ParameterId.NotContainsMember);
                if (!parameterValue.IsEmpty)
                {
                    return _GetUsers((IdentityParameter[])parameterValue.Value);
                }
                return null;

            }
        }

        public IEnumerable<IUserClass> ContainsIndirectMembers
        {
            get
            {
                ParameterValue parameterValue = _parameters.Get(ParameterId.ContainsIndirectMember);
                if (!parameterValue.IsEmpty)
                {
                    return _GetUsers((IdentityParameter[])parameterValue.Value);
                }
                return null;
            }
        }

        public IEnumerable<IUserClass> NotContainsIndirectMembers
        {
            get
            {
                ParameterValue parameterValue = _parameters.Get(ParameterId.NotContainsIndirectMember);
                if (!parameterValue.IsEmpty)
                {
                    return _GetUsers((IdentityParameter[])parameterValue.Value);
                }
                return null;
            }
        }

        /// <summary>
        /// As an iterator, this runs the factory call for each group only as the caller advances,
        /// so a bad identity late in the list fails after earlier groups were already yielded.
        /// </summary>
        private IEnumerable<IGroupClass> _GetGroups(IEnumerable<IdentityParameter> identities)
        {
            foreach (IObjectCache objectCache in _GetObjects(identities))
            {
                yield return _classFactory.GetGroup(objectCache);
            }
        }

        private IEnumerable<IUserClass> _GetUsers(IEnumerable<IdentityParameter> identities)
        {
            foreach (IObjectCache objectCache in _GetObjects(identities))
            {
                yield return _classFactory.GetUser(objectCache);
            }
        }

        /// <summary>
        /// Identities are resolved one at a time in input order, and duplicates are not removed, so
        /// the same identity given twice yields two caches for the same DN.
        /// </summary>
        private IEnumerable<IObjectCache> _GetObjects(IEnumerable<IdentityParameter> identities)
        {
            foreach (var memberOfIdentity in identities)
            {
                var identity = new Identity(memberOfIdentity.RawValue);
                // The raw text is parsed into an Identity and resolved to a DN. A null result
                // stops the whole enumeration with an IdentityException that names the raw value.
                string dn = _dnResolver.GetDN(identity);
                if (dn == null)
                    throw new IdentityException(ErrorMessage.CannotResolveObjectForIdentity(memberOfIdentity.RawValue));

                yield return _cacheBuilder.FromDN(dn);
            }
        }	
    }
}
