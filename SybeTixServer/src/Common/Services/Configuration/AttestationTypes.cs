using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>What an attestation review is run for.</summary>
	public enum AttestationUseCases
	{
		GroupMembership,
		ObjectExistence
	}

	/// <summary>The kind of objects an attestation target reviews.</summary>
	public enum AttestationTargetCategory
	{
		Groups,
		Users
	}

	/// <summary>An attribute whose values a reviewer confirms, named by its LDAP name.</summary>
	public class AttributeToReview
	{
		public AttributeToReview()
		{
		}

		public AttributeToReview(string name)
		{
			Name = name;
		}

		[XmlAttribute("name")]
		public string Name { get; set; }
	}

	/// <summary>A membership change of a user: the user joining or leaving groups.</summary>
	public class UserGroupMembershipChangeOperationFilter : GroupMembershipChangeOperationFilter
	{
	}
}

namespace SybeTixServer.Common.Services.Configuration.Activities
{
	/// <summary>
	/// Marks the activity definitions that act on one target object (ActivityTarget).
	/// </summary>
	public interface IActivityDefinitionWithTarget
	{
		CRUDEntityDefinition ActivityTarget { get; }
	}

	/// <summary>What an activity does with a request control.</summary>
	public enum ControlAction
	{
		Add,
		Remove
	}
}
