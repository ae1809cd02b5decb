/*
 * Sends every task of a sequence to a single-task writer, one at a time in enumeration order. With
 * a TaskSequence, each task is written as its page arrives rather than after all pages have been
 * read.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public class TaskSequenceWriter : ITaskSequenceWriter
    {
        private readonly ITaskWriter taskWriter;

        public TaskSequenceWriter(ITaskWriter taskWriter)
        {
            this.taskWriter = taskWriter;
        }

        void ITaskSequenceWriter.Write(ITaskSequence taskSequence)
        {
            foreach (ITask task in taskSequence)
            {
                taskWriter.Write(task);
            }                
        }
    }
}
