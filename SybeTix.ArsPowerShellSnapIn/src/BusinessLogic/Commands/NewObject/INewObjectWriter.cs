/*
 * Declares writing a newly built IObjectCache, such as the output of INewObjectBuilder.Create.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.NewObject
{
    public interface INewObjectWriter
    {
        void Write(IObjectCache cache);
    }
}
