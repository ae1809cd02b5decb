/*
 * Holds the Pso DN for the GetPsoAppliesTo command.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetPsoAppliesTo
{
    public interface IPsoAppliesToConfig
    {
        string PsoDN { get; }
    }
}
