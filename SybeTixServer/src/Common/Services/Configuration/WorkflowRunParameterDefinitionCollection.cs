/*
 * Holds run parameter definitions keyed by Name, together with an error flag and message, and
 * converts them to and from XML the same way the other collections do. IsError and ErrorMessage
 * are not part of the XML form, so an XML round trip resets them. GetRunParameterValueCollection
 * flattens the definitions into a value collection. Each item gets the definition's Name, Syntax
 * and cloned current Values, and PossibleValues are left behind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration
{
	public class WorkflowRunParameterDefinitionCollection : KeyedCollection<string, WorkflowRunParameterDefinition>
	{
		protected override string GetKeyForItem(WorkflowRunParameterDefinition item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			return item.Name;
		} 

		public bool IsError { get; set; }

		public string ErrorMessage { get; set; }

		public WorkflowRunParameterValueCollection GetRunParameterValueCollection()
		{
			WorkflowRunParameterValueCollection runValues =
				new WorkflowRunParameterValueCollection();

			foreach (WorkflowRunParameterDefinition def in this)
			{
				WorkflowRunParameterValue runValue =
					new WorkflowRunParameterValue();

				runValue.Name = def.Name;
				runValue.Syntax = def.Syntax;
				// Cloning keeps later edits to the returned values from reaching these
				// definitions. Null entries are skipped.
				runValue.Values.AddRange(from e in def.Values
				                         where e != null
				                         select e.Clone());

				// Names are already unique here, so adding to the keyed result cannot hit a
				// duplicate.
				runValues.Add(runValue);
			}

			return runValues;
		}

		public string ToXml()
		{
			return Request.XmlSerializer.Serialize(this.ToXmlObject());
		}

		public static WorkflowRunParameterDefinitionCollection FromXml(string xml)
		{
			return FromXmlObject(
				(XmlWorkflowRunParameterDefinitionCollection)Request.XmlSerializer.Deserialize(xml));
		}

		public XmlWorkflowRunParameterDefinitionCollection ToXmlObject()
		{
			XmlWorkflowRunParameterDefinitionCollection xmlDefCol = 
				new XmlWorkflowRunParameterDefinitionCollection();

			xmlDefCol.Parameters.AddRange(from e in this
			                              select e.ToXmlObject());

			return xmlDefCol;
		}

		public static WorkflowRunParameterDefinitionCollection FromXmlObject(XmlWorkflowRunParameterDefinitionCollection xmlObject)
		{
			if (xmlObject == null)
				throw new ArgumentNullException("xmlObject");

			WorkflowRunParameterDefinitionCollection defCol =
				new WorkflowRunParameterDefinitionCollection();

			// A null Parameters list yields an empty collection. Duplicate names in the XML throw
			// from Add.
			if (xmlObject.Parameters != null)
			foreach (XmlWorkflowRunParameterDefinition xmlDef  in xmlObject.Parameters)
			{
				defCol.Add(WorkflowRunParameterDefinition.FromXmlObject(xmlDef));
			}

			return defCol;
		}

	}
}
