/*
 * Carries a named parameter's chosen values and their syntax for a workflow run. It converts to
 * and from its XML object by passing its own Syntax to the serialization helper for every value.
 * Because of that helper, an unencrypted SecureString is encrypted on output, and encrypted
 * entries read back hold only the placeholder. Null entries are dropped in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration
{
	public class WorkflowRunParameterValue
	{
		public string Name { get; set; }
		public string Syntax { get; set; }

		public List<WorkflowParameterValue> Values
		{
			get
			{
				return this._values;
			}
		}

		public XmlWorkflowRunParameterValue ToXmlObject()
		{
			XmlWorkflowRunParameterValue xmlObject =
				new XmlWorkflowRunParameterValue();

			xmlObject.Name = this.Name;
			xmlObject.Syntax = this.Syntax;
			// A null Syntax throws ArgumentNullException as soon as a non-null value is converted.
			xmlObject.Values.AddRange(from e in this.Values
			                          where e != null
			                          select WorkflowParametersSerializationHelper.
			                          			ConvertWorkflowParameterValueToXmlObject(e, this.Syntax));

			return xmlObject;
		}

		public static WorkflowRunParameterValue FromXmlObject(XmlWorkflowRunParameterValue xmlObj)
		{
			if (xmlObj == null)
				throw new ArgumentNullException("xmlObj");

			WorkflowRunParameterValue workflowRunParameterValue =
				new WorkflowRunParameterValue();

			workflowRunParameterValue.Name = xmlObj.Name;
			workflowRunParameterValue.Syntax = xmlObj.Syntax;

			// There is no null check on xmlObj.Values, unlike
			// WorkflowRunParameterDefinition.FromXmlObject. A null list makes the query throw
			// ArgumentNullException.
			workflowRunParameterValue.Values.AddRange(from e in xmlObj.Values
			                                          where e != null
			                                          select WorkflowParametersSerializationHelper.
			                                                 	ConvertWorkflowParameterValueFromXmlObject(e, xmlObj.Syntax));

			return workflowRunParameterValue;
		}

		private readonly List<WorkflowParameterValue> _values
			= new List<WorkflowParameterValue>();
	}
}
