/*
 * XmlSerializer node types of an advanced condition tree. The And and Or nodes add no members of
 * their own, while the property and script conditions keep their settings as XML attributes behind
 * plain get/set properties.
 */
using System;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
	// The conditions of an advanced condition tree; their base, AdvancedCondition, builds in SybeTixServer.
	public class AndAdvancedCondition : AdvancedCondition
	{
	}

	public class OrAdvancedCondition : AdvancedCondition
	{
	}

	public class PropertyCondition : AdvancedCondition
	{
		[XmlAttribute("subject")]
		public string Subject
		{
			get { return _subject; }
			set { _subject = value; }
		}

		[XmlAttribute("attribute")]
		public string AttributeName
		{
			get { return _attributeName; }
			set { _attributeName = value; }
		}

		[XmlAttribute("operator")]
		public PropertyConditionOperator Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}

		[XmlAttribute("value")]
		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// When the XML lacks an attribute, XmlSerializer leaves the field's initial value. These
		/// strings therefore read as empty rather than null, and _operator keeps its enum default.
		/// </summary>
		private string _subject = string.Empty;
		private string _attributeName = string.Empty;
		private PropertyConditionOperator _operator;
		private string _value = string.Empty;
	}

	public class ScriptCondition : AdvancedCondition
	{
		[XmlAttribute("module")]
		public Guid Module
		{
			get { return _module; }
			set { _module = value; }
		}

		[XmlAttribute("function")]
		public string Function
		{
			get { return _function; }
			set { _function = value; }
		}

		[XmlAttribute("operator")]
		public PropertyConditionOperator Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}

		[XmlAttribute("value")]
		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// An absent module attribute leaves Guid.Empty, and a present one must be valid GUID text
		/// or deserialization fails.
		/// </summary>
		private Guid _module;
		private string _function = string.Empty;
		private PropertyConditionOperator _operator;
		private string _value = string.Empty;
	}
}
