/*
 * Searches management history operations by identifier, initiation and completion time, type,
 * status, initiator, target, parent container and attribute changes. The filters bind once into
 * Parameters, while TargetObject binds into Record so it can change with each pipeline input. Each
 * processing phase resolves the ICommand registered as Operation.Search from the container and
 * calls the matching phase on it. BeginProcessing passes the filters, ProcessRecord passes each
 * record, and EndProcessing is called last.
 */
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Common;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ManagementHistory
{
    [Cmdlet(VerbsCommon.Get, "QARSOperation")]
    public class GetOperationCmdlet : ConnectionAwareCmdlet
    {
        #region Parameters

        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] OperationID
        {
            set { Parameters.Set(ParameterId.OperationID, value); }
        }

        /// <summary>
        /// Both initiation and completion time come in four forms: after, before, on a given day
        /// and recently. Each form is its own parameter type, which PowerShell converts at binding;
        /// for example, InitiatedAfter, InitiatedBefore, InitiatedOn and InitiatedRecently cover
        /// initiation.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter InitiatedAfter
        {
            set { Parameters.Set(ParameterId.InitiatedAfter, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter InitiatedBefore
        {
            set { Parameters.Set(ParameterId.InitiatedBefore, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public DayParameter InitiatedOn
        {
            set { Parameters.Set(ParameterId.InitiatedOn, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public RelativeDateTimeParameter InitiatedRecently
        {
            set { Parameters.Set(ParameterId.InitiatedRecently, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CompletedAfter
        {
            set { Parameters.Set(ParameterId.CompletedAfter, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CompletedBefore
        {
            set { Parameters.Set(ParameterId.CompletedBefore, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public DayParameter CompletedOn
        {
            set { Parameters.Set(ParameterId.CompletedOn, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public RelativeDateTimeParameter CompletedRecently
        {
            set { Parameters.Set(ParameterId.CompletedRecently, value); }
        }

        [Parameter]
        public OperationType[] OperationType
        {
            set { Parameters.Set(ParameterId.OperationType, value); }
        }

        [Parameter]
        public OperationStatus[] OperationStatus
        {
            set { Parameters.Set(ParameterId.OperationStatus, value); }
        }

        /// <summary>
        /// InitiatedBy uses only ValidateNotNull, so an empty array passes validation and is
        /// stored, unlike OperationID, which must be non-empty.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public IdentityParameter[] InitiatedBy
        {
            set { Parameters.Set(ParameterId.InitiatedBy, value); }
        }

        /// <summary>
        /// InitiatedByMe is stored as a switch value apart from InitiatedBy, and no parameter set
        /// stops both from being supplied together.
        /// </summary>
        [Parameter]
        public SwitchParameter InitiatedByMe
        {
            set { Parameters.Set(ParameterId.InitiatedByMe, value); }
        }

        /// <summary>
        /// Position 0 makes this the first unnamed argument, and ValueFromPipeline binds each piped
        /// item here. The value therefore goes into Record rather than Parameters and is replaced
        /// for every input.
        /// </summary>
        [Parameter(Position = 0, ValueFromPipeline = true)]
        [ValidateNotNull]
        public IdentityParameter[] TargetObject
        {
            get
            {
                // The getter reads back from Record: an empty entry returns null, and otherwise
                // the stored value is cast to IdentityParameter[].
                ParameterValue targetObject = Record.Get(ParameterId.TargetObject);
                return targetObject.IsEmpty ? null : (IdentityParameter[])targetObject.Value;
            }
            set { Record.Set(ParameterId.TargetObject, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] TargetObjectType
        {
            set { Parameters.Set(ParameterId.TargetObjectType, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public IdentityParameter[] ParentContainer
        {
            // The value is stored under ParameterId.Parent, so code reading this filter must use
            // that key.
            set { Parameters.Set(ParameterId.Parent, value); }
        }

        [Parameter]
        [ValidateNotNull]
        public System.Collections.Hashtable AttributesChanges
        {
            set { Parameters.Set(ParameterId.AttributesChanges, value); }
        }

        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] ChangedAttributes
        {
            // The value is stored under ParameterId.AttributesModified, separate from the
            // AttributesChanges hashtable above, and the changed-attribute names are read under
            // that key.
            set { Parameters.Set(ParameterId.AttributesModified, value); }
        }

        [Parameter]
        [Alias("sl")]
        public int SizeLimit
        {
            set { Parameters.Set(ParameterId.SizeLimit, value); }
        }

        #endregion Parameters

        #region BaseCmdlet specialization

        protected override void BeginProcessing()
        {
            // The command is resolved by name in every phase. All three overrides must use the
            // same key for the Begin, Process and End calls to reach the same registered command.
            this.GetContainer().Resolve<ICommand>("Operation.Search").BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            this.GetContainer().Resolve<ICommand>("Operation.Search").ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            this.GetContainer().Resolve<ICommand>("Operation.Search").EndProcessing();
        }

        #endregion BaseCmdlet specialization
    }
}
