/*
 * Name constraints, given as arrays of permitted and excluded subtrees.
 */
namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public interface INameConstraints
    {
        IGeneralSubtree[] Permitted { get; }
        IGeneralSubtree[] Excluded { get; }
    }
}
