/*
 * String constants naming the workflow definition and workflow task index fields.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public static class IndexField
    {
        public const string WorkflowDefinitionID = "WorkflowDefinitionID";
        public const string WorkflowTaskID = "WorkflowTaskID";
    }
}
