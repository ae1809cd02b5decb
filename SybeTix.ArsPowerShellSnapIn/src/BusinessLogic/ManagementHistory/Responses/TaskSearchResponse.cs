/*
 * Carries the tasks of a task search and, through a static Parse, deserializes raw task response
 * XML. Tasks and Cookie are exposed only through the interface. Reading Cookie throws
 * NotSupportedException, because task responses carry no paging cookie here.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Tasks;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Responses
{
	public class TaskSearchResponse : ITaskSearchResponse
	{
		private readonly IEnumerable<ITask> tasks;

		public TaskSearchResponse(IEnumerable<ITask> tasks)
		{
			this.tasks = tasks;
		}

		/// <summary>
		/// The using block disposes the reader even when Deserialize throws
		/// InvalidOperationException on malformed XML.
		/// </summary>
		public static XmlTaskSearchResponse Parse(string xmlResponse)
		{
			XmlTaskSearchResponse response;
			using (var reader = new StringReader(xmlResponse))
			{
				var inputSerializer = new XmlSerializer(typeof(XmlTaskSearchResponse));
				response = (XmlTaskSearchResponse)inputSerializer.Deserialize(reader);
			}
			return response;
		}
		
		IEnumerable<ITask> ITaskSearchResponse.Tasks
		{
			get { return tasks; }
		}

		string ITaskSearchResponse.Cookie
		{
			get { throw new System.NotSupportedException(); }
		}
	}
}
