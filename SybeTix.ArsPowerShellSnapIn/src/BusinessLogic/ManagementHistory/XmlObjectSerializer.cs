/*
 * Parses a workflow XML string into an ArsWorkflow by calling ArsWorkflow.FromXml directly.
 */
using SybeTixServer.Common.Services.Configuration;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
  internal class XmlObjectSerializer : IXmlObjectSerializer
  {
    public ArsWorkflow GetWorkflowFromString(string xml)
    {
      return ArsWorkflow.FromXml(xml);
    }
  }
}
