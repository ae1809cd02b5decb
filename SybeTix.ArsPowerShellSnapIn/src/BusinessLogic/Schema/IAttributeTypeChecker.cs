/*
 * Declares schema checks of whether an attribute holds dates or negative timestamps.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public interface IAttributeTypeChecker
    {
        bool IsDateTime(string attributeName);
        bool IsNegativeTimestamp(string attributeName);
    }
}
