/*
 * Exposes a value as a 64-bit integer through AsLong.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public interface ILongValue
    {
        long AsLong { get; }
    }
}
