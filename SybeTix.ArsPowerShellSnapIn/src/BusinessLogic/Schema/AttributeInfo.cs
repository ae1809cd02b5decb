/*
 * Describes one schema attribute by name and derives its syntax on demand. Each read of Syntax
 * fetches the attribute schema again, builds the syntax from it with the type checker, and
 * disposes the schema object before returning.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public class AttributeInfo : IAttributeInfo
    {
        private readonly ISchemaCache _schema;
        private readonly string _ldapDisplayName;
        private readonly IAttributeTypeChecker _typeChecker;

        public AttributeInfo(ISchemaCache schema, IAttributeTypeChecker typeChecker, string ldapDisplayName)
        {
            _schema = schema;
            _ldapDisplayName = ldapDisplayName;
            _typeChecker = typeChecker;
        }

        public ISyntax Syntax
        {
            get
            {
                using (var attributeSchema = _schema.GetAttributeSchema(_ldapDisplayName))
                {
                    return ArsAttributeSyntax.Create(attributeSchema.Syntax, _typeChecker);
                }
            }
        }
    }
}
