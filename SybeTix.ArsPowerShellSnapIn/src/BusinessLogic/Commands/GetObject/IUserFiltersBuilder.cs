/*
 * Declares building IUserFilters from an IParameterCollection; this interface has no combine step
 * of its own.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IUserFiltersBuilder
    {
        IUserFilters Create(IParameterCollection parameters);
    }
}
