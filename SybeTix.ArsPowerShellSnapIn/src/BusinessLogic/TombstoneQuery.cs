/*
 * Builds the LDAP filter that restricts a search to deleted objects when the Tombstone switch is
 * on. The filter can be narrowed to objects whose lastKnownParent is a given object, whose
 * identity is resolved to a DN through the DN resolver.
 */
using System.DirectoryServices.Protocols;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public class TombstoneQuery
	{
	    private readonly IIdentityDNResolver _dnResolver;
	    private readonly IParameterCollection _parameters;

	    public TombstoneQuery(IIdentityDNResolver dnResolver, IParameterCollection parameters)
	    {
	        _dnResolver = dnResolver;
	        _parameters = parameters;
	    }

		private bool Tombstone
		{
			get
			{
                ParameterValue parameterValue = _parameters.Get(ParameterId.Tombstone);
                return (! parameterValue.IsEmpty) && (SwitchParameter)parameterValue.Value;
			}
		}

		public LdapFilter Filter
		{
			get
			{
				// we first try to resolve the distinguishedName on LastKnownParent
			    var lastKnownParentDN = GetLastKnownParentDN(); 
                if (! Tombstone)
                    return LdapFilter.Empty;

                if (lastKnownParentDN != null)
                {
                    // Both tests must hold: isDeleted with the value *, and lastKnownParent equal
                    // to the resolved DN.
                    return LdapFilter.And(
                            LdapFilter.AttributeEqual("isDeleted", "*"),
                            LdapFilter.AttributeEqual("lastKnownParent", lastKnownParentDN));
                }

				// we return all tombstones
                return LdapFilter.AttributeEqual("isDeleted", "*");
			}
		}

		/// <summary>
		/// Returns null when LastKnownParent is absent. Otherwise it requires Tombstone and a
		/// resolvable identity, throwing ParameterValidationException or an IdentityException that
		/// carries the raw value.
		/// </summary>
		private string GetLastKnownParentDN()
		{
            ParameterValue parameterValue = _parameters.Get(ParameterId.LastKnownParent);
            if(parameterValue.IsEmpty)
                return null;

            if(!Tombstone)
                throw new ParameterValidationException(ErrorMessage.LastKnownParentWithoutTombstone);
            
            var lastKnownParent = (IdentityParameter)parameterValue.Value;

            var lastKnownParentIdentity = new Identity(lastKnownParent.RawValue);
            var lastKnownParentDN = _dnResolver.GetDN(lastKnownParentIdentity);
            if (lastKnownParentDN == null)
                throw new IdentityException(ErrorMessage.CannotResolveObjectForIdentity(lastKnownParent.RawValue));
            
            return lastKnownParentDN;
		}
	}
}
