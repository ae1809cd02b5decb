/*
 * Builds a task action config from a parameter collection.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionConfigBuilder
    {
        ITaskActionConfig CreateConfig(IParameterCollection parameters);
    }
}
