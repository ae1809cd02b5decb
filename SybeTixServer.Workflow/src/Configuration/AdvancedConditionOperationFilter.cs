/*
 * An operation filter that holds one root condition tree, reports the type "AdvancedConditions"
 * and is valid only once a root condition is set.
 */
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
	public class AdvancedConditionOperationFilter : OperationFilter
	{
		private AdvancedCondition _rootCondition;

		/// <summary>
		/// The element name written and read follows the condition's runtime type:
		/// PropertyCondition, Or, ScriptCondition or And.
		/// </summary>
		[XmlElement(typeof(PropertyCondition), ElementName = "PropertyCondition")]
		[XmlElement(typeof(OrAdvancedCondition), ElementName = "Or")]
		[XmlElement(typeof(ScriptCondition), ElementName = "ScriptCondition")]
		[XmlElement(typeof(AndAdvancedCondition), ElementName = "And")]
		public AdvancedCondition Condition
		{
			get { return _rootCondition; }
			set { _rootCondition = value; }
		}

		public override string OperationType
		{
			get
			{
				return "AdvancedConditions";
			}
		}

		public override bool IsValid()
		{
			return null != _rootCondition;
		}
	}
}
