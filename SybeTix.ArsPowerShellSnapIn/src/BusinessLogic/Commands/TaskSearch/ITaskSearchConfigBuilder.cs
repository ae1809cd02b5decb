/*
 * Offers a two-step build from parameters, PreProcessParameters then CreateConfig, and a shortcut
 * overload that builds a config from just a task ID.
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
