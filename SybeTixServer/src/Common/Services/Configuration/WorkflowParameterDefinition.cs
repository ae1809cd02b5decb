/*
 * Full definition of a workflow parameter. It adds a Runtime flag, a default value and the
 * possible values to the shared fields in WorkflowParameterDefinitionBase. Clone copies the base
 * fields with CopyTo and then the derived ones. ToXmlObject and FromXmlObject map every field by
 * hand to and from the XmlObjects form, converting the value definitions according to Syntax.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration {
	public class WorkflowParameterDefinition : WorkflowParameterDefinitionBase {
		public bool Runtime {
			get;
			set;
		}

		public WorkflowParameterValueDefinition DefaultValue {
			get;
			set;
		}

		public WorkflowParameterValueDefinition PossibleValues {
			get;
			set;
		}

		/// <summary>
		/// The value definitions are copied through their own Clone, so the copy holds new
		/// instances; null values stay null. Any new property must be added here and in both XML
		/// conversions.
		/// </summary>
		public WorkflowParameterDefinition Clone () {
			WorkflowParameterDefinition copy = new WorkflowParameterDefinition ();
			CopyTo (copy);
			copy.Runtime = this.Runtime;
			if (this.DefaultValue != null)
				copy.DefaultValue = this.DefaultValue.Clone ();
			if (this.PossibleValues != null)
				copy.PossibleValues = this.PossibleValues.Clone ();
			return copy;
		}

		// Convert to serializable object
		public XmlObjects.XmlWorkflowParameterDefinition ToXmlObject () {
			XmlObjects.XmlWorkflowParameterDefinition xmlObject =
				new XmlObjects.XmlWorkflowParameterDefinition ();
			xmlObject.Name = this.Name;
			xmlObject.DisplayName = this.DisplayName;
			xmlObject.Description = this.Description;
			xmlObject.Syntax = this.Syntax;
			xmlObject.Required = this.Required;
			xmlObject.MultiValued = this.MultiValued;
			xmlObject.Runtime = this.Runtime;
			xmlObject.CustomPicker = this.CustomPicker;
			xmlObject.CustomPickerInitInfo = this.CustomPickerInitInfo;
			if (this.DefaultValue != null)
				xmlObject.DefaultValue =
					WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueDefinitionToXmlObject (this.DefaultValue, this.Syntax);
			if (this.PossibleValues != null)
				xmlObject.PossibleValues =
					WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueDefinitionToXmlObject (this.PossibleValues, this.Syntax);
			return xmlObject;
		}

		public static WorkflowParameterDefinition FromXmlObject (XmlObjects.XmlWorkflowParameterDefinition xmlObject) {
			// A null input throws instead of producing an empty definition.
			if (xmlObject == null)
				throw new ArgumentNullException ("xmlObject");

			WorkflowParameterDefinition definition = new WorkflowParameterDefinition ();
			definition.Name = xmlObject.Name;
			definition.DisplayName = xmlObject.DisplayName;
			definition.Description = xmlObject.Description;
			definition.Syntax = xmlObject.Syntax;
			definition.Required = xmlObject.Required;
			definition.MultiValued = xmlObject.MultiValued;
			definition.Runtime = xmlObject.Runtime;
			definition.CustomPicker = xmlObject.CustomPicker;
			definition.CustomPickerInitInfo = xmlObject.CustomPickerInitInfo;
			if (xmlObject.DefaultValue != null)
				definition.DefaultValue =
					WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueDefinitionFromXmlObject (xmlObject.DefaultValue, xmlObject.Syntax);
			if (xmlObject.PossibleValues != null)
				definition.PossibleValues =
					WorkflowParametersSerializationHelper.ConvertWorkflowParameterValueDefinitionFromXmlObject (xmlObject.PossibleValues, xmlObject.Syntax);
			return definition;
		}
	}
}
