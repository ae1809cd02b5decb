/*
 * Per-class schema entry: its name, CN and mandatory, optional and naming attribute lists.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface IClassSchema
    {
        string Name { get; }
        string[] MandatoryAttributes { get; }
        string[] OptionalAttributes { get; }
        string[] NamingAttributes { get; }
        string CN { get; }
    }
}
