/*
 * Data holder for creating a directory object: its name, class, parent container DN and naming
 * attribute.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.NewObject
{
    internal sealed class CreationOptions : ICreationOptions
    {
        public string Name { get; set; }

        public string ObjectClass { get; set; }

        public string ParentDN { get; set; }

        public string NamingProperty { get; set; }
    }
}
