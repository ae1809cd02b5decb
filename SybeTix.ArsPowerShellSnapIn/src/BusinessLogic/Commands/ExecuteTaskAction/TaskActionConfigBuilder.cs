/*
 * Turns cmdlet parameters into a task action config. It reads the task identity and the action,
 * resolves the task, checks that the action is allowed, and collects the optional action
 * parameters. Validation happens here, before the host is asked for confirmation, so a disallowed
 * combination stops the record before any prompt or request.
 */
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ConfigHelpers;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    internal class TaskActionConfigBuilder : ITaskActionConfigBuilder
    {
        private readonly ITaskActionValidator validator;
        private readonly ITaskLookup lookup;
        private readonly ITaskActionConverter actionConverter;

        public TaskActionConfigBuilder(ITaskActionValidator validator, ITaskLookup lookup, ITaskActionConverter actionConverter)
        {
            this.validator = validator;
            this.lookup = lookup;
            this.actionConverter = actionConverter;
        }

        #region ITaskActionConfigBuilder Members

        ITaskActionConfig ITaskActionConfigBuilder.CreateConfig(IParameterCollection parameters)
        {
            var ti = ResolveTaskIdentity(parameters);
            var action = ResolveAction(parameters);
            // Resolving the task first gives the validator its current type and status. It also
            // gives the config the task's ID, even when the identity already carried a task
            // object.
            var task = lookup.GetTask(ti);
            // Throws InvalidTaskActionException for any disallowed combination, and that exception
            // propagates out of CreateConfig.
            validator.Validate(task, action);

            // The list starts with the reason entry, which may be null. The Where filter below
            // drops a null entry, so when no reason is given the config carries an empty parameter
            // sequence.
            var actionParams = new List<ActionParameter> { ResolveReason(parameters) };

            // The action enum is converted to the string form that the XML request carries.
            return new TaskActionConfig(task.ID, actionConverter.ConvertToString(action), actionParams.Where(x => x != null));
        }

        #endregion

        private static ITaskIdentity ResolveTaskIdentity(IParameterCollection parameters)
        {
            var param = parameters.Get(ParameterId.Task);
            // The cast assumes the Task parameter holds an ITaskIdentity; any other type throws
            // InvalidCastException.
            return (ITaskIdentity) param.Value;
        }

        private static TaskAction ResolveAction(IParameterCollection parameters)
        {
            var param = parameters.Get(ParameterId.TaskAction);
            return (TaskAction) param.Value;
        }

        private static ActionParameter ResolveReason(IParameterCollection parameters)
        {
            var param = parameters.Get(ParameterId.Reason);
            // An empty Reason parameter yields null, so no "Reason" entry is sent with the action.
            if (!param.IsEmpty)
            {
                return new ActionParameter("Reason", (string) param.Value);
            }

            return null;
        }
    }
}
