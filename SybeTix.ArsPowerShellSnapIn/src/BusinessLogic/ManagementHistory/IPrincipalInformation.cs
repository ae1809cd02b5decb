/*
 * Extends object information with the principal's host, site and IsDSAdmin flag.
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
