/*
 * Declares paged readers of a multi-valued attribute on one object, in direct, nested and all
 * forms, each returning a value enumerator.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services
{
    public interface IMultiValueAttributeReader
    {
        IValueEnumerator ReadDirect(string objectDN, string attributeName, int pageSize);
        IValueEnumerator ReadNested(string objectDN, string attributeName, int pageSize);
        IValueEnumerator ReadAll(string objectDN, string attributeName, int pageSize);
    }
}
