/*
 * Kinds of value comparison an attribute value constraint can specify.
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
