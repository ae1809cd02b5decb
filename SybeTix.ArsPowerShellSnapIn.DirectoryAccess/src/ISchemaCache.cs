/*
 * Looks up class and attribute schema by name; both kinds of result are disposable.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface ISchemaCache
    {
        IClassSchema GetClassSchema(string className);
        IAttributeSchema GetAttributeSchema(string attributeName);
    }
}
