/*
 * A name-constraint subtree: a base name, a minimum and an optional maximum.
 */
namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public interface IGeneralSubtree
    {
        IAlternativeName Base { get; }
        uint Minimum { get; }
        uint? Maximum { get; }
    }
}
