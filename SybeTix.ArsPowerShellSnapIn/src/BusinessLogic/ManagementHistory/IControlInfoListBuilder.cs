/*
 * Declares conversion of an XmlArsControl array into a sequence of IControlInfo values.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IControlInfoListBuilder
    {
        IEnumerable<IControlInfo> CreateControlInfoList(XmlArsControl[] controls);
    }
}
