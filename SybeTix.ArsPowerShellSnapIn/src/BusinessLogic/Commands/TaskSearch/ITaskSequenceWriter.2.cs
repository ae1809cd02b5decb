/*
 * Writes a whole ITaskSequence in one call and returns nothing.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSequenceWriter
    {
        void Write(ITaskSequence taskSequence);
    }
}
