/*
 * Creates a directory object in two steps. GetOptions reads the name, class, parent and naming
 * property from the parameters, rejecting classes the schema does not know. Create composes the
 * new DN from those options and asks the cache builder for a new object cache.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.NewObject
{
    using Parameters;
    using Utility;

    internal sealed class NewObjectBuilder : INewObjectBuilder
    {
        private readonly IObjectCacheBuilder cacheBuilder;
        private readonly ISchema schema;

        public NewObjectBuilder(IObjectCacheBuilder cacheBuilder, ISchema schema)
        {
            this.cacheBuilder = cacheBuilder;
            this.schema = schema;
        }

        ICreationOptions INewObjectBuilder.GetOptions(IParameterCollection parameters)
        {
            // The class is read before the naming property because the naming-property fallback
            // needs the validated class.
            string objectName = GetObjectName(parameters);
            string objectClass = GetObjectClass(parameters);
            string parentDN = GetParentDN(parameters);
            string namingProperty = GetNamingProperty(parameters, objectClass);

            return new CreationOptions
            {
                Name = objectName,
                NamingProperty = namingProperty,
                ObjectClass = objectClass,
                ParentDN = parentDN
            };
        }

        private static string GetObjectName(IParameterCollection parameters)
        {
            // The as-cast yields null for a missing or non-string value instead of throwing.
            return parameters.Get(ParameterId.Name).Value as string;
        }

        private static string GetParentDN(IParameterCollection parameters)
        {
            return parameters.Get(ParameterId.ParentContainer).Value as string;
        }

        private string GetObjectClass(IParameterCollection parameters)
        {
            string objectClass = parameters.Get(ParameterId.Type).Value as string;
            if (!schema.IsValidClassName(objectClass))
            {
                string errorMessage = string.Format(StringTable.E_CLASS_NOT_FOUND, objectClass);
                throw new WrongObjectClassException(errorMessage);
            }

            return objectClass;
        }

        private string GetNamingProperty(IParameterCollection parameters, string objectClass)
        {
            string namingProperty = parameters.Get(ParameterId.NamingProperty).Value as string;
            // An explicit NamingProperty wins; otherwise the schema's naming property for the
            // class is used.
            return namingProperty ?? schema.GetClass(objectClass).NamingProperty;
        }

        IObjectCache INewObjectBuilder.Create(ICreationOptions options)
        {
            // For example, naming property cn, name Jo and parent OU=Staff,DC=ex,DC=com give the
            // RDN built by CreateRDN, followed by ",OU=Staff,DC=ex,DC=com".
            string rdn = DistinguishedName.CreateRDN(options.NamingProperty, options.Name).ToString();
            string objectDn = $"{rdn},{options.ParentDN}";

            return cacheBuilder.CreateNew(objectDn, options.ObjectClass);
        }
    }
}
