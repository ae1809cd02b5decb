/*
 * Holds what a new object needs: a name, an object class, a parent DN and a naming property.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.NewObject
{
    public interface ICreationOptions
    {
        string Name { get; }
        string ObjectClass { get; }
        string ParentDN { get; }
        string NamingProperty { get; }
    }
}
