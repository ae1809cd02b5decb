/*
 * Looks up class and attribute schema entries by their names.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public interface ISchemaCache
    {
        IClassSchema GetClassSchema(string className);

        IAttributeSchema GetAttributeSchema(string attributeName);
    }
}
