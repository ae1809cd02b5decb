/*
 * Reads a multi-valued attribute of an object by DN in direct, nested or all modes. Each mode
 * takes a page size and returns an IValueEnumerator.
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
