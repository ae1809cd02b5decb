/*
 * Declares the read-only shape of a task action: a task ID string, an action string, and a
 * sequence of ActionParameter values.
 */
using System;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ConfigHelpers;

    public interface ITaskActionConfig
    {
        string TaskID { get; }
        string Action { get; }
        IEnumerable<ActionParameter> Parameters { get; }
    }
}
