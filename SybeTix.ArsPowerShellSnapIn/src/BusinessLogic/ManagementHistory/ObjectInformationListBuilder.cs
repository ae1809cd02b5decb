/*
 * Converts an array of workflow ObjectInformation records into IObjectInformation objects through
 * the injected builder, keeping their order.
 */
using System.Collections.Generic;
using SybeTixServer.Workflow;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
	public class ObjectInformationListBuilder : IObjectInformationListBuilder
	{
		private readonly IObjectInformationBuilder objectBuilder;

		public ObjectInformationListBuilder(IObjectInformationBuilder objectBuilder)
		{
			this.objectBuilder = objectBuilder;
		}

		public IEnumerable<IObjectInformation> CreateObjectInformationList(ObjectInformation[] xmlObjects)
		{
			var result = new List<IObjectInformation>();
			// A null array returns an empty list rather than null.
			if (xmlObjects != null)
			{
				foreach (var xmlObject in xmlObjects)
				{
					result.Add(objectBuilder.CreateObjectInformation(xmlObject));
				}
			}
			return result;
		}
	}
}
