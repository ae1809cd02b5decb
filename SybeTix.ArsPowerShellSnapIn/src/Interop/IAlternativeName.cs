/*
 * An alternative name: its kind from AltNameType and its text.
 */
namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public interface IAlternativeName
    {
        AltNameType NameType { get; }
        string Name { get; }
    }
}
