/*
 * Declares conversion of one XmlArsControl record into an IControlInfo.
 */
using SybeTixServer.XmlObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IControlInfoBuilder
    {
        IControlInfo CreateControlInfo(XmlArsControl control);
    }
}
