/*
 * Writes one ITask per call, while ITaskSequenceWriter takes a whole sequence.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskWriter
    {
        void Write(ITask task);
    }
}
