/*
 * Maps an array of XML controls to IControlInfo objects by passing each element, in order, to the
 * injected IControlInfoBuilder.
 */
using System.Collections.Generic;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class ControlInfoListBuilder : IControlInfoListBuilder
	{
		private readonly IControlInfoBuilder infoBuilder;

		public ControlInfoListBuilder(IControlInfoBuilder infoBuilder)
		{
			this.infoBuilder = infoBuilder;
		}

		public IEnumerable<IControlInfo> CreateControlInfoList(XmlArsControl[] xmlControls)
		{
			var result = new List<IControlInfo>();
			// A null array yields an empty list, never null, so callers can enumerate the result
			// without a check.
			if (xmlControls != null)
			{
				foreach (var xmlControl in xmlControls)
				{
					result.Add(infoBuilder.CreateControlInfo(xmlControl));
				}
			}
			return result;
		}
	}
}
