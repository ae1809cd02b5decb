/*
 * Offers the same two-step shape as the membership builder: PreProcessParameters returns a
 * parameter collection that CreateConfig then turns into an operation search config.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    public interface IOperationSearchConfigBuilder
    {
        IParameterCollection PreProcessParameters(IParameterCollection parameters);
        IOperationSearchConfig CreateConfig(IParameterCollection parameters);
    }
}
