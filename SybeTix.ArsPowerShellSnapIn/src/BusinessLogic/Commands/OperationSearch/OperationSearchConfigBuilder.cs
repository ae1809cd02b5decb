/*
 * Converts cmdlet parameter collections into a search config in two stages. PreProcessParameters
 * replaces the raw identity and attribute-change inputs with converted lists. It must run on every
 * collection before CreateConfig, because the Resolve methods cast those entries to the converted
 * types. CreateConfig then reads each parameter, falls back to defaults for size limit and page
 * size, and leaves absent criteria null.
 */
using System.Collections;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	public class OperationSearchConfigBuilder : IOperationSearchConfigBuilder
	{
		private readonly IDefaultSettings defaults;
		private readonly IObjectIdentityListBuilder identityListBuilder;
		private readonly IAttributeValueConstraintListBuilder constraintListBuilder;
		private readonly IDateIntervalBuilder intervalBuilder;

		public OperationSearchConfigBuilder(IDefaultSettings defaults, IObjectIdentityListBuilder identityListBuilder,
												   IAttributeValueConstraintListBuilder constraintListBuilder, IDateIntervalBuilder intervalBuilder)
		{
			this.defaults = defaults;
			this.identityListBuilder = identityListBuilder;
			this.constraintListBuilder = constraintListBuilder;
			this.intervalBuilder = intervalBuilder;
		}

		IParameterCollection IOperationSearchConfigBuilder.PreProcessParameters(IParameterCollection parameters)
		{
			// The four steps each touch a different parameter, so their relative order does not
			// affect the result.
			var processedParameters = new ParameterCollection(parameters);
			PreProcessInitiatedBy(processedParameters);
			PreProcessTargetObject(processedParameters);
			PreProcessParent(processedParameters);
			PreProcessAttributesChanges(processedParameters);
			return processedParameters;
		}

		private void PreProcessAttributesChanges(ParameterCollection parameters)
		{
			ParameterId parameterId = ParameterId.AttributesChanges;
			ParameterValue inValue = parameters.Get(parameterId);
			if (inValue.IsEmpty) return;
			// The raw value must be a Hashtable, and any other type fails this cast. The resulting
			// constraint list replaces it, so ResolveAttributeConstraints can later cast the entry
			// to IEnumerable<IAttributeValueConstraint>.
			var identities = constraintListBuilder.Create((Hashtable)inValue.Value);
			// Removing ?-parameter
			parameters.Set(parameterId, null);
			// Adding !-parameter
			parameters.Set(parameterId, identities);
		}

		private void PreProcessInitiatedBy(ParameterCollection parameters)
		{
			ParameterId parameterId = ParameterId.InitiatedBy;
			ParameterValue inValue = parameters.Get(parameterId);
			if (inValue.IsEmpty) return;
			// The identities become a SID-or-GUID list, which is the shape ResolveInitiatedBy
			// casts to.
			var identities = identityListBuilder.GetObjectSidOrGuidList((IEnumerable<Data.IIdentityParameter>)inValue.Value);
			// Removing ?-parameter
			parameters.Set(parameterId, null);
			// Adding !-parameter
			parameters.Set(parameterId, identities);
		}

		private void PreProcessTargetObject(ParameterCollection parameters)
		{
			ParameterId parameterId = ParameterId.TargetObject;
			ParameterValue inValue = parameters.Get(parameterId);
			if (inValue.IsEmpty) return;
			// The target identities are resolved to GUID-or-DN values, which ResolveTargetObject
			// expects.
			var identities = identityListBuilder.GetObjectGuidOrDNList((IEnumerable<Data.IIdentityParameter>)inValue.Value);
			// Removing ?-parameter
			parameters.Set(parameterId, null);
			// Adding !-parameter
			parameters.Set(parameterId, identities);
		}

		private void PreProcessParent(ParameterCollection parameters)
		{
			ParameterId parameterId = ParameterId.Parent;
			ParameterValue inValue = parameters.Get(parameterId);
			if (inValue.IsEmpty) return;
			// The parent identities are reduced to DN strings, which ResolveParentContainerDN
			// reads as IEnumerable<string>.
			var identities = identityListBuilder.GetObjectDNList((IEnumerable<Data.IIdentityParameter>)inValue.Value);
			// Removing ?-parameter
			parameters.Set(parameterId, null);
			// Adding !-parameter
			parameters.Set(parameterId, identities);
		}

		IOperationSearchConfig IOperationSearchConfigBuilder.CreateConfig(IParameterCollection parameters)
		{
			// The size limit is resolved first because the page size is derived from it.
			var result = new OperationSearchConfig
			{
				SizeLimit = ResolveSizeLimit(parameters)
			};
			result.PageSize = ResolvePageSize(result.SizeLimit);

			result.OperationType = ResolveOperationTypes(parameters);
			result.OperationStatus = ResolveOperationStatus(parameters);
			result.AttributeConstraints = ResolveAttributeConstraints(parameters);
			result.OperationID = ResolveOperationID(parameters);
			result.InitiatedBy = ResolveInitiatedBy(parameters);
			result.TargetObject = ResolveTargetObject(parameters);
			result.ParentContainerDN = ResolveParentContainerDN(parameters);
			result.TargetObjectClass = ResolveTargetObjectClass(parameters);
			result.ChangedAttributes = ResolveChangedAttributes(parameters);
			result.InitiatedByMe = ResolveInitiatedByMe(parameters);
			result.InitiatedPeriod = ResolveInitiatedPeriod(parameters);
			result.CompletedPeriod = ResolveCompletedPeriod(parameters);

			// Any completion period overrides whatever statuses the caller asked for and restricts
			// the search to completed operations. Without a completion period the requested
			// statuses stand.
			if (result.CompletedPeriod != null)
			{
				result.OperationStatus = new[] { OperationStatus.Completed };
			}
			return result;
		}

		private IDateInterval ResolveCompletedPeriod(IParameterCollection parameters)
		{
			return intervalBuilder.CreateDateInterval(parameters, ParameterId.CompletedAfter, ParameterId.CompletedBefore,
						   ParameterId.CompletedOn, ParameterId.CompletedRecently);
		}

		private IDateInterval ResolveInitiatedPeriod(IParameterCollection parameters)
		{
			return intervalBuilder.CreateDateInterval(parameters, ParameterId.InitiatedAfter, ParameterId.InitiatedBefore,
						   ParameterId.InitiatedOn, ParameterId.InitiatedRecently);
		}

		private static bool? ResolveInitiatedByMe(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.InitiatedByMe);
			if (value.IsEmpty) return null;
			// SwitchParameter converts implicitly to bool, so an explicit -InitiatedByMe:$false
			// yields false rather than null.
			return (System.Management.Automation.SwitchParameter)value.Value;
		}

		private static IEnumerable<string> ResolveChangedAttributes(IParameterCollection parameters)
		{
			// This reads AttributesModified, a plain list of attribute names. It is separate from
			// AttributesChanges, which carries the value constraints.
			var value = parameters.Get(ParameterId.AttributesModified);
			return value.IsEmpty ? null : (IEnumerable<string>)value.Value;
		}

		private static IEnumerable<string> ResolveTargetObjectClass(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.TargetObjectType);
			return value.IsEmpty ? null : (IEnumerable<string>)value.Value;
		}

		private static IEnumerable<string> ResolveParentContainerDN(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.Parent);
			return value.IsEmpty ? null : (IEnumerable<string>)value.Value;
		}

		private static IEnumerable<GuidOrDN> ResolveTargetObject(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.TargetObject);
			return value.IsEmpty ? null : (IEnumerable<GuidOrDN>)value.Value;
		}

		private static IEnumerable<SidOrGuid> ResolveInitiatedBy(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.InitiatedBy);
			return value.IsEmpty ? null : (IEnumerable<SidOrGuid>)value.Value;
		}

		private static IEnumerable<string> ResolveOperationID(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.OperationID);
			return value.IsEmpty ? null : (IEnumerable<string>) value.Value;
		}

		private static IEnumerable<IAttributeValueConstraint> ResolveAttributeConstraints(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.AttributesChanges);
			return value.IsEmpty ? null : (IEnumerable<IAttributeValueConstraint>)value.Value;
		}

		private int ResolveSizeLimit(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.SizeLimit);
			// An absent parameter falls back to the default. Zero passes through and later means
			// no limit in the searcher.
			if (value.IsEmpty) return defaults.SizeLimit;

			int size = (int) value.Value;
			if (size < 0) 
				throw new ParameterValidationException(StringTable.E_SIZE_LIMIT_SHOULD_NOT_BE_LESSER_THEN_ZERO);
			return size;
		}

		/// <summary>
		/// Example: with a default of 100, a limit of 50 gives a page of 51, and a limit of 100
		/// gives 101. A limit of 200 or 0 keeps 100. The extra item lets a single page include the
		/// one past the limit that LimitedOperationSequence counts before it warns.
		/// </summary>
		private int ResolvePageSize(int sizeLimit)
		{
			int pageSize = defaults.PageSize;
			if (pageSize >= sizeLimit && sizeLimit != 0)
				return sizeLimit+1;
			return pageSize;
		}

		private static IEnumerable<OperationType> ResolveOperationTypes(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.OperationType);
			// The value must be an OperationType array; any other enumerable type fails this cast.
			return value.IsEmpty ? null : (OperationType[]) value.Value;
		}

		private static IEnumerable<OperationStatus> ResolveOperationStatus(IParameterCollection parameters)
		{
			var value = parameters.Get(ParameterId.OperationStatus);
			// The same rule holds here: the value must be an OperationStatus array for the cast to
			// succeed.
			return value.IsEmpty ? null : (OperationStatus[]) value.Value;
		}
	}
}
