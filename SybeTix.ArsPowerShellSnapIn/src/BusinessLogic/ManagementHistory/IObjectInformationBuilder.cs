/*
 * Declares conversion of server workflow records. ObjectInformation becomes IObjectInformation,
 * and InitiatorInformation becomes IPrincipalInformation, which adds host, site and an admin flag.
 */
using SybeTixServer.Workflow;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IObjectInformationBuilder
    {
        IObjectInformation CreateObjectInformation(ObjectInformation objectInformation);
        IPrincipalInformation CreatePrincipalInformation(InitiatorInformation principalInformation);
    }
}
