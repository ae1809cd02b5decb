/*
 * Creates an identity descriptor from the parameters for an object class that is passed in as a
 * string.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IIdentityDescriptorBuilder
    {
        IIdentityDescriptor CreateIdentityDescriptor(string objectClass, IParameterCollection parameters);
    }
}
