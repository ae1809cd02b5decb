/*
 * Converts one server XML attribute into an attribute change record.
 */
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IAttributeChangeInfoBuilder
    {
        IAttributeChangeInfo CreateAttributeChangeInfo(XmlArsAttribute xmlAttribute);
    }
}
