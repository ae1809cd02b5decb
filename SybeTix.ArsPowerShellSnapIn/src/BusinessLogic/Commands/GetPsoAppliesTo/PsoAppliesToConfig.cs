/*
 * Holds the resolved DN of the target password settings object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetPsoAppliesTo
{
    internal class PsoAppliesToConfig : IPsoAppliesToConfig
    {
        public string PsoDN
        {
            get; internal set;
        }
    }
}
