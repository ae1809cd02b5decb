using System;
using System.Web;
using System.Xml.Serialization;
using System.Xml;
using SybeTixServer.Common.Services;
using SybeTixServer.Common.Services.Configuration;

namespace SybeTixServer.XmlObjects
{
	// The review (attestation) contracts of this older workflow generation; the other contracts of
	// Structures.cs build in SybeTixServer.
	/// <summary>
	/// Wraps an "AttestationReviewSearch" raw XML request in an uniform <see cref="IXmlObjectRequestType"/> interface.
	/// </summary>
	[XmlRoot("AttestationReviewSearchRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlAttestationReviewSearchRequest : IXmlObjectRequestType
	{
		[XmlElement("Filter")]
		public WorkflowObjectFilter Filter;

		[XmlAttribute("viewName")]
		public string ViewName;

		#region IXmlObjectRequestType Members

		public string RequestType
		{
			get
			{
				return "AttestationReviewSearch";
			}
		}

		#endregion
	}

	/// <summary>
	/// Wraps an "AttestationReviewSearch" XML response in an uniform <see cref="IXmlObjectResponseType"/> interface.
	/// </summary>
	[XmlRoot("AttestationReviewSearchResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlAttestationReviewSearchResponse
	{
		/// <summary>
		/// The items are written and read in no namespace, while the collection wrapper stays in
		/// the root namespace.
		/// </summary>
		[XmlArray("AttestationReviewCollection")]
		[XmlArrayItem("AttestationReview", typeof(AttestationReview), Namespace = "")]
		public AttestationReview[] AttestationReviewCollection;
	}

	/// <summary>
	/// Wraps an "InitiateReview" raw XML request in an uniform <see cref="IXmlObjectRequestType"/> interface.
	/// </summary>
	[XmlRoot("InitiateReviewRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlInitiateReviewRequest : IXmlObjectRequestType
	{
		private Guid _attestationReviewGuid;

		/// <summary>
		/// The attribute is read through this setter, so a request whose GUID equals Guid.Empty
		/// fails deserialization with ArgumentException. If the attribute is absent, the setter
		/// never runs and the backing field keeps its default.
		/// </summary>
		[XmlAttribute("attestationReviewGuid")]
		public Guid AttestationReviewGuid
		{
			get
			{
				return _attestationReviewGuid;
			}
			set
			{
				if (value == Guid.Empty)
				{
					throw new ArgumentException("AttestationReviewGuid");
				}
				_attestationReviewGuid = value;
			}
		}

		#region IXmlObjectRequestType Members

		public string RequestType
		{
			get
			{
				return "InitiateReview";
			}
		}
		#endregion
	}

	/// <summary>
	/// Wraps an "InitiateReview" XML response in an uniform <see cref="IXmlObjectResponseType"/> interface.
	/// </summary>
	[XmlRoot("InitiateReviewResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlInitiateReviewResponse
	{
		/// <summary>
		/// Only GroupMembershipReviewTask items are recognised. Any other object placed in this
		/// array cannot be serialized.
		/// </summary>
		[XmlArray("Tasks")]
		[XmlArrayItem("GroupMembershipReviewTask", typeof(XmlGroupMembershipReviewTask))]
		public object[] Tasks;
	}

	/// <summary>
	/// Represents a group membership review task in XML format used by Operation Information feature.
	/// </summary>
	[XmlRoot("GroupMembershipReviewTask", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlGroupMembershipReviewTask
	{
		[XmlAttribute("guid")]
		public string Guid;

		[XmlAttribute("operation")]
		public string OperationGuid;

		[XmlAttribute("attestationReviewGuid")]
		public string AttestationReviewGuid;

		[XmlAttribute("id")]
		public string ID;

		[XmlAttribute("status")]
		public string Status;

		[XmlAttribute("creationTime")]
		public string CreationTime;

		[XmlAttribute("modificationTime")]
		public string ModificationTime;

		[XmlAttribute("completionTime")]
		public string CompletionTime;

		[XmlElement("CompletedBy")]
		public InitiatorInformation CompletedBy;

		[XmlElement("CompletionReason")]
		public string CompletionReason;

		[XmlElement("TargetObject")]
		public ObjectInformationForReport TargetObject;

		[XmlArray("Reviewers")]
		[XmlArrayItem("Reviewer")]
		public ObjectInformationForReport[] Reviewers;

		[XmlElement("OperationFragment")]
		public XmlOperationFragment OperationFragment;

		[XmlArray("Members")]
		[XmlArrayItem("Member")]
		public ObjectInformationForReport[] Members;

		[XmlArray("NotificationStatus")]
		[XmlArrayItem("StatusRecord")]
		public XmlTaskNotificationStatusRecord[] NotificationStatus;
	}
}
