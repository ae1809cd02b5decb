/*
 * Deserializes an XML string into a server workflow configuration object.
 */
using SybeTixServer.Common.Services.Configuration;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IXmlObjectSerializer
    {
        ArsWorkflow GetWorkflowFromString(string xml);
    }
}
