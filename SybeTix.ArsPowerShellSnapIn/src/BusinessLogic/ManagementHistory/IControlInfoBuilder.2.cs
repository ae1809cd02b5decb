/*
 * Converts one server XML control into a control record.
 */
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IControlInfoBuilder
    {
        IControlInfo CreateControlInfo(XmlArsControl control);
    }
}
