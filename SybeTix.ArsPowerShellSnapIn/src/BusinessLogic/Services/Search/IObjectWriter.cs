/*
 * Declares writing found objects out, or writing only property names.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface IObjectWriter
    {
        void WriteObjects(IObjectSequence objects);
        void WritePropertyNames();
    }
}
