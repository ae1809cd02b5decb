/*
 * Declares conversion of an XmlArsAttribute array into a sequence of IAttributeChangeInfo values.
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
