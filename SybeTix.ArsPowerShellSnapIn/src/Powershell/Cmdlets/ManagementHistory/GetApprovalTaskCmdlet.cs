/*
 * Implements Get-QARSApprovalTask. Task filters are stored in Parameters: operations, creation and
 * completion dates, status, approvers, completers and attribute changes. The cmdlet derives
 * directly from ConnectionAwareCmdlet, so none of the shared Get search options apply. Each
 * lifecycle phase resolves the command registered under the name TaskUI.Search from the container
 * and forwards to it: Parameters once in BeginProcessing, Record in ProcessRecord, and a final
 * EndProcessing call. BeginProcessing also forces the search to approval tasks before the command
 * receives Parameters.
 */
using System.Collections;
using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;
using System.Management.Automation;
using VerbsCommon=System.Management.Automation.VerbsCommon;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets.ManagementHistory
{
    [Cmdlet ( VerbsCommon.Get, "QARSApprovalTask" )]
    public class GetApprovalTaskCmdlet : ConnectionAwareCmdlet
    {
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] TaskID
        {
            set
            {
                Parameters.Set(ParameterId.TaskID, value);
            }
        }

        /// <summary>
        /// ValidateNotNull rejects a null argument here. TaskID and ChangedAttributes use
        /// ValidateNotNullOrEmpty, which also rejects empty arrays.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public OperationIdentityParameter[] Operation
        {
            set
            {
                Parameters.Set ( ParameterId.Operation, value );
            }
        }

        /// <summary>
        /// Both creation and completion dates come in after, before, on-day and recent forms, each
        /// stored under its own id, and no combination is checked here.
        /// </summary>
        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CreatedAfter
        {
            set
            {
                Parameters.Set ( ParameterId.CreatedAfter, value );
            }
        }

        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CreatedBefore
        {
            set
            {
                Parameters.Set ( ParameterId.CreatedBefore, value );
            }
        }

        [Parameter]
        [ValidateNotNull]
        public DayParameter CreatedOn
        {
            set
            {
                Parameters.Set ( ParameterId.CreatedOn, value );
            }
        }

        [Parameter]
        [ValidateNotNull]
        public RelativeDateTimeParameter CreatedRecently
        {
            set
            {
                Parameters.Set ( ParameterId.CreatedRecently, value );
            }
        }

        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CompletedAfter
        {
            set
            {
                Parameters.Set ( ParameterId.CompletedAfter, value );
            }
        }

        [Parameter]
        [ValidateNotNull]
        public DateTimeParameter CompletedBefore
        {
            set
            {
                Parameters.Set ( ParameterId.CompletedBefore, value );
            }
        }

        [Parameter]
        [ValidateNotNull]
        public DayParameter CompletedOn
        {
            set
            {
                Parameters.Set ( ParameterId.CompletedOn, value );
            }
        }

        [Parameter]
        [ValidateNotNull]
        public RelativeDateTimeParameter CompletedRecently
        {
            set
            {
                Parameters.Set ( ParameterId.CompletedRecently, value );
            }
        }

        [Parameter]
        public OperationType[ ] OperationType
        {
            set
            {
                Parameters.Set ( ParameterId.OperationType, value );
            }
        }

        [Parameter]
        public TaskStatus[] TaskStatus
        {
            set
            {
                Parameters.Set ( ParameterId.TaskStatus, value );
            }
        }

        [Parameter]
        [ValidateNotNull]
        public IdentityParameter[] Approver
        {
            set
            {
                Parameters.Set(ParameterId.Approver, value);
            }
        }

        /// <summary>
        /// ApproverIsMe and Approver are separate entries, so both can be supplied in one call; how
        /// they combine is decided wherever Parameters is read.
        /// </summary>
        [Parameter]
        public SwitchParameter ApproverIsMe
        {
            set
            {
                Parameters.Set(ParameterId.ApproverIsMe, value);
            }
        }

        [Parameter]
        [ValidateNotNull]
        public IdentityParameter[] CompletedBy
        {
            set
            {
                Parameters.Set(ParameterId.CompletedBy, value);
            }
        }

        [Parameter]
        public SwitchParameter CompletedByMe
        {
            set
            {
                Parameters.Set(ParameterId.CompletedByMe, value);
            }
        }

        [Parameter]
        [ValidateNotNull]
        public Hashtable AttributesChanges
        {
            set
            {
                Parameters.Set(ParameterId.AttributesChanges, value);
            }
        }

        /// <summary>
        /// The property name differs from its id: the values land under
        /// ParameterId.AttributesModified.
        /// </summary>
        [Parameter]
        [ValidateNotNullOrEmpty]
        public string[] ChangedAttributes
        {
            set
            {
                Parameters.Set(ParameterId.AttributesModified, value);
            }
        }

        /// <summary>
        /// Declared here because this cmdlet does not inherit the Get options.
        /// </summary>
        [Parameter]
        [Alias ( "sl" )]
        public int SizeLimit
        {
            set
            {
                Parameters.Set ( ParameterId.SizeLimit, value );
            }
        }

        /// <summary>
        /// Runs after command-line binding, so the forced task type joins Parameters after every
        /// user option is in place and before the search command receives them.
        /// </summary>
        protected override void BeginProcessing()
        {
            // only approvals will be taken into account
            Parameters.Set(ParameterId.TaskType, new TaskType[] { TaskType.Approval });

            // Each phase resolves TaskUI.Search anew, and Parameters reaches the command only in
            // this call. The later ProcessRecord and EndProcessing calls therefore act on those
            // options only if the container returns the same instance for that name each time.
            GetContainer()
                .Resolve<ICommand>("TaskUI.Search")
                .BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            GetContainer()
                .Resolve<ICommand>("TaskUI.Search")
                .ProcessRecord(Record);
        }

        /// <summary>
        /// Lets the search command finish after the last record; unlike the Get cmdlets, this one
        /// forwards EndProcessing.
        /// </summary>
        protected override void EndProcessing()
        {
            GetContainer()
                .Resolve<ICommand>("TaskUI.Search")
                .EndProcessing();
        }
    }
}
