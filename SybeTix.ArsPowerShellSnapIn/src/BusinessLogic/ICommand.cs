/*
 * Three-stage command contract: begin with the whole parameter set, process each record, then end.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using Parameters;

    public interface ICommand
    {
        void BeginProcessing(IParameterCollection parameters);
        void ProcessRecord(IParameterCollection record);
        void EndProcessing();
    }
}
