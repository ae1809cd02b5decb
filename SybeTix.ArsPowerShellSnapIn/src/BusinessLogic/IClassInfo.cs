/*
 * Schema description of one object class: category, display name, naming property and attribute
 * names.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IClassInfo
    {
        string DefaultCategory { get; }
        string LdapDisplayName { get; }

        string[] AllAttributes { get; }
        string NamingProperty { get; }
    }
}
