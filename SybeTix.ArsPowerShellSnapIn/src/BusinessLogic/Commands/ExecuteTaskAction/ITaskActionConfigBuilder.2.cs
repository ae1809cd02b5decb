/*
 * Declares turning an IParameterCollection into an ITaskActionConfig, the input of
 * ITaskActionRequestBuilder and ITaskActionRunner.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.ExecuteTaskAction
{
    public interface ITaskActionConfigBuilder
    {
        ITaskActionConfig CreateConfig(IParameterCollection parameters);
    }
}
