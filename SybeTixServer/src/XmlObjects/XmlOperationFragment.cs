/*
 * Carries one operation request inside a task, with string category and type attributes and a
 * single request element whose name decides which request class is created.
 */
using System;
using System.Xml.Serialization;
using SybeTixServer.Common.Services;
using Schemas = SybeTixServer.Common.Services.Schemas;

namespace SybeTixServer.XmlObjects
{
	[XmlRoot (ElementName=XmlElementNames.OperationFragment, Namespace=Schemas.V10.MessagesNamespace)]
	public class XmlOperationFragment
	{
		[XmlAttribute ("category")]
		public string	Category;
		[XmlAttribute ("type")]
		public string	Type;
		/// <summary>
		/// XmlSerializer maps each listed element name to its class. On read, the element name
		/// picks the type; on write, the runtime type picks the name, and an object of any unlisted
		/// type makes serialization throw. Nothing here checks that Category or Type agree with the
		/// chosen request.
		/// </summary>
		[XmlElement ("DeleteRequest", typeof (XmlDeleteObjectRequest))]
		[XmlElement ("CopyRequest", typeof (XmlCopyObjectRequest))]
		[XmlElement ("CreateRequest", typeof (XmlCreateObjectRequest))]
		[XmlElement ("DeprovisionRequest", typeof (XmlDeprovisionRequest))]
		[XmlElement ("ModifyRequest", typeof (XmlModifyObjectRequest))]
		[XmlElement ("MoveRequest", typeof (XmlMoveObjectRequest))]
		[XmlElement ("RenameRequest", typeof (XmlRenameObjectRequest))]
		[XmlElement ("RunScheduledWorkflowRequest", typeof (XmlRunScheduledWorkflowRequest))]
		[XmlElement ("UnDeleteRequest", typeof (XmlUnDeleteRequest))]
		[XmlElement ("UndoDeprovisionRequest", typeof (XmlUndoDeprovisionRequest))]
		public object	RequestFragment;
	}
}
