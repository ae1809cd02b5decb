/*
 * Names a workflow definition and identifies it by GUID.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks
{
    public interface IWorkflowDefinition
    {
        string Name { get; }

        Guid Guid { get; }

    }
}
