/*
 * Rewrites selected get-object parameter values before they are used. Identity lists become
 * distinguished names and long-value lists become single longs, both through the injected
 * IParameterTransformations. The map picks a converter by parameter id, and every id not in the
 * map passes through unchanged.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
	internal class GetObjectPreProcessor : IGetObjectPreProcessor
	{
		private readonly IParameterTransformations transform;
		/// <summary>
		/// The map is built once in the constructor. When adding an id here, its parameter value
		/// must be of the type the chosen converter casts to, or the cast throws during PreProcess.
		/// </summary>
		readonly Dictionary<ParameterId, Func<object, object>> map;

		public GetObjectPreProcessor(IParameterTransformations transform)
		{
			this.transform = transform;
			map = new Dictionary<ParameterId, Func<object, object>>
				{
					{ParameterId.ManagedBy, IdentitySeqToDN},
					{ParameterId.SecondaryOwner, IdentitySeqToDN},
					{ParameterId.MinimumPasswordAge, LongValueToLong},
					{ParameterId.MaximumPasswordAge, LongValueToLong},
					{ParameterId.ResetLockoutCounterAfter, LongValueToLong},
					{ParameterId.LockoutDuration, LongValueToLong},
				};
		}

		IParameterCollection IGetObjectPreProcessor.PreProcess(IParameterCollection parameters)
		{
			return parameters.Map(p => MapFunc(p));
		}

		private Func<object, object> MapFunc(ParameterId id)
		{
			if (!map.TryGetValue(id, out Func<object, object> func))
				func = x => x;

			return func;
		}

		private object IdentitySeqToDN(object identity)
		{			
			return transform.IdentitiesToDN((IEnumerable<IIdentityParameter>)identity, null);
		}

		private object LongValueToLong(object longValues)
		{
			return transform.LongValuesToLong((IEnumerable<ILongValue>)longValues);
		}
	}
}
