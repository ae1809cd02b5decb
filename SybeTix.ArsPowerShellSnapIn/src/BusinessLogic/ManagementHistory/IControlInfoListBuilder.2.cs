/*
 * Converts an array of server XML controls into a sequence of control records.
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
