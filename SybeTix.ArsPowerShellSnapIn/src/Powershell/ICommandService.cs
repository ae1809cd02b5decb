/*
 * Command processing in three stages. PreProcess takes the arguments. ProcessRecord takes the
 * arguments, one record and a state collection. PostProcess takes the arguments and state and
 * returns nothing.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.Powershell
{
    public interface ICommandService
    {
        IParameterCollection PreProcess(IParameterCollection parameters);
        IParameterCollection ProcessRecord(IParameterCollection parameters, IParameterCollection record, IParameterCollection state);
        void PostProcess(IParameterCollection parameters, IParameterCollection state);
    }
}
