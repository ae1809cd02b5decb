/*
 * Keys run parameter values by Name and converts the whole set to and from XML through the shared
 * Request serializer. Each item converts itself with its own Syntax.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration
{
	public class WorkflowRunParameterValueCollection : KeyedCollection<string, WorkflowRunParameterValue>
	{
		protected override string GetKeyForItem(WorkflowRunParameterValue item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			return item.Name;
		}
	
		public string ToXml()
		{
			return Request.XmlSerializer.Serialize(this.ToXmlObject());
		}

		public static WorkflowRunParameterValueCollection FromXml(string xml)
		{
			// A root of another type throws InvalidCastException. A null result makes
			// FromXmlObject throw ArgumentNullException.
			return FromXmlObject(
				(XmlWorkflowRunParameterValueCollection)Request.XmlSerializer.Deserialize(xml));
		}

		public XmlWorkflowRunParameterValueCollection ToXmlObject()
		{
			XmlWorkflowRunParameterValueCollection xmlObject =
				new XmlWorkflowRunParameterValueCollection();

			xmlObject.Values.AddRange(from e in this
			                   select e.ToXmlObject());

			return xmlObject;
		}

		public static WorkflowRunParameterValueCollection FromXmlObject(XmlWorkflowRunParameterValueCollection xmlObj)
		{
			if (xmlObj == null)
				throw new ArgumentNullException("xmlObj");

			WorkflowRunParameterValueCollection collection =
				new WorkflowRunParameterValueCollection();

			// A null Values list throws NullReferenceException here. Two entries with the same
			// Name throw ArgumentException from Add.
			foreach (XmlWorkflowRunParameterValue xmlRunParamValue in xmlObj.Values)
			{
				collection.Add(WorkflowRunParameterValue.FromXmlObject(xmlRunParamValue));
			}
			
			return collection;
		}
	}
}
