/*
 * Locates the object a set-object command acts on. It reads the TargetIdentity parameter and the
 * optional Type list, then resolves the identity to a distinguished name through the injected
 * transformations. That DN is wrapped in an object cache from the cache builder.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
	internal sealed class TargetResolver : ITargetResolver
	{
		public TargetResolver(IParameterTransformations transform, IObjectCacheBuilder cacheBuilder)
		{
			this.transform = transform;
			this.cacheBuilder = cacheBuilder;
		}

		public IObjectCache GetTarget(IParameterCollection parameters)
		{
			IIdentityParameter identity = GetIdentity(parameters);
			String[] objectTypes = GetType(parameters);

			String dn = this.transform.IdentityToDN(identity, objectTypes);
			IObjectCache objectCache = this.cacheBuilder.FromDN(dn);
			return objectCache;
		}

		private static IIdentityParameter GetIdentity(IParameterCollection parameters)
		{
			ParameterValue parameterValue = parameters.Get(ParameterId.TargetIdentity);

			// There is no IsEmpty check here, so the target identity is treated as always present.
			// A value of another type throws InvalidCastException.
			return (IIdentityParameter) parameterValue.Value;
		}

		private static String[] GetType(IParameterCollection parameters)
		{
			ParameterValue value = parameters.Get(ParameterId.Type);

			if (!value.IsEmpty)
			{
				return (String[]) value.Value;
			}

			// Null means no Type parameter was given, and it is passed on as such to IdentityToDN.
			return null;
		}

		private readonly IParameterTransformations transform;
		private readonly IObjectCacheBuilder cacheBuilder;
	}
}
