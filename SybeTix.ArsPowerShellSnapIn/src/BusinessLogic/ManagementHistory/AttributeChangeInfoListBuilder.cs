/*
 * Converts an array of XML attributes into change records one at a time through the injected
 * builder, keeping the array order. A null array gives an empty list rather than null, so callers
 * can always enumerate the result.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class AttributeChangeInfoListBuilder : IAttributeChangeInfoListBuilder
	{
		public AttributeChangeInfoListBuilder(IAttributeChangeInfoBuilder infoBuilder)
		{
			this.infoBuilder = infoBuilder;
		}

		public IEnumerable<IAttributeChangeInfo> CreateAttributeChangeList(XmlArsAttribute[] xmlAttributes)
		{
			var attributes = new List<IAttributeChangeInfo>();
			if (xmlAttributes != null)
			{
				foreach (var xmlAttribute in xmlAttributes)
				{
					attributes.Add(infoBuilder.CreateAttributeChangeInfo(xmlAttribute));
				}
			}
			return attributes;
		}

		private readonly IAttributeChangeInfoBuilder infoBuilder;
	}
}
