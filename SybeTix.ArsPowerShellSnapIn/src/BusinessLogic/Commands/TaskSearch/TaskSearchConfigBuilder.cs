/*
 * Turns cmdlet parameter collections into a task search config in two stages. PreProcessParameters
 * copies a collection and replaces raw values under four ids: Approver and CompletedBy become SID
 * lists, WorkflowDefinitionID a GUID list, and the AttributesChanges hashtable a constraint list.
 * CreateConfig then reads each id from a collection and casts its value into the matching config
 * property, and for those four ids the casts expect the converted types, so CreateConfig must
 * receive preprocessed parameters. Absent parameters mostly become null, the size limit falls back
 * to the defaults, and the page size is derived from the size limit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskSearchConfigBuilder : ITaskSearchConfigBuilder
    {
        readonly IDefaultSettings defaults;
        readonly IObjectIdentityListBuilder       identityListBuilder;
        readonly IAttributeValueConstraintListBuilder constraintListBuilder; 
        readonly IDateIntervalBuilder             intervalBuilder;

        public TaskSearchConfigBuilder(IDefaultSettings defaults, IObjectIdentityListBuilder identityListBuilder, IAttributeValueConstraintListBuilder constraintListBuilder, IDateIntervalBuilder intervalBuilder)
        {
            this.defaults = defaults;
            this.identityListBuilder = identityListBuilder;
            this.constraintListBuilder = constraintListBuilder;
            this.intervalBuilder = intervalBuilder;
        }


        /// <summary>
        /// Each step handles one id and returns early when it is empty, so absent ids pass through
        /// unchanged; the steps touch different ids, so their order does not affect the result.
        /// </summary>
        IParameterCollection ITaskSearchConfigBuilder.PreProcessParameters(IParameterCollection parameters)
        {
            var result = new ParameterCollection(parameters);

            PreProcessAttributesChanges(result);
            PreProcessApprover(result);
            PreProcessCompletedBy(result);
            PreProcessWorkflowDefinition(result);
 
            return result;
        }

        void PreProcessApprover(ParameterCollection parameters)
        {
            var id = ParameterId.Approver;
            var value = parameters.Get(id);
            if(value.IsEmpty) return;

            // The SID list stored here is what ResolveApproverSid later casts to
            // IEnumerable<SecurityIdentifier>.
            var sids = identityListBuilder.GetObjectSidList((IEnumerable<IIdentityParameter>)value.Value);

            // Sets the id to null, then to the resolved list, so the raw identity values are
            // replaced under the same id.
            parameters.Set(id, null);
            parameters.Set(id, sids);
        }

        void PreProcessCompletedBy(ParameterCollection parameters)
        {
            var id = ParameterId.CompletedBy;
            var value = parameters.Get(id);
            if(value.IsEmpty) return;

            // Stores the SIDs that ResolveCompletedBySid later reads back.
            var sids = identityListBuilder.GetObjectSidList((IEnumerable<IIdentityParameter>)value.Value);

            parameters.Set(id, null);
            parameters.Set(id, sids);
        }

        void PreProcessAttributesChanges(ParameterCollection parameters)
        {
            var id = ParameterId.AttributesChanges;
            var value = parameters.Get(id);
            if(value.IsEmpty) return;

            // The hashtable of attribute changes becomes a constraint list, later read back by
            // ResolveAttributeConstraints.
            var constraints = constraintListBuilder.Create((Hashtable)value.Value);

            parameters.Set(id, null);
            parameters.Set(id, constraints);
        }

        void PreProcessWorkflowDefinition(ParameterCollection parameters)
        {
            var id = ParameterId.WorkflowDefinitionID;
            var value = parameters.Get(id);
            if(value.IsEmpty) return;

            // Holds the result of GetObjectGuidList despite the variable name;
            // ResolveWorkflowDefinition later reads this value as IEnumerable<string>.
            var sids = identityListBuilder.GetObjectGuidList((IEnumerable<IIdentityParameter>)value.Value);

            parameters.Set(id, null);
            parameters.Set(id, sids);
        }

        /// <summary>
        /// Each property comes from its own Resolve method. PageSize is set after the initializer
        /// because it needs the SizeLimit resolved inside it.
        /// </summary>
        ITaskSearchConfig ITaskSearchConfigBuilder.CreateConfig(IParameterCollection parameters)
        {
            var result = new TaskSearchConfig
                         {
                            SizeLimit = ResolveSizeLimit(parameters),

                            TaskType = ResolveTaskTypes(parameters),
                            TaskID = ResolveTaskID(parameters),
                             
                            OperationID = ResolveOperationID(parameters),
                            OperationType = ResolveOperationType(parameters),

                            TaskStatus = ResolveTaskStatus(parameters),

                            AttributeConstraints = ResolveAttributeConstraints(parameters),

                            CreatedPeriod = ResolveCreatedPeriod(parameters),
                            CompletedPeriod = ResolveCompletedPeriod(parameters),
                            ChangedAttributes = ResolveChangedAttributes(parameters),

                            ApproverSid = ResolveApproverSid(parameters),
                            CompletedBySid = ResolveCompletedBySid(parameters),

                            CompletedByMe = ResolveCompletedByMe(parameters),
                            ApproverIsMe = ResolveApproverIsMe(parameters),

                            WorkflowDefinitionID = ResolveWorkflowDefinition(parameters),
                            WorkflowTaskID = ResolveWorkflowTask(parameters),
                         };

            result.PageSize = ResolvePageSize(result.SizeLimit);

            return result;
        }

        /// <summary>
        /// Config for a single task id. Every other property keeps its default: collections are
        /// null, and SizeLimit and PageSize are 0, which TaskSearcher treats as no cap.
        /// </summary>
        ITaskSearchConfig ITaskSearchConfigBuilder.CreateConfig(string taskID)
        {
            var result = new TaskSearchConfig
                         {
                            TaskID = new[] {taskID},
                         };

            return result;
        }

        static bool? ResolveCompletedByMe(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.CompletedByMe);
            if(value.IsEmpty) return null;

            // The value is unboxed as a SwitchParameter and then converted to bool.
            return (bool)(SwitchParameter)value.Value;
        }

        static bool? ResolveApproverIsMe(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.ApproverIsMe);
            if(value.IsEmpty) return null;

            return (bool)(SwitchParameter)value.Value;
        }

        static IEnumerable<SecurityIdentifier> ResolveCompletedBySid(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.CompletedBy);
            if(value.IsEmpty) return null;

            // This cast holds only after PreProcessCompletedBy has replaced the raw identities
            // with SIDs.
            return (IEnumerable<SecurityIdentifier>)value.Value;
        }
        
        static IEnumerable<SecurityIdentifier> ResolveApproverSid(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.Approver);
            if(value.IsEmpty) return null;

            // Depends on PreProcessApprover in the same way.
            return (IEnumerable<SecurityIdentifier>)value.Value;
        }

        static IEnumerable<string> ResolveChangedAttributes(IParameterCollection parameters)
        {
            // Reads AttributesModified, an id separate from the AttributesChanges used for
            // constraints, and takes its value as a list of attribute names.
            var value = parameters.Get(ParameterId.AttributesModified);
            if(value.IsEmpty) return null;

            return (IEnumerable<string>)value.Value;
        }

        IDateInterval ResolveCompletedPeriod(IParameterCollection parameters)
        {
            // Passes the four completion ids (after, before, on, recently) to the interval
            // builder, which decides how they combine and whether any interval results.
            return intervalBuilder.CreateDateInterval(parameters, ParameterId.CompletedAfter, ParameterId.CompletedBefore, ParameterId.CompletedOn, ParameterId.CompletedRecently);
        }

        IDateInterval ResolveCreatedPeriod(IParameterCollection parameters)
        {
            // Same as ResolveCompletedPeriod, but with the creation ids.
            return intervalBuilder.CreateDateInterval(parameters, ParameterId.CreatedAfter, ParameterId.CreatedBefore, ParameterId.CreatedOn, ParameterId.CreatedRecently);
        }

        static IEnumerable<IAttributeValueConstraint> ResolveAttributeConstraints(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.AttributesChanges);
            if(value.IsEmpty) return null;

            // Expects the constraint list that PreProcessAttributesChanges put in place of the
            // hashtable.
            return (IEnumerable<IAttributeValueConstraint>)value.Value;
        }

        static IEnumerable<OperationType> ResolveOperationType(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.OperationType);
            if(value.IsEmpty) return null;

            return (IEnumerable<OperationType>)value.Value;
        }

        static IEnumerable<TaskStatus> ResolveTaskStatus(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.TaskStatus);
            if(value.IsEmpty) return null;

            return (IEnumerable<TaskStatus>)value.Value;
        }

        static IEnumerable<string> ResolveTaskID(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.TaskID);
            if(value.IsEmpty) return null;

            return (IEnumerable<string>)value.Value;
        }
        
        static IEnumerable<string> ResolveWorkflowDefinition(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.WorkflowDefinitionID);
            // Returns an empty sequence rather than null when absent, unlike most Resolve methods
            // here.
            if(value.IsEmpty) return Enumerable.Empty<string>();

            return (IEnumerable<string>)value.Value;
            
        }

        static IEnumerable<string> ResolveWorkflowTask(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.WorkflowTaskID);
            if(value.IsEmpty) return Enumerable.Empty<string>();

            var workflows = (IEnumerable<IWorkflowIdentity>)value.Value;
            // Select is deferred, so the workflow IDs are read only when the config's
            // WorkflowTaskID is enumerated.
            return workflows.Select(id=>id.ID);
        }
        
        static IEnumerable<string> ResolveOperationID(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.Operation);
            if(value.IsEmpty) return null;

            // Unlike ResolveWorkflowTask, this copies the operation IDs into a list at once.
            var result = new List<string>();
            var operations = (IEnumerable<IOperationIdentity>)value.Value;
            foreach(var id in operations)
                result.Add( id.ID );  
            return result;
        }

        /// <summary>
        /// An absent value falls back to defaults.SizeLimit, and a negative value throws
        /// ParameterValidationException. Zero is accepted and later means no cap.
        /// </summary>
        int ResolveSizeLimit(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.SizeLimit);
            if(value.IsEmpty) return defaults.SizeLimit;

            int result = (int)value.Value;
            if(result < 0)
                throw new ParameterValidationException(StringTable.E_SIZE_LIMIT_SHOULD_NOT_BE_LESSER_THEN_ZERO);
 
            return result;
        }

        int ResolvePageSize(int sizeLimit)
        {
            var result = defaults.PageSize;
            // Example with a default page size of 100: a limit of 40 gives 41, so a page holds one
            // task beyond the limit. A limit of 250 gives 100. A limit of 0 also gives 100,
            // because zero means no cap.
            return result >= sizeLimit && sizeLimit != 0 ? sizeLimit + 1 : result;
        }

        static TaskType[] ResolveTaskTypes(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.TaskType);
            // Null when absent, which TaskFilterBuilder turns into a match-all EmptyTaskFilter.
            return value.IsEmpty ? null : (TaskType[])value.Value;
        }
    }
}
