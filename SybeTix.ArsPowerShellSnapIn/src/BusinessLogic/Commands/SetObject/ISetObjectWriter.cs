/*
 * Writes out one IObjectCache per call and returns nothing.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    public interface ISetObjectWriter
    {
        void Write(IObjectCache cache);
    }
}
