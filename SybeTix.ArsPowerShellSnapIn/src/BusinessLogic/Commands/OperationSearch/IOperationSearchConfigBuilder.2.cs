/*
 * Declares PreProcessParameters, which rewrites an IParameterCollection, and CreateConfig, which
 * builds an IOperationSearchConfig from one.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.OperationSearch
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IOperationSearchConfigBuilder
    {
        IParameterCollection PreProcessParameters(IParameterCollection parameters);
        IOperationSearchConfig CreateConfig(IParameterCollection parameters);
    }
}
