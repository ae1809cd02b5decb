/*
 * Defines the serializable base for operation filters, whose XmlInclude list lets XmlSerializer
 * handle each derived filter type, and a UserUnDeprovision filter that carries an object class.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow.Configuration
{
	[XmlInclude(typeof(MoveObjectOperationFilter))]
	[XmlInclude(typeof(UserUnDeprovisionOperationFilter))]
	[XmlInclude(typeof(UserGroupMembershipChangeOperationFilter))]
	[XmlInclude(typeof(UserDeprovisioningOperationFilter))]
	[XmlInclude(typeof(AdvancedConditionOperationFilter))]
	[XmlInclude(typeof(AnyOperationFilter))]
	[XmlInclude(typeof(CreateObjectOperationFilter))]
	[XmlInclude(typeof(DeleteObjectOperationFilter))]
	[XmlInclude(typeof(GroupMembershipChangeOperationFilter))]
	[XmlInclude(typeof(ModifyObjectOperationFilter))]
	public abstract class OperationFilter
	{
		public abstract String OperationType
		{
			get;
		}

		public abstract Boolean IsValid();
	}

	public class UserUnDeprovisionOperationFilter : OperationFilter, IOperationFilterObjectClass
	{
		/// <summary>
		/// Defaults to user, so a newly constructed filter passes IsValid.
		/// </summary>
		String m_objectClass = "user";
		 
		public UserUnDeprovisionOperationFilter() { }

		[XmlAttribute("objectClass")]
        public String ObjectClass
        {
            get { return m_objectClass; }
            set { ExceptionHelpers.ThrowIfNull(value); m_objectClass = value; }
        }

        public override String OperationType
        {
            // A fixed string that identifies this filter's operation kind.
            get { return "UserUnDeprovision"; }
        }

		/// <summary>
		/// Accepts only the exact, case-sensitive class names user and inetOrgPerson; any other
		/// value set through ObjectClass makes the filter invalid.
		/// </summary>
		public override Boolean IsValid()
        {
            return (m_objectClass == "user" || m_objectClass == "inetOrgPerson");
        }
	}
}
