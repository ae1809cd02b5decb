/*
 * Rewrites raw cmdlet parameter values into the forms that later set-object steps consume. A table
 * built in the constructor maps ParameterIds to converters that delegate to the injected
 * transformations or update converter. PreProcess gives the collection's Map a lookup over that
 * table. Any parameter missing from the table passes through unchanged.
 */
using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
	internal sealed class SetObjectPreProcessor : ISetObjectPreProcessor
	{
		public SetObjectPreProcessor(IParameterTransformations transform, IUpdateParameterConverter converter)
		{
			this.transform = transform;
			this.converter = converter;

			// In this table, property lists become collections, identity references become DNs,
			// GUIDs or SIDs, update values become modifications, and long-value wrappers become
			// longs. Most delegates cast their input first, so a value of another type throws
			// InvalidCastException when mapped.
			map = new Dictionary<ParameterId, Func<Object, Object>>
			          {
			          	{ParameterId.IncludedProperties, SequenceToCollection},
			          	{ParameterId.ExcludedProperties, SequenceToCollection},

			          	{ParameterId.ManagedBy, IdentityToDN},
			          	{ParameterId.Manager, IdentityToDN},
			          	{ParameterId.ParentContainer, IdentityToDN},

			          	{ParameterId.Keywords, UpdateToModification},

			          	{ParameterId.Member, IdentityUpdateToModification},
			          	{ParameterId.SecondaryOwner, IdentityUpdateToModification},
			          	{ParameterId.AppliesTo, IdentityUpdateToModification},

			          	{ParameterId.MinimumPasswordAge, LongValueToLong},
			          	{ParameterId.MaximumPasswordAge, LongValueToLong},
			          	{ParameterId.ResetLockoutCounterAfter, LongValueToLong},
			          	{ParameterId.LockoutDuration, LongValueToLong},

			          	{ParameterId.ATLinkAccessTemplate, IdentityToGuid},
			          	{ParameterId.ATLinkSecurableObject, IdentityToGuid},
			          	{ParameterId.ATLinkTrustee, IdentityToSid}
			          };
		}

		#region Specific transform methods
		private Object SequenceToCollection(Object seq)
		{
			return this.transform.SequenceToCollection((IEnumerable<String>)seq);
		}

		private Object IdentityToDN(Object identity)
		{
			// Passes null for the object types, whereas TargetResolver passes the Type parameter's
			// values when resolving the target.
			return this.transform.IdentityToDN((IIdentityParameter)identity, null);
		}

		private Object IdentityToGuid(Object identity)
		{
			return this.transform.IdentityToGuid((IIdentityParameter)identity);
		}

		private Object IdentityToSid(Object identity)
		{
			return this.transform.IdentityToSid((IIdentityParameter)identity);
		}

		private Object LongValueToLong(Object longValue)
		{
			return this.transform.LongValueToLong((ILongValue)longValue);
		}

		private Object UpdateToModification(Object value)
		{
			return converter.GenericUpdateToModification(value);
		}

		private Object IdentityUpdateToModification(Object value)
		{
			return converter.IdentityUpdateToModification(value);
		}
		#endregion Specific transform methods

		private Func<Object,Object> MapFunc(ParameterId id)
		{
			Func<Object, Object> result;
			// Unmapped ids get a pass-through lambda, so a new parameter needs a table entry only
			// when its value must change.
			return this.map.TryGetValue(id, out result) ? result : identity => identity;
		}

		public IParameterCollection PreProcess(IParameterCollection parameters)
		{
			return parameters.Map(this.MapFunc);
		}

		private readonly IParameterTransformations transform;
		private readonly IUpdateParameterConverter converter;
		private readonly Dictionary<ParameterId, Func<Object, Object>> map;
	}
}
