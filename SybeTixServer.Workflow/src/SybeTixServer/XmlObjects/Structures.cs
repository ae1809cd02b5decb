using System;
using System.Web;
using System.Xml.Serialization;
using System.Xml;
using SybeTixServer.Workflow;
using SybeTixServer.Workflow.Configuration;

namespace SybeTixServer.XmlObjects
{
	/// <summary>
	/// Wrapps an application data object in XML representation.
	/// </summary>
	[XmlRoot("ApplicationData", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlApplicationData
	{
		/// <summary>
		/// The serializer sees only this string form of Guid. The getter returns null when Guid has
		/// no value, and a null string attribute is left out of the output, so an unset Guid writes
		/// no guid attribute at all.
		/// </summary>
		[XmlAttribute("guid")]
		public string GuidString
		{
			get
			{
				return Guid.HasValue ? Guid.Value.ToString() : null;
			}
			set
			{
				// A missing or empty guid attribute both read back as "no Guid", so guid="" is
				// accepted here.
				if (string.IsNullOrEmpty(value))
				{
					Guid = null;
				}
				else
				{
					// Text that is not a valid GUID makes the Guid constructor throw
					// FormatException, which fails the whole deserialization of the request.
					Guid = new Guid(value);
				}
			}
		}

		/// <summary>
		/// This nullable value is excluded from serialization. It reaches XML only through
		/// GuidString, because the serializer cannot write a nullable value as an attribute.
		/// </summary>
		[XmlIgnore]
		public Guid? Guid;

		[XmlElement("Data")]
		public XmlDocument Data;
	}

	/// <summary>
	/// Wraps an "ApplicationDataSearch" raw XML request in an uniform <see cref="IXmlObjectRequestType"/> interface.
	/// </summary>
	[XmlRoot("ApplicationDataSearchRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlApplicationDataSearchRequest : IXmlObjectRequestType
	{
		[XmlElement("Filter")]
		public WorkflowObjectFilter Filter;

		/// <summary>
		/// An int attribute without a Specified member is always written, even when it is 0. When
		/// it is absent on read, the field stays 0.
		/// </summary>
		[XmlAttribute("pageSize")]
		public int PageSize;

		[XmlAttribute("testGuid")]
		public string TestGuid;

		#region IXmlObjectRequestType Members

		public string RequestType
		{
			get
			{
				return "ApplicationDataSearch";
			}
		}

		#endregion
	}

	/// <summary>
	/// Wraps an "ApplicationDataSearch" XML response in an uniform <see cref="IXmlObjectResponseType"/> interface.
	/// </summary>
	[XmlRoot("ApplicationDataSearchResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlApplicationDataSearchResponse
	{
		[XmlArray("ApplicationDataCollection")]
		[XmlArrayItem("ApplicationData", typeof(XmlApplicationData))]
		public XmlApplicationData[] ApplicationDataCollection;
	}

	/// <summary>
	/// Class that represents a class in the &lt;Class&gt; element in XML request format of Change History Log feature.
	/// </summary>
	public class XmlChangeHistoryLogClassFilter
	{
		[XmlAttribute("name")]
		public string Name;

		[XmlArray("Attributes")]
		[XmlArrayItem("Attribute")]
		public XmlArsAttributeName[] Attributes;
	}

	/// <summary>
	/// Class that represents a root of XML element in XML request format of Change History Log feature.
	/// </summary>
	[XmlRoot("ObjectHistoryFilter")]
	public class XmlChangeHistoryLogFilter
	{
		[XmlArray("Classes")]
		[XmlArrayItem("Class")]
		public XmlChangeHistoryLogClassFilter[] Classes;
	}

	/// <summary>
	/// Wraps an "ExecuteTaskAction" raw XML request in an uniform <see cref="IXmlObjectRequestType"/> interface.
	/// </summary>
	[XmlRoot("ExecuteTaskActionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlExecuteTaskActionRequest : IXmlObjectRequestType
	{
		[XmlAttribute("taskID")]
		public string TaskID;

		[XmlAttribute("action")]
		public string Action;

		[XmlArray("Parameters")]
		[XmlArrayItem("Parameter")]
		public XmlActionParameter[] Parameters;

		#region IXmlObjectRequestType Members

		public string RequestType
		{
			get { return "ExecuteTaskAction"; }
		}

		#endregion
	}

	/// <summary>
	/// Wraps an "ExecuteOperationAction" raw XML request in an uniform <see cref="IXmlObjectRequestType"/> interface.
	/// </summary>
	[XmlRoot("ExecuteOperationActionRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlExecuteOperationActionRequest : IXmlObjectRequestType
	{
		[XmlAttribute("operationID")]
		public string OperationID;

		[XmlAttribute("action")]
		public string Action;

		[XmlArray("Parameters")]
		[XmlArrayItem("Parameter")]
		public XmlActionParameter[] Parameters;

		#region IXmlObjectRequestType Members

		public string RequestType
		{
			get { return "ExecuteOperationAction"; }
		}

		#endregion
	}

	/// <summary>
	/// This is one named parameter of a task or operation action, written as &lt;Parameter
	/// name="..."&gt;value&lt;/Parameter&gt;.
	/// </summary>
	public class XmlActionParameter
	{
		[XmlAttribute("name")]
		public string Name;

		/// <summary>
		/// The parameter value is the element's text content and the name is its attribute.
		/// </summary>
		[XmlText]
		public string Value;
	}

	/// <summary>
	/// Wraps an "ExecuteTaskAction" raw XML response in an uniform <see cref="IXmlObjectResponseType"/> interface.
	/// </summary>
	[XmlRoot("ExecuteTaskActionResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlExecuteTaskActionResponse
	{
	}

	/// <summary>
	/// Wraps an "ExecuteOperationAction" raw XML response in an uniform <see cref="IXmlObjectResponseType"/> interface.
	/// </summary>
	[XmlRoot("ExecuteOperationActionResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlExecuteOperationActionResponse
	{
	}

	/// <summary>
	/// Specifies the mail configuration settings.
	/// </summary>
	[XmlRoot("MailConfiguration", Namespace = "urn:schemas-quest-com:ActiveRolesServer:Mail")]
	public class XmlMailConfiguration
	{
		/// <summary>
		/// Specifies the mail address from which notification e-mail messages are sent.
		/// </summary>
		[XmlElement("From")]
		public XmlMailAddress From;

		/// <summary>
		/// Specifies the mail address that recipients of notification e-mail messages can send reply messages to.
		/// </summary>
		[XmlElement("ReplyTo")]
		public XmlMailAddress ReplyTo;

		/// <summary>
		/// Specifies the mail server to be used.
		/// </summary>
		[XmlElement("Server")]
		public XmlMailServer Server;

		/// <summary>
		/// Specifies the credentials for the mail server, if any.
		/// </summary>
		[XmlElement("Credentials")]
		public XmlMailCredentials Credentials;
	}

	/// <summary>
	/// Represents an Internet mail address.
	/// </summary>
	public class XmlMailAddress
	{
		/// <summary>
		/// The mail address. For example, "someone@mail.example".
		/// </summary>
		[XmlAttribute("address")]
		public string Address;

		/// <summary>
		/// The display name that is supplied in the From header in an e-mail message.
		/// For example, "Some User, Administrator".
		/// </summary>
		[XmlText]
		public string DisplayName;
	}

	/// <summary>
	/// Specifies the mail server settings.
	/// </summary>
	public class XmlMailServer
	{
		/// <summary>
		/// The mail server to be used as an IP address or DNS name.
		/// </summary>
		[XmlAttribute("host")]
		public string Host;

		/// <summary>
		/// The port number to connect to on the mail server.
		/// </summary>
		[XmlAttribute("port")]
		public int Port;

		/// <summary>
		/// Indicates whether or not to use the Secure Sockets Layer (SSL) protocol when
		/// connecting to the server.
		/// </summary>
		[XmlAttribute("ssl")]
		public bool UseSsl;
	}

	/// <summary>
	/// Specifies the credentials to use when making requests to the mail server.
	/// </summary>
	public class XmlMailCredentials
	{
		/// <summary>
		/// The user name associated with the credentials.
		/// </summary>
		[XmlAttribute("username")]
		public string Username;

		/// <summary>
		/// The password cleartext associated with the credentials.
		/// </summary>
		[XmlAttribute("password")]
		public string Password;

		/// <summary>
		/// The password in encrypted form.
		/// </summary>
		[XmlAttribute("encryptedPassword")]
		public string EncryptedPassword;

		/// <summary>
		/// Whether or not to use NTLM, which is Secure Password Authentication (SPA).
		/// </summary>
		[XmlAttribute("secureAuth")]
		public bool SecureAuthentication;
	}

	/// <summary>
	/// Represents an e-mail message.
	/// </summary>
	[XmlRoot("Message", Namespace = "urn:schemas-quest-com:ActiveRolesServer:Mail")]
	public class XmlMailMessage
	{
		/// <summary>
		/// Specifies the mail address from which the e-mail message is sent.
		/// </summary>
		[XmlElement("From")]
		public XmlMailAddress From;

		/// <summary>
		/// Specifies the mail address that the recipients of the e-mail message can send reply messages to.
		/// </summary>
		[XmlElement("ReplyTo")]
		public XmlMailAddress ReplyTo;

		/// <summary>
		/// Primary recipient mail addresses.
		/// </summary>
		[XmlElement("To")]
		public XmlMailAddress[] To;

		/// <summary>
		/// Carbon copy recipient mail addresses.
		/// </summary>
		[XmlElement("Cc")]
		public XmlMailAddress[] Cc;

		/// <summary>
		/// Blind carbon copy recipient mail addresses.
		/// </summary>
		[XmlElement("Bcc")]
		public XmlMailAddress[] Bcc;

		/// <summary>
		/// The subject line of the e-mail message.
		/// </summary>
		[XmlElement("Subject")]
		public string Subject;

		/// <summary>
		/// The text message body of an e-mail message.
		/// </summary>
		[XmlElement("Text")]
		public string TextBody;

		/// <summary>
		/// The XHTML body of an e-mail message.
		/// </summary>
		[XmlElement("HtmlText")]
		public XmlMailMessageXhtmlBody HtmlBody;
	}

	/// <summary>
	/// Represents an XHTML body of an e-mail message.
	/// </summary>
	public class XmlMailMessageXhtmlBody
	{
		/// <summary>
		/// XML DOM representation of XHTML markup in the e-mail message body.
		/// </summary>
		[XmlAnyElement("html", "http://www.w3.org/1999/xhtml")]
		public XmlDocument Root;
	}

	/// <summary>
	/// Wraps a "NotificationTemplatePreview" raw XML request in an uniform <see cref="IXmlObjectRequestType"/> interface.
	/// </summary>
	[XmlRoot("NotificationTemplatePreviewRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlNotificationTemplatePreviewRequest : IXmlObjectRequestType
	{
		[XmlAttribute("type")]
		public string Type;

		/// <summary>
		/// This is a choice element. The element name picks the CLR type on read, and on write the
		/// runtime type of Task picks the name. Assigning any object other than these two types
		/// makes serialization throw InvalidOperationException.
		/// </summary>
		[XmlElement("ApprovalTask", typeof(XmlApprovalTask))]
		[XmlElement("GroupMembershipReviewTask", typeof(XmlGroupMembershipReviewTask))]
		public object Task;

		/// <summary>
		/// Namespace "" puts this element in no namespace, although the root is in the
		/// ActiveRolesServer namespace. Without it, the element would inherit the root namespace
		/// and stop matching documents that carry it unqualified.
		/// </summary>
		[XmlElement("ApprovalRule", typeof(ApprovalRule), Namespace = "")]
		public ApprovalRule ApprovalRule;

		/// <summary>
		/// Like ApprovalRule, this element is read and written in no namespace.
		/// </summary>
		[XmlElement("AttestationReview", typeof(AttestationReview), Namespace = "")]
		public AttestationReview AttestationReview;

		/// <summary>
		/// This element is also kept in no namespace. The same applies to the two elements above.
		/// </summary>
		[XmlElement("NotificationConfiguration", typeof(NotificationConfiguration), Namespace = "")]
		public NotificationConfiguration NotificationConfiguration;

		[XmlElement("Operation")]
		public XmlOperation Operation;

		#region IXmlObjectRequestType Members

		public string RequestType
		{
			get { return "NotificationTemplatePreview"; }
		}

		#endregion
	}

	/// <summary>
	/// Wraps a "NotificationTemplatePreview" XML response in an uniform <see cref="IXmlObjectResponseType"/> interface.
	/// </summary>
	[XmlRoot("NotificationTemplatePreviewResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlNotificationTemplatePreviewResponse
	{
		[XmlElement("HtmlText")]
		public string HtmlText;
	}

	/// <summary>
	/// Represents an "Operation" element in XML format used by Operation Information feature.
	/// </summary>
	[XmlRoot("Operation", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlOperation
	{
		[XmlAttribute("guid")]
		public string GuidString
		{
			get
			{
				return Guid.HasValue ? Guid.Value.ToString() : null;
			}
			set
			{
				// Unlike XmlApplicationData, only null clears the value here. An empty guid=""
				// reaches the Guid constructor, throws FormatException and fails deserialization.
				if (value == null)
				{
					Guid = null;
				}
				else
				{
					Guid = new Guid(value);
				}
			}
		}

		/// <summary>
		/// This is excluded from serialization and reaches XML only through GuidString above.
		/// </summary>
		[XmlIgnore]
		public Guid? Guid;

		[XmlAttribute("category")]
		public string Category;

		[XmlAttribute("type")]
		public string Type;

		[XmlAttribute("databaseGuid")]
		public string DatabaseGuid;

		[XmlAttribute("serverGuid")]
		public string ServerGuid;

		[XmlAttribute("id")]
		public string ID;

		[XmlAttribute("status")]
		public string Status;

		[XmlAttribute("cleanupTaskID")]
		public string CleanupTaskID;

		/// <summary>
		/// The count is written only when positive, as controlled by TaskCountSpecified below.
		/// </summary>
		[XmlAttribute("taskCount")]
		public int TaskCount;

		/// <summary>
		/// This follows the serializer's "Specified" convention for TaskCount. The taskCount
		/// attribute is written only when the count is above zero, so 0 and negative counts are
		/// never emitted.
		/// </summary>
		[XmlIgnore]
		public bool TaskCountSpecified
		{
			get { return TaskCount > 0; }
			// The setter ignores what the serializer assigns on read. Specified therefore always
			// stays derived from TaskCount, and a read value of 0 is again omitted when written
			// back.
			set { }
		}

		[XmlElement("Initiator")]
		public InitiatorInformation Initiator;

		[XmlElement("Target")]
		public ObjectInformation Target;

		[XmlAttribute("creationTime")]
		public string CreationTime;

		[XmlAttribute("modificationTime")]
		public string ModificationTime;

		[XmlAttribute("readyForCleanup")]
		public bool ReadyForCleanup;

		[XmlElement("Request")]
		public XmlOperationRequest OperationRequest;

		[XmlElement("Response")]
		public XmlOperationResponse OperationResponse;

		[XmlArray("TargetLinks")]
		[XmlArrayItem("TargetLink")]
		public LinkInformation[] TargetLinks;

		[XmlArray("Extensions")]
		[XmlArrayItem("Extension")]
		public XmlOperationExtension[] Extensions;
	}

	/// <summary>
	/// This is a named extension element that wraps arbitrary XML content.
	/// </summary>
	[XmlRoot("Extension", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlOperationExtension 
	{
		[XmlAttribute("name")]
		public string Name;

		/// <summary>
		/// An unnamed XmlAnyElement captures an arbitrary child element, so an extension's payload
		/// is not bound to any schema here.
		/// </summary>
		[XmlAnyElement]
		public XmlDocument XmlData;
	}

	/// <summary>
	/// Represents the "Request" element of an <see cref="XmlOperation"/> element.
	/// </summary>
	public class XmlOperationRequest
	{
		/// <summary>
		/// The child element's name selects which request type is created. Any other element name
		/// is skipped on read, and an object of an unlisted type throws on write. This list matches
		/// XmlOperationFragment.RequestFragment, and the two must change together for a request
		/// type to appear in both.
		/// </summary>
		[XmlElement("InitiateReviewRequest", typeof(XmlInitiateReviewRequest))]
		[XmlElement("MoveRequest", typeof(XmlMoveObjectRequest))]
		[XmlElement("RenameRequest", typeof(XmlRenameObjectRequest))]
		[XmlElement("DeprovisionRequest", typeof(XmlDeprovisionRequest))]
		[XmlElement("UndoDeprovisionRequest", typeof(XmlUndoDeprovisionRequest))]
		[XmlElement("DeleteRequest", typeof(XmlDeleteObjectRequest))]
		[XmlElement("ModifyRequest", typeof(XmlModifyObjectRequest))]
		[XmlElement("CopyRequest", typeof(XmlCopyObjectRequest))]
		[XmlElement("CreateRequest", typeof(XmlCreateObjectRequest))]
		public object Request;
	}

	/// <summary>
	/// Represents the "Response" element of an <see cref="XmlOperation"/> element.
	/// </summary>
	public class XmlOperationResponse
	{
		/// <summary>
		/// The same choice rule applies as for XmlOperationRequest. The element name maps to the
		/// response type, and objects of unlisted types cannot be serialized.
		/// </summary>
		[XmlElement("InitiateReviewResponse", typeof(XmlInitiateReviewResponse))]
		[XmlElement("MoveResponse", typeof(XmlMoveObjectResponse))]
		[XmlElement("RenameResponse", typeof(XmlRenameObjectResponse))]
		[XmlElement("DeprovisionResponse", typeof(XmlDeprovisionResponse))]
		[XmlElement("UndoDeprovisionResponse", typeof(XmlUndoDeprovisionResponse))]
		[XmlElement("DeleteResponse", typeof(XmlDeleteObjectResponse))]
		[XmlElement("ModifyResponse", typeof(XmlModifyObjectResponse))]
		[XmlElement("CopyResponse", typeof(XmlCopyObjectResponse))]
		[XmlElement("CreateResponse", typeof(XmlCreateObjectResponse))]
		public object Response;
	}

	/// <summary>
	/// Represents an "OperationFragment" element in XML format used by Operation Information feature.
	/// </summary>
	[XmlRoot("OperationFragment", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlOperationFragment
	{
		[XmlAttribute("category")]
		public string Category;

		[XmlAttribute("type")]
		public string Type;

		/// <summary>
		/// This list mirrors XmlOperationRequest.Request. A request type present in only one of
		/// them can be carried in an operation but not in a fragment, or the other way round.
		/// </summary>
		[
			XmlElement("InitiateReviewRequest", typeof(XmlInitiateReviewRequest)),
			XmlElement("MoveRequest", typeof(XmlMoveObjectRequest)),
			XmlElement("RenameRequest", typeof(XmlRenameObjectRequest)),
			XmlElement("DeprovisionRequest", typeof(XmlDeprovisionRequest)),
			XmlElement("UndoDeprovisionRequest", typeof(XmlUndoDeprovisionRequest)),
			XmlElement("DeleteRequest", typeof(XmlDeleteObjectRequest)),
			XmlElement("ModifyRequest", typeof(XmlModifyObjectRequest)),
			XmlElement("CopyRequest", typeof(XmlCopyObjectRequest)),
			XmlElement("CreateRequest", typeof(XmlCreateObjectRequest))
		]
		public object RequestFragment;
	}

	/// <summary>
	/// Wraps an "OperationSearch" raw XML request in an uniform <see cref="IXmlObjectRequestType"/> interface.
	/// </summary>
	[XmlRoot("OperationSearchRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlOperationSearchRequest : IXmlObjectRequestType
	{
		[XmlElement("Filter")]
		public WorkflowObjectFilter Filter;

		[XmlAttribute("pageSize")]
		public int PageSize;

		[XmlAttribute("viewName")]
		public string ViewName;

		/// <summary>
		/// Bool attributes are always written, so false appears explicitly as includeTasks="false".
		/// </summary>
		[XmlAttribute("includeTasks")]
		public bool IncludeTasks;

		[XmlAttribute("testGuid")]
		public string TestGuid;

		[XmlElement("Cookie")]
		public string Cookie;

		#region IXmlObjectRequestType Members

		public string RequestType
		{
			get
			{
				return "OperationSearch";
			}
		}

		#endregion
	}

	/// <summary>
	/// Wraps an "OperationSearch" XML response in an uniform <see cref="IXmlObjectResponseType"/> interface.
	/// </summary>
	[XmlRoot("OperationSearchResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlOperationSearchResponse
	{
		[XmlArray("Operations")]
		[XmlArrayItem("Operation", typeof(XmlOperation))]
		public XmlOperation[] Operations;

		/// <summary>
		/// Each item's element name decides its type. Entries of any other type make serialization
		/// throw.
		/// </summary>
		[XmlArray("RelatedTasks")]
		[XmlArrayItem("ApprovalTask", typeof(XmlApprovalTask))]
		[XmlArrayItem("ScheduledLinkTask", typeof(XmlScheduledLinkTask))]
		[XmlArrayItem("GroupMembershipReviewTask", typeof(XmlGroupMembershipReviewTask))]
		public object[] RelatedTasks;

		/// <summary>
		/// This is always written, because a bool attribute has no Specified member.
		/// </summary>
		[XmlAttribute("lastPage")]
		public bool LastPage;

		[XmlElement("Cookie")]
		public string Cookie;
	}

	/// <summary>
	/// Represents an "ApprovalTask" element in XML format used by Operation Information feature.
	/// </summary>
	[XmlRoot("ApprovalTask", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlApprovalTask
	{
		[XmlAttribute("guid")]
		public string Guid;

		[XmlAttribute("operation")]
		public string OperationGuid;

		[XmlAttribute("approvalRule")]
		public string RuleGuid;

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

		[XmlArray("Approvers")]
		[XmlArrayItem("Approver")]
		public ObjectInformation[] Approvers;

		[XmlElement("OperationFragment")]
		public XmlOperationFragment OperationFragment;

		[XmlArray("NotificationStatus")]
		[XmlArrayItem("StatusRecord")]
		public XmlTaskNotificationStatusRecord[] NotificationStatus;
	}

	public class XmlTaskNotificationStatusRecord
	{
		/// <summary>
		/// On read, the attribute text must be a valid GUID, or deserialization fails.
		/// </summary>
		[XmlAttribute("configGuid")]
		public Guid NotificationConfigGuid;

		[XmlAttribute("event")]
		public string Event;

		[XmlAttribute("lastError")]
		public string LastError;

		[XmlAttribute("scheduleSendCount")]
		public int ScheduleSendCount;

		[XmlAttribute("delayedSendPending")]
		public bool DelayedSendPending;

		[XmlAttribute("active")]
		public bool Active;

		/// <summary>
		/// This member has no XML attribute, so it uses the serializer defaults: a wrapper element
		/// named "Addresses" holding items named after the item type.
		/// </summary>
		public XmlMailAddress[] Addresses;
	}

	/// <summary>
	/// Wraps a "SaveApplicationData" raw XML request in an uniform <see cref="IXmlObjectRequestType"/> interface.
	/// </summary>
	[XmlRoot("SaveApplicationDataRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlSaveApplicationDataRequest : IXmlObjectRequestType
	{
		[XmlElement("ApplicationData")]
		public XmlApplicationData ApplicationData;

		[XmlAttribute("testGuid")]
		public string TestGuid;

		#region IXmlObjectRequestType Members

		public string RequestType
		{
			get
			{
				return "SaveApplicationData";
			}
		}
		#endregion
	}

	/// <summary>
	/// Wraps an "SaveApplicationData" XML response in an uniform <see cref="IXmlObjectResponseType"/> interface.
	/// </summary>
	[XmlRoot("SaveApplicationDataResponse", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlSaveApplicationDataResponse
	{
		[XmlAttribute("guid")]
		public string Guid;
	}

	/// <summary>
	/// Represents an "ScheduledLinkTask" element in XML format used by Operation Information feature.
	/// </summary>
	[XmlRoot("ScheduledLinkTask", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlScheduledLinkTask
	{
		[XmlAttribute("guid")]
		public string Guid;

		[XmlAttribute("operation")]
		public string OperationGuid;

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

		[XmlElement("MemberInformation")]
		public ObjectInformation MemberInfo;

		[XmlElement("GroupInformation")]
		public ObjectInformation GroupInfo;

		[XmlAttribute("memberId")]
		public string MemberID;

		[XmlAttribute("groupId")]
		public string GroupID;

		[XmlAttribute("startTime")]
		public string StartTime;

		[XmlAttribute("endTime")]
		public string EndTime;

		/// <summary>
		/// A Guid attribute is always written. On read, its text must parse as a GUID.
		/// </summary>
		[XmlAttribute("serverGuid")]
		public Guid ServerGuid;

		[XmlElement("OperationFragment")]
		public XmlOperationFragment OperationFragment;
	}

	/// <summary>
	/// Represents an "TaskActionRecord" element in XML format used by Operation Information feature.
	/// </summary>
	[XmlRoot("TaskActionRecord", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlTaskActionRecord
	{
		[XmlElement("Initiator")]
		public InitiatorInformation Initiator;

		/// <summary>
		/// This embeds the action request under the same element name as its standalone root. The
		/// namespace comes from TaskActionRecord.
		/// </summary>
		[XmlElement("ExecuteTaskActionRequest")]
		public XmlExecuteTaskActionRequest Request;

		/// <summary>
		/// The response element name is overridden here. It inherits this record's namespace rather
		/// than using its own root declaration.
		/// </summary>
		[XmlElement("ExecuteTaskActionResponse")]
		public XmlExecuteTaskActionResponse Response;
	}

	/// <summary>
	/// Wraps an "WorkflowTaskSearch" raw XML request in an uniform <see cref="IXmlObjectRequestType"/> interface.
	/// </summary>
	[XmlRoot("TaskSearchRequest", Namespace = "urn:schemas-quest-com:ActiveRolesServer")]
	public class XmlTaskSearchRequest : IXmlObjectRequestType
	{
		[XmlElement("Filter")]
		public WorkflowObjectFilter Filter;

		[XmlAttribute("pageSize")]
		public int PageSize;

		[XmlAttribute("viewName")]
		public string ViewName;

		/// <summary>
		/// As with IncludeTasks, this is always written, and it reads as false when absent.
		/// </summary>
		[XmlAttribute("includeOperations")]
		public bool IncludeOperations;

		[XmlAttribute("testGuid")]
		public string TestGuid;

		[XmlElement("Cookie")]
		public string Cookie;

		#region IXmlObjectRequestType Members

		/// <summary>
		/// The request-type string differs from the root element name "TaskSearchRequest". Code
		/// that dispatches on RequestType must use "WorkflowTaskSearch".
		/// </summary>
		public string RequestType
		{
			get
			{
				return "WorkflowTaskSearch";
			}
		}

		#endregion
	}
}
