/*
 * Declares building IPsoAppliesToConfig from an IParameterCollection, as the other config builders
 * do.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetPsoAppliesTo
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IPsoAppliesToConfigBuilder
    {
        IPsoAppliesToConfig Create(IParameterCollection parameters);
    }
}
