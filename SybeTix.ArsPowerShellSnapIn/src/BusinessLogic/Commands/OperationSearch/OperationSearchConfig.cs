/*
 * Holds the resolved search criteria that the config builder fills in and that the searcher and
 * filter builder read. The setters are internal, so callers outside the assembly can only read the
 * values.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
	public class OperationSearchConfig : IOperationSearchConfig
	{
		#region Implementation of IOperationSearchConfig

		public IEnumerable<string> OperationID { get; internal set; }
		public IEnumerable<OperationType> OperationType { get; internal set; }
		public IEnumerable<OperationStatus> OperationStatus { get; internal set; }
		public IDateInterval InitiatedPeriod { get; internal set; }
		public IDateInterval CompletedPeriod { get; internal set; }
		public IEnumerable<SidOrGuid> InitiatedBy { get; internal set; }
		public IEnumerable<GuidOrDN> TargetObject { get; internal set; }
		public IEnumerable<string> ParentContainerDN { get; internal set; }
		public IEnumerable<string> TargetObjectClass { get; internal set; }
		public IEnumerable<string> ChangedAttributes { get; internal set; }
		public IEnumerable<IAttributeValueConstraint> AttributeConstraints { get; internal set; }
		/// <summary>
		/// Null means the switch was not supplied; false means it was supplied explicitly as false.
		/// </summary>
		public bool? InitiatedByMe { get; internal set; }
		/// <summary>
		/// Zero makes the searcher skip the limiting wrapper, and the builder rejects negative
		/// values.
		/// </summary>
		public int SizeLimit { get; internal set; }
		public int PageSize { get; internal set; }

		#endregion Implementation of IOperationSearchConfig
	}
}
