/*
 * An attribute that can gain further values and be compared with a candidate value.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IDirectoryAttribute : IAttribute
    {
        bool ValueEquals(object value);
        void Add(object value);
    }
}
