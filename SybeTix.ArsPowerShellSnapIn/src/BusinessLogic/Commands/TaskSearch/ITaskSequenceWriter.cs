/*
 * Writes a whole task sequence; ITaskWriter handles single tasks.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSequenceWriter
    {
        void Write(ITaskSequence taskSequence);
    }
}
