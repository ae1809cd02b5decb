/*
 * Declares applying a size limit to an object sequence and returning the limited sequence.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    public interface ISizeLimiter
    {
        IObjectSequence Limit(IObjectSequence inputCollection);
    }
}
