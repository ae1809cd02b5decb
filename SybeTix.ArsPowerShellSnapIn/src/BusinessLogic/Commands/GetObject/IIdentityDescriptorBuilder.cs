/*
 * Declares building an IIdentityDescriptor for a given objectClass string from parameters;
 * ISearchPreferencesBuilder.CreateObjectSearchPreferences takes such a descriptor.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

    public interface IIdentityDescriptorBuilder
    {
        IIdentityDescriptor CreateIdentityDescriptor(string objectClass, IParameterCollection parameters);
    }
}
