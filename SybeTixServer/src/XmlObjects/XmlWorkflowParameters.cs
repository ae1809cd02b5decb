/*
 * XmlSerializer shapes for workflow parameters: a definition with a default and possible values,
 * the parameter as handed to one run, and the values chosen for a run. Each shape has a root
 * collection class in the XmlNamespaceNames.WorkflowParameters namespace. All data sits in public
 * fields mapped by serialization attributes. The list fields start as empty lists, so a new object
 * serializes with empty XmlArray wrapper elements rather than none.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SybeTixServer.XmlObjects
{
	/// <summary>
	/// One parameter value; an encrypted value carries a placeholder in Value and the cipher text
	/// in EncryptedValue.
	/// </summary>
	public class XmlWorkflowParameterValue
	{
		/// <summary>
		/// Read as xs:boolean, so "true", "false", "1" and "0" are accepted, and an absent
		/// attribute leaves false.
		/// </summary>
		[XmlAttribute ("isEncrypted")]
		public bool													IsEncrypted;

		[XmlElement ("EncryptedValue")]
		public string												EncryptedValue;

		/// <summary>
		/// Value is the element's own text, while EncryptedValue is a child element, so both can
		/// appear inside one Value element.
		/// </summary>
		[XmlText]
		public string												Value;
	}

	/// <summary>
	/// The values of a parameter, either listed or computed by a script function.
	/// </summary>
	public class XmlWorkflowParameterValueDefinition
	{
		[XmlAttribute ("isScriptSource")]
		public bool													IsScriptSource;

		/// <summary>
		/// Left null when the element is absent.
		/// </summary>
		[XmlElement ("ScriptGuid")]
		public Guid?												ScriptGuid;

		[XmlElement ("Function")]
		public string												Function;

		/// <summary>
		/// XmlArray writes a "Values" wrapper holding one "Value" element per item, for example
		/// &lt;Values&gt;&lt;Value&gt;a&lt;/Value&gt;&lt;Value&gt;b&lt;/Value&gt;&lt;/Values&gt;.
		/// </summary>
		[XmlArray ("Values")]
		[XmlArrayItem ("Value")]
		public List<XmlWorkflowParameterValue>						Values = new List<XmlWorkflowParameterValue>();
	}

	/// <summary>
	/// A parameter of a workflow definition.
	/// </summary>
	[XmlRoot ("Parameter", Namespace = XmlNamespaceNames.WorkflowParameters)]
	public class XmlWorkflowParameterDefinition
	{
		[XmlAttribute ("name")]
		public string												Name;

		[XmlAttribute ("displayName")]
		public string												DisplayName;

		[XmlElement ("Description")]
		public string												Description;

		[XmlAttribute ("syntax")]
		public string												Syntax;

		[XmlAttribute ("required")]
		public bool													Required;

		[XmlAttribute ("multiValued")]
		public bool													MultiValued;

		[XmlAttribute ("runtime")]
		public bool													Runtime;

		[XmlAttribute ("customPicker")]
		public string												CustomPicker;

		[XmlElement ("CustomPickerInitInfo")]
		public string												CustomPickerInitInfo;

		/// <summary>
		/// DefaultValue and PossibleValues share one type, so each can independently be a listed
		/// set or come from a script function.
		/// </summary>
		[XmlElement ("DefaultValue")]
		public XmlWorkflowParameterValueDefinition					DefaultValue;

		[XmlElement ("PossibleValues")]
		public XmlWorkflowParameterValueDefinition					PossibleValues;
	}

	[XmlRoot ("Parameters", Namespace = XmlNamespaceNames.WorkflowParameters)]
	public class XmlWorkflowParameterDefinitionCollection
	{
		/// <summary>
		/// XmlElement on a list writes the items directly under the root with no wrapper, as in
		/// &lt;Parameters&gt;&lt;Parameter .../&gt;&lt;Parameter .../&gt;&lt;/Parameters&gt;.
		/// </summary>
		[XmlElement ("Parameter")]
		public List<XmlWorkflowParameterDefinition>					Parameters = new List<XmlWorkflowParameterDefinition>();
	}

	/// <summary>
	/// A parameter as a run of a workflow is given it: its definition with the values chosen.
	/// </summary>
	[XmlRoot ("RunParameter", Namespace = XmlNamespaceNames.WorkflowParameters)]
	public class XmlWorkflowRunParameterDefinition
	{
		[XmlAttribute ("name")]
		public string												Name;

		[XmlAttribute ("displayName")]
		public string												DisplayName;

		[XmlElement ("Description")]
		public string												Description;

		[XmlAttribute ("syntax")]
		public string												Syntax;

		[XmlAttribute ("required")]
		public bool													Required;

		[XmlAttribute ("multiValued")]
		public bool													MultiValued;

		[XmlAttribute ("customPicker")]
		public string												CustomPicker;

		[XmlElement ("CustomPickerInitInfo")]
		public string												CustomPickerInitInfo;

		/// <summary>
		/// Values and PossibleValues are flat lists here. The script-source form, default value and
		/// runtime flag of XmlWorkflowParameterDefinition have no place in this class.
		/// </summary>
		[XmlArray ("Values")]
		[XmlArrayItem ("Value")]
		public List<XmlWorkflowParameterValue>						Values = new List<XmlWorkflowParameterValue>();

		[XmlArray ("PossibleValues")]
		[XmlArrayItem ("Value")]
		public List<XmlWorkflowParameterValue>						PossibleValues = new List<XmlWorkflowParameterValue>();
	}

	[XmlRoot ("RunParameters", Namespace = XmlNamespaceNames.WorkflowParameters)]
	public class XmlWorkflowRunParameterDefinitionCollection
	{
		[XmlElement ("RunParameter")]
		public List<XmlWorkflowRunParameterDefinition>				Parameters = new List<XmlWorkflowRunParameterDefinition>();
	}

	/// <summary>
	/// The values given to one parameter for a run.
	/// </summary>
	[XmlRoot ("ParameterValue", Namespace = XmlNamespaceNames.WorkflowParameters)]
	public class XmlWorkflowRunParameterValue
	{
		[XmlAttribute ("name")]
		public string												Name;

		[XmlAttribute ("syntax")]
		public string												Syntax;

		[XmlArray ("Values")]
		[XmlArrayItem ("Value")]
		public List<XmlWorkflowParameterValue>						Values = new List<XmlWorkflowParameterValue>();
	}

	[XmlRoot ("ParameterValues", Namespace = XmlNamespaceNames.WorkflowParameters)]
	public class XmlWorkflowRunParameterValueCollection
	{
		[XmlElement ("ParameterValue")]
		public List<XmlWorkflowRunParameterValue>					Values = new List<XmlWorkflowRunParameterValue>();
	}
}
