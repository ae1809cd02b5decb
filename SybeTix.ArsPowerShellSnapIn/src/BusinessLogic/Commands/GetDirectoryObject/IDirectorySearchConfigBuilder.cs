/*
 * Builds the search config from a parameter collection.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
    public interface IDirectorySearchConfigBuilder
    {
        IDirectorySearchConfig CreateConfig(IParameterCollection parameters);
    }
}
