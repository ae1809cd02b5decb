/*
 * Answers two yes/no questions about an attribute, given only its name.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public interface IAttributeTypeChecker
    {
        bool IsDateTime(string attributeName);
        bool IsNegativeTimestamp(string attributeName);
    }
}
