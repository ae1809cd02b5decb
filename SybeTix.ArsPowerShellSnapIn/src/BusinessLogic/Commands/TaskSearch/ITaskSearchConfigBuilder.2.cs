/*
 * PreProcessParameters returns a parameter collection that fits the input of CreateConfig, and a
 * second CreateConfig overload builds a config from a single task ID string.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.TaskSearch
{
    public interface ITaskSearchConfigBuilder
    {
        IParameterCollection PreProcessParameters(IParameterCollection parameters);

        ITaskSearchConfig CreateConfig(IParameterCollection parameters);

        ITaskSearchConfig CreateConfig(string taskID);
    }
}
