/*
 * Reads one attribute value of an object by DN and attribute name, and returns it as an object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    public interface IDirectoryExtensions
    {
        object GetAttributeValue(string objectDN, string attributeName);
    }
}
