/*
 * Lists how a constraint compares a value: exact, prefix, suffix, or Any.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public enum AttributeValueConstraintType
    {
        Equals,
        StartsWith,
        EndsWith,
        Any
    }
}
