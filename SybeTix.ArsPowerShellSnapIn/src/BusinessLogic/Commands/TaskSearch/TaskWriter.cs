/*
 * Writes one task to the host output: the UI builder turns the task into its presentation object,
 * which is then emitted through the host services' WriteObject.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    internal class TaskWriter : ITaskWriter
    {
        private readonly IHostServices hostServices;
        private readonly ITaskUIBuilder uiBuilder;

        public TaskWriter(IHostServices hostServices, ITaskUIBuilder uiBuilder)
        {
            this.hostServices = hostServices;
            this.uiBuilder = uiBuilder;
        }
        
        public void Write(ITask task)
        {
            var ui = uiBuilder.CreateTaskUI(task);
            hostServices.WriteObject(ui);
        }
    }
}
