/*
 * A run-time parameter definition that carries current Values and a list of PossibleValues on top
 * of the base definition fields. Clone copies the base fields through CopyTo and then deep-copies
 * both lists with WorkflowParameterValue.Clone. ToXmlObject and FromXmlObject copy the same eight
 * base properties and convert every list entry through the serialization helper, using this
 * definition's Syntax. As a result, SecureString values are encrypted on output and left as
 * placeholders on input. All three methods drop null entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services.Configuration
{
	public class WorkflowRunParameterDefinition : WorkflowParameterDefinitionBase
	{
		public List<WorkflowParameterValue> Values
		{
			get
			{
				return this._values;
			}
		}

		public List<WorkflowParameterValue> PossibleValues
		{
			get
			{
				return this._possibleValues;
			}
		}

		public WorkflowRunParameterDefinition Clone()
		{
			WorkflowRunParameterDefinition clone = new WorkflowRunParameterDefinition();

			this.CopyTo(clone);

			clone.Values.AddRange(from e in this.Values
			                      where e != null
			                      select e.Clone());

			clone.PossibleValues.AddRange(from e in this.PossibleValues
			                      where e != null
			                      select e.Clone());

			return clone;
		}

		public XmlWorkflowRunParameterDefinition ToXmlObject()
		{
			XmlWorkflowRunParameterDefinition xmlObject =
				new XmlWorkflowRunParameterDefinition();

			xmlObject.Name = this.Name;
			xmlObject.DisplayName = this.DisplayName;
			xmlObject.Description = this.Description;
			xmlObject.Syntax = this.Syntax;
			xmlObject.Required = this.Required;
			xmlObject.MultiValued = this.MultiValued;
			xmlObject.CustomPicker = this.CustomPicker;
			xmlObject.CustomPickerInitInfo = this.CustomPickerInitInfo;

			// Any non-null entry under a null Syntax throws ArgumentNullException, because
			// ConvertParameterValueToString checks syntax before value.
			xmlObject.Values.AddRange(from e in this.Values
			                          where e != null
			                          select
			                          	WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueToXmlObject(
			                          		e, this.Syntax));

			// PossibleValues go through the same encryption rule as Values.
			xmlObject.PossibleValues.AddRange(from e in this.PossibleValues
											  where e != null
											  select
												WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueToXmlObject(
													e, this.Syntax));

			return xmlObject;
		}

		public static WorkflowRunParameterDefinition FromXmlObject(XmlWorkflowRunParameterDefinition xmlObject)
		{
			if (xmlObject == null)
				throw new ArgumentNullException("xmlObject");

			WorkflowRunParameterDefinition def = new WorkflowRunParameterDefinition();

			def.Name = xmlObject.Name;
			def.DisplayName = xmlObject.DisplayName;
			def.Description = xmlObject.Description;
			def.Syntax = xmlObject.Syntax;
			def.Required = xmlObject.Required;
			def.MultiValued = xmlObject.MultiValued;
			def.CustomPicker = xmlObject.CustomPicker;
			def.CustomPickerInitInfo = xmlObject.CustomPickerInitInfo;

			// Null lists in the XML are allowed and leave the lists empty.
			if (xmlObject.Values != null)
			{
				// Conversion uses the XML Syntax. Entries marked encrypted come back holding the
				// placeholder, not the real value.
				def.Values.AddRange(from e in xmlObject.Values
				                    where e != null
				                    select
				                    	WorkflowParametersSerializationHelper.
				                    		ConvertWorkflowParameterValueFromXmlObject(
				                    		e, xmlObject.Syntax));
			}
			if (xmlObject.PossibleValues != null)
			{
				def.PossibleValues.AddRange(from e in xmlObject.PossibleValues
												  where e != null
												  select
													WorkflowParametersSerializationHelper.
														ConvertWorkflowParameterValueFromXmlObject(
														e, xmlObject.Syntax));
			}
			return def;
		}

		/// <summary>
		/// The lists are created once and never replaced. Callers edit them in place through
		/// getters that have no setter.
		/// </summary>
		private readonly List<WorkflowParameterValue> _values 
			= new List<WorkflowParameterValue>();
		private readonly List<WorkflowParameterValue> _possibleValues
			= new List<WorkflowParameterValue>();
	}
}
