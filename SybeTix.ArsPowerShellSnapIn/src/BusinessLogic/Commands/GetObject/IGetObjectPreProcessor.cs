/*
 * Declares mapping one IParameterCollection to another, a preprocessing step in the GetObject
 * namespace.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

    public interface IGetObjectPreProcessor
    {
        IParameterCollection PreProcess(IParameterCollection parameters);
    }
}
