/*
 * Converts an array of server XML attributes into a sequence of attribute change records.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public interface IAttributeChangeInfoListBuilder
    {
        IEnumerable<IAttributeChangeInfo> CreateAttributeChangeList(XmlArsAttribute[] xmlAttributes);
    }
}
