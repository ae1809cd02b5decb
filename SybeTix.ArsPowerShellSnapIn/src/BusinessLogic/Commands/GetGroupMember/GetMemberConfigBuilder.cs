/*
 * Turns command parameters into a GetMemberConfig. The target identity is resolved to a DN with a
 * group hint. The object is then loaded and must have group as its most specific objectClass. A
 * missing object, or one of another class, stops the command with ObjectNotFoundException. The
 * Nested switch becomes a plain bool.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;



namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetGroupMember
{
	internal class GetMemberConfigBuilder : IGetMemberConfigBuilder
	{
		#region IGetMemberConfigBuilder Members

		IGetMemberConfig IGetMemberConfigBuilder.Create(IParameterCollection parameters)
		{
			return new GetMemberConfig()
			       	{
			       		GroupDN = ResolveGroupDN(parameters),
			       		Nested = ResolveNested(parameters)
			       	};
		}

		#endregion

		#region Construction
		public GetMemberConfigBuilder(IIdentityDNResolver resolver, IObjectCacheBuilder cacheBuilder, IClassFactory classFactory)
		{
			this.resolver = resolver;
			this.cacheBuilder = cacheBuilder;
			this.classFactory = classFactory;
		}
		#endregion

		#region Helpers

		private string ResolveGroupDN(IParameterCollection parameters)
		{
			var parameterValue = parameters.Get(ParameterId.TargetIdentity);

			var identityParameter = (IIdentityParameter) parameterValue.Value;
			var targetDN = resolver.GetDN(identityParameter.Identity, "group");

			// A null DN means the identity matched no object; the message shows the identity value
			// as given.
			if(targetDN == null)
			{
				throw new ObjectNotFoundException(
					string.Format(
						StringTable.E_CANT_RESOLVE_OBJECT,
						identityParameter.Identity.Value)
					);
			}

			var targetCache = cacheBuilder.FromDN(targetDN);
			var targetObject = classFactory.GetTop(targetCache);
			// The strict check compares only the last objectClass value, so an object whose
			// hierarchy merely includes group is rejected.
			if (!targetObject.StrictCheckObjectClass("group"))
			{
				throw new ObjectNotFoundException(
					string.Format(
						StringTable.E_INVALID_TARGET_OBJECT_CLASS,
						targetObject.ObjectClass,
						"group")
					);
			}

			return targetDN;
		}

		private static bool ResolveNested(IParameterCollection parameters)
		{
			var parameterValue = parameters.Get(ParameterId.Nested);
			// An absent Nested switch means direct membership only.
			if (parameterValue.IsEmpty)
				return false;

			return (bool) (SwitchParameter) parameterValue.Value;
		}

		#endregion

		#region Data
		private readonly IIdentityDNResolver resolver;
		private readonly IObjectCacheBuilder cacheBuilder;
		private readonly IClassFactory classFactory;
		#endregion
	}
}
