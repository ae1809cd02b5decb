/*
 * Declares conversion of one XmlArsAttribute record into an IAttributeChangeInfo.
 */
using SybeTixServer.XmlObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IAttributeChangeInfoBuilder
    {
        IAttributeChangeInfo CreateAttributeChangeInfo(XmlArsAttribute xmlAttribute);
    }
}
