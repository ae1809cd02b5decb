/*
 * Object information extended with host, site and an IsDSAdmin flag.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IPrincipalInformation : IObjectInformation
    {
        string Host { get; }

        string Site { get; }

        bool IsDSAdmin { get; }
    }
}
