/*
 * Builds the list of attribute changes by passing each XML attribute to the single-attribute
 * builder, keeping the input order.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class AttributeChangeInfoListBuilder : IAttributeChangeInfoListBuilder
    {
        private readonly IAttributeChangeInfoBuilder infoBuilder;

        public AttributeChangeInfoListBuilder(IAttributeChangeInfoBuilder infoBuilder)
        {
            this.infoBuilder = infoBuilder;
        }

        #region IAttributeChangeInfoListBuilder Members

        public IEnumerable<IAttributeChangeInfo> CreateAttributeChangeList(XmlArsAttribute[] xmlAttributes)
        {
            var list = new List<IAttributeChangeInfo>();
            // A null input array yields an empty list rather than null, so callers can enumerate
            // the result without a null check.
            if (xmlAttributes != null)
            {
                foreach (XmlArsAttribute xmlAttribute in xmlAttributes)
                {
                    list.Add(infoBuilder.CreateAttributeChangeInfo(xmlAttribute));
                }
            }

            return list;
        }

        #endregion
    }
}
