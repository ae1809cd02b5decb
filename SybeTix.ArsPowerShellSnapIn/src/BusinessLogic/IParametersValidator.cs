/*
 * Validates a whole parameter collection in one call, with no return value.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using Parameters;

    public interface IParametersValidator
    {
        void Validate(IParameterCollection parameters);
    }
}
