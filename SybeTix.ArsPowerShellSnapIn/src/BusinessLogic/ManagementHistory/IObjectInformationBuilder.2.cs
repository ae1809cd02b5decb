/*
 * Wraps server object and initiator information into views; the initiator yields the principal
 * form with extra details.
 */
using SybeTixServer.Common.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IObjectInformationBuilder
    {
        IObjectInformation CreateObjectInformation(ObjectInformation objectInformation);

        IPrincipalInformation CreatePrincipalInformation(InitiatorInformation principalInformation);
    }
}
