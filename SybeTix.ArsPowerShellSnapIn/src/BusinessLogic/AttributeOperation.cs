/*
 * Three kinds of change applied to an attribute: add, delete or replace.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public enum AttributeOperation
    {
        Add,
        Delete,
        Replace
    }
}
