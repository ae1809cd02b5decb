/*
 * Keeps workflow parameter definitions keyed by their Name and converts the whole set to and from
 * XML. ToXml turns each definition into its XML object, puts them all in one XML collection and
 * serializes that through the shared Request serializer. FromXml reverses this: it deserializes,
 * casts, and rebuilds each definition through FromXmlObject. Adding a second definition with a
 * Name already present throws, because KeyedCollection rejects duplicate keys.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration
{
	public class WorkflowParameterDefinitionCollection : KeyedCollection<string, WorkflowParameterDefinition>
	{
		protected override string GetKeyForItem(WorkflowParameterDefinition item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			return item.Name;
		} 

		public string ToXml()
		{
			return Request.XmlSerializer.Serialize(this.ToXmlObject());
		}

		public static WorkflowParameterDefinitionCollection FromXml(string xml)
		{
			// The cast throws InvalidCastException if the XML holds a different root type. A null
			// result passes through and makes FromXmlObject throw ArgumentNullException.
			return FromXmlObject(
				(XmlWorkflowParameterDefinitionCollection)Request.XmlSerializer.Deserialize(xml));
		}

		public XmlWorkflowParameterDefinitionCollection ToXmlObject()
		{
			XmlWorkflowParameterDefinitionCollection xmlCollection =
				new XmlWorkflowParameterDefinitionCollection();

			xmlCollection.Parameters.AddRange(from e in this
			                                  select e.ToXmlObject());

			return xmlCollection;
		}

		public static WorkflowParameterDefinitionCollection FromXmlObject(XmlWorkflowParameterDefinitionCollection xmlObject)
		{
			if (xmlObject == null)
				throw new ArgumentNullException("xmlObject");

			WorkflowParameterDefinitionCollection defCol =
				new WorkflowParameterDefinitionCollection();

			// A missing Parameters list gives an empty collection, not an error.
			if (xmlObject.Parameters != null)
			foreach (XmlWorkflowParameterDefinition xmlDef  in xmlObject.Parameters)
			{
				defCol.Add(WorkflowParameterDefinition.FromXmlObject(xmlDef));
			}

			return defCol;
		}
	}
}
