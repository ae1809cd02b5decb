using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// One approval level of an approval task: who approves, until when, and how the level came
	/// to be (escalated, reassigned).
	/// </summary>
	public class EscalationLevel
	{
		public EscalationLevel()
		{
		}

		public EscalationLevel(int levelNumber)
		{
			LevelNumber = levelNumber;
		}

		[XmlAttribute("number")]
		public int LevelNumber { get; set; }

		[XmlAttribute("allowEscalationOnDemand")]
		public bool AllowEscalationOnDemand { get; set; }

		[XmlAttribute("allowReassignment")]
		public bool AllowReassignment { get; set; }

		[XmlArray("Approvers")]
		[XmlArrayItem("Approver")]
		public ObjectInformationList Approvers { get; set; } = new ObjectInformationList();

		[XmlElement("ScheduledExpirationAction")]
		public string ScheduledExpirationAction { get; set; }

		[XmlElement("ScheduledExpirationTime")]
		public DateTime? ScheduledExpirationTime { get; set; }

		[XmlElement("EscalationDateTime")]
		public DateTime? EscalationDateTime { get; set; }

		[XmlElement("EscalationCause")]
		public string EscalationCause { get; set; }

		[XmlElement("EscalationInitiator")]
		public InitiatorInformation EscalationInitiator { get; set; }

		[XmlElement("EscalationReason")]
		public string EscalationReason { get; set; }

		[XmlArray("Reassignments")]
		[XmlArrayItem("Reassignment")]
		public List<ReassignmentData> Reassignment { get; set; } = new List<ReassignmentData>();

		/// <summary>
		/// The approver and reassignment lists are copied; their entries are shared.
		/// </summary>
		public EscalationLevel Clone()
		{
			EscalationLevel clone = (EscalationLevel)MemberwiseClone();
			clone.Approvers = new ObjectInformationList();
			clone.Approvers.AddRange(Approvers);
			clone.Reassignment = new List<ReassignmentData>(Reassignment);
			return clone;
		}
	}

	/// <summary>
	/// A reassignment of an approval level: the approvers it added, by whom, when and why.
	/// </summary>
	public class ReassignmentData
	{
		[XmlArray("AddedApprovers")]
		[XmlArrayItem("Approver")]
		public ObjectInformationList AddedApprovers { get; set; } = new ObjectInformationList();

		[XmlElement("Initiator")]
		public InitiatorInformation ReassignmentInitiator { get; set; }

		[XmlElement("Reason")]
		public string ReassignmentReason { get; set; }

		[XmlAttribute("dateTime")]
		public DateTime DateTime { get; set; }
	}

	/// <summary>
	/// The last escalation or reassignment of an approval task, as shown to its approvers.
	/// </summary>
	public class EscalationActionInfo
	{
		public string Action { get; set; }

		public string Reason { get; set; }

		public DateTime DateTime { get; set; }

		public InitiatorInformation Initiator { get; set; }
	}

	/// <summary>
	/// Why an approval level was escalated.
	/// </summary>
	public static class ApprovalEscalationCause
	{
		public const string None = "None";
		public const string OnDemand = "OnDemand";
		public const string Timeout = "Timeout";
		public const string Any = "Any";
	}

	/// <summary>
	/// The actions an approval button can carry.
	/// </summary>
	public static class ApprovalButtonActions
	{
		public const string Approve = "Approve";
		public const string Reject = "Reject";
	}

	/// <summary>
	/// A button an approver sees on a task: its action, caption and whether it is shown.
	/// </summary>
	public class ActionButtonDefinition
	{
		[XmlAttribute("action")]
		public string Action { get; set; }

		[XmlAttribute("displayName")]
		public string DisplayName { get; set; }

		[XmlAttribute("show")]
		public bool Show { get; set; }
	}

	public class ActionButtonDefinitionCollection : List<ActionButtonDefinition>
	{
	}

	/// <summary>
	/// The button an approver pressed on a request for information.
	/// </summary>
	public class RFIActivatedButton
	{
		[XmlAttribute("action")]
		public string Action { get; set; }

		[XmlAttribute("displayName")]
		public string DisplayName { get; set; }
	}

	/// <summary>
	/// The request-for-information settings of an approval definition.
	/// </summary>
	public class RFIReviewDefinition
	{
		[XmlElement("TaskTitle")]
		public string TaskTitle { get; set; }

		public RFIReviewDefinition Clone()
		{
			return (RFIReviewDefinition)MemberwiseClone();
		}
	}

	/// <summary>
	/// Information an approver added to an operation when answering a request for information.
	/// </summary>
	public class RFIAdditionalInfo
	{
	}

	/// <summary>
	/// One level of an approval definition: what the approval level it creates allows and when it
	/// expires (ScheduledExpirationPeriod, in ticks).
	/// </summary>
	public class EscalationLevelDefinition
	{
		[XmlAttribute("level")]
		public int Level { get; set; }

		[XmlAttribute("allowEscalationOnDemand")]
		public bool AllowEscalationOnDemand { get; set; }

		[XmlAttribute("allowReassignment")]
		public bool AllowReassignment { get; set; }

		[XmlAttribute("scheduledExpirationAction")]
		public string ScheduledExpirationAction { get; set; }

		[XmlAttribute("scheduledExpirationPeriod")]
		public long ScheduledExpirationPeriod { get; set; }

		[XmlAttribute("expirationPeriodIncludesWeekDaysOnly")]
		public bool ExpirationPeriodIncludesWeekDaysOnly { get; set; }

		public EscalationLevelDefinition Clone()
		{
			return (EscalationLevelDefinition)MemberwiseClone();
		}
	}

	public class EscalationLevelDefinitionCollection : List<EscalationLevelDefinition>
	{
	}
}
