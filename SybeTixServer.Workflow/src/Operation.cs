/*
 * Holds one workflow operation: its identity GUIDs, descriptive strings, initiator, target and
 * links, the request it wraps, its tasks, UTC timestamps and named extensions. ToXmlObject and
 * FromXmlObject map it to and from XmlOperation, and ToXml and FromXml add string serialization
 * through the serializer that Request exposes. The response is not stored separately; it is read
 * from the request, so the request must be restored before the response can be filled. Clone
 * copies all fields, and IsValidID checks the text form of an operation ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Workflow
{
	public class Operation
	{
		/// <summary>
		/// Keyed by extension name; FromXmlObject fills it with Add, so two extensions with the
		/// same name make it throw.
		/// </summary>
		public Dictionary<string, OperationExtension> Extensions
		{
			get
			{
				return _extensions;
			}
		}


		public Guid Guid
		{
			get
			{
				return _guid;
			}

			set
			{
				_guid = value;
			}
		}


		public Guid DatabaseGuid
		{
			get
			{
				return _databaseGuid;
			}

			set
			{
				_databaseGuid = value;
			}
		}


		public Guid ServerGuid
		{
			get
			{
				return _serverGuid;
			}

			set
			{
				_serverGuid = value;
			}
		}


		public Guid? TestGuid
		{
			get
			{
				return _testGuid;
			}

			set
			{
				_testGuid = value;
			}
		}


		/// <summary>
		/// Test mode is derived only from whether TestGuid has a value.
		/// </summary>
		public bool TestMode
		{
			get
			{
				return _testGuid != null;
			}
		}


		public string ID
		{
			get
			{
				return _id;
			}

			set
			{
				_id = value;
			}
		}


		public string Category
		{
			get
			{
				return _category;
			}

			set
			{
				_category = value;
			}
		}


		public string Type
		{
			get
			{
				return _type;
			}

			set
			{
				_type = value;
			}
		}


		public string Status
		{
			get
			{
				return _status;
			}

			set
			{
				_status = value;
			}
		}


		public InitiatorInformation Initiator
		{
			get
			{
				return _initiator;
			}

			set
			{
				_initiator = value;
			}
		}


		public ObjectInformation Target
		{
			get
			{
				return _target;
			}

			set
			{
				_target = value;
			}
		}


		public LinkInformation[] TargetLinks
		{
			get
			{
				return _targetLinks;
			}

			set
			{
				_targetLinks = value;
			}
		}


		public DateTime CreationTime
		{
			get
			{
				return _creationTime;
			}

			set
			{
				// ToUniversalTime treats a value whose Kind is Unspecified as local time and
				// shifts it, while a UTC value is kept as is.
				_creationTime = value.ToUniversalTime();
			}
		}


		public DateTime LocalCreationTime
		{
			get
			{
				// Converted from the stored UTC value on every read.
				return _creationTime.ToLocalTime();
			}
		}


		public DateTime ModificationTime
		{
			get
			{
				return _modificationTime;
			}

			set
			{
				_modificationTime = value.ToUniversalTime();
			}
		}


		public DateTime LocalModificationTime
		{
			get
			{
				return _modificationTime.ToLocalTime();
			}
		}


		public Request Request
		{
			get
			{
				return _request;
			}

			set
			{
				_request = value;
			}
		}
		
		
		/// <summary>
		/// The response belongs to the request, so this is null whenever Request is null.
		/// </summary>
		public Response Response
		{
			get
			{
				if (Request == null)
				{
					return null;
				}

				return Request.Response;
			}
		}


		public TaskCollection Tasks
		{
			get
			{
				return _tasks;
			}
		}


		public Guid CleanupTaskID
		{
			get
			{
				return _cleanupTaskID;
			}
			set
			{
				_cleanupTaskID = value;
			}
		}


		public bool ReadyForCleanup
		{
			get
			{
				return _readyForCleanup;
			}
			set
			{
				_readyForCleanup = value;
			}
		}


		public string PendingReason
		{
			get
			{
				if (Request == null)
				{
					return null;
				}
				else
				{
					// The reason is stored as a control on the request, so it is read back from
					// the request's controls rather than from a field.
					return Request.Controls.GetString ("InternalARSControl_pendingReason");
				}
			}
			set
			{
				if (value == null)
				{
					// Null is refused up front. Setting a reason also needs an existing Request,
					// because the Controls call below dereferences it.
					throw new ArgumentNullException ("value");
				}
				else
				{
					Request.Controls.Add (
						ArsControl.Create("InternalARSControl_pendingReason", value));
				}
			}
		}


		public string ToXml()
		{
			string xml = Request.XmlSerializer.Serialize (this.ToXmlObject());
			return xml;
		}


		public XmlOperation ToXmlObject()
		{
			XmlOperation result = new XmlOperation();
			result.Category = _category;
			result.Type = _type;
			result.ID = _id;
			result.Guid = _guid;
			// The three GUIDs are written in the default hyphenated string format, which
			// FromXmlObject parses back with the Guid constructor.
			result.CleanupTaskID = _cleanupTaskID.ToString();
			result.DatabaseGuid = _databaseGuid.ToString();
			result.ServerGuid = _serverGuid.ToString();
			if (Request != null)
			{
				result.OperationRequest = new XmlOperationRequest();
				result.OperationRequest.Request = this.Request.ToXmlObject();

				result.OperationResponse = new XmlOperationResponse();
				// The response comes from Request, so it is written only inside this branch, and
				// its ToXmlObject receives the request as well.
				result.OperationResponse.Response = this.Response.ToXmlObject (this.Request);
			}
			result.Initiator = _initiator;
			result.Target = _target;
			result.Status = _status;
			// Only the number of tasks goes into the XML; this method does not write the tasks
			// themselves.
			result.TaskCount = this.Tasks.Count;
			// Both times are written in UTC, so the strings end in Z.
			result.CreationTime = System.Xml.XmlConvert.ToString (
				_creationTime, XmlDateTimeSerializationMode.Utc);
			result.ModificationTime = System.Xml.XmlConvert.ToString (
				_modificationTime, XmlDateTimeSerializationMode.Utc);
			result.ReadyForCleanup = _readyForCleanup;

			// An empty dictionary leaves Extensions unset rather than writing an empty array;
			// entry order follows the dictionary's enumeration.
			if (_extensions.Count > 0)
			{
				result.Extensions = new XmlOperationExtension [_extensions.Count];
				int idx = 0;
				foreach (OperationExtension ext in _extensions.Values)
				{
					result.Extensions [idx++] = ext.ToXmlObject();
				}
			}

			// The links are copied into a new array, so replacing entries in this operation's
			// array later does not touch the XML object; an empty array leaves TargetLinks unset.
			if (_targetLinks.Length > 0)
			{
				result.TargetLinks = new LinkInformation [_targetLinks.Length];
				_targetLinks.CopyTo (result.TargetLinks, 0);
			}

			return result;
		}


		public static Operation FromXml (string xml)
		{
			object deserializedObject =
				SybeTixServer.Requests.Request.XmlSerializer.Deserialize (
					typeof(XmlOperation), xml);
			// The cast throws InvalidCastException if the deserialized object is not an
			// XmlOperation.
			XmlOperation operation = (XmlOperation) deserializedObject;
			return Operation.FromXmlObject (operation);
		}


		public static Operation FromXmlObject (XmlOperation xmlOperation)
		{
			Operation result = new Operation();
			result.ID = xmlOperation.ID;
			result.Category = xmlOperation.Category;
			result.Type = xmlOperation.Type;
			// A missing GUID becomes Guid.Empty rather than null.
			result.Guid = xmlOperation.Guid == null ? Guid.Empty : (Guid) xmlOperation.Guid;
			// An empty or missing cleanup task ID leaves the field at Guid.Empty.
			if (false == string.IsNullOrEmpty (xmlOperation.CleanupTaskID))
			{
				result._cleanupTaskID = new Guid (xmlOperation.CleanupTaskID);
			}
			// A malformed GUID string makes the Guid constructor throw a FormatException.
			if (xmlOperation.DatabaseGuid != null)
			{
				result._databaseGuid = new Guid (xmlOperation.DatabaseGuid);
			}
			if (xmlOperation.ServerGuid != null)
			{
				result._serverGuid = new Guid (xmlOperation.ServerGuid);
			}
			// The request is rebuilt first because Response below is read from it.
			if (xmlOperation.OperationRequest != null)
			{
				if (xmlOperation.OperationRequest.Request != null)
				{
					result.Request = Request.FromXmlObject (xmlOperation.OperationRequest.Request);
				}
			}
			if (xmlOperation.OperationResponse != null)
			{
				if (xmlOperation.OperationResponse.Response != null)
				{
					// Fills the response the newly built request already owns instead of creating
					// one, which relies on Request having been restored above.
					result.Response.InitFromXmlObject (result.Request,
						xmlOperation.OperationResponse.Response);
				}
			}
			result._initiator = xmlOperation.Initiator;
			result._target = xmlOperation.Target;
			result._status = xmlOperation.Status;
			result._readyForCleanup = xmlOperation.ReadyForCleanup;
			// Times go through the setters, which normalize to UTC; a missing time keeps the
			// default DateTime.MinValue.
			if (xmlOperation.CreationTime != null)
			{
				result.CreationTime = System.Xml.XmlConvert.ToDateTime (xmlOperation.CreationTime,
					XmlDateTimeSerializationMode.Utc);
			}
			if (xmlOperation.ModificationTime != null)
			{
				result.ModificationTime = System.Xml.XmlConvert.ToDateTime (xmlOperation.ModificationTime,
					XmlDateTimeSerializationMode.Utc);
			}
			if (xmlOperation.Extensions != null)
			{
				foreach (XmlOperationExtension xmlOperationExtension in xmlOperation.Extensions)
				{
					OperationExtension extension = new OperationExtension();
					extension.FromXmlObject (xmlOperationExtension);
					// A duplicate extension name in the XML makes Dictionary.Add throw
					// ArgumentException.
					result.Extensions.Add (extension.Name, extension);
				}
			}
			// Without links in the XML, the operation keeps its shared empty array, so TargetLinks
			// is not null after this method.
			if (xmlOperation.TargetLinks != null)
			{
				result._targetLinks = new LinkInformation [xmlOperation.TargetLinks.Length];
				xmlOperation.TargetLinks.CopyTo (result.TargetLinks, 0);
			}
			return result;
		}


		public static bool IsValidID (string taskID)
		{
			// Example: 12-345 matches with src 12 and op 345, both parse and are positive, so the
			// result is true. 0-5 and 07-5 fail the pattern because each part must start with 1 to
			// 9. A non-matching ID leaves both groups empty, so the first TryParse fails and false
			// is returned.
			Match m = OperationIdRegex.Match (taskID);

			if (m == null)
			{
				return false;
			}

			string srcId = m.Groups ["src"].Value;
			string opId = m.Groups ["op"].Value;

			// Check if the source ID value is valid.

			int sid;
			// NumberStyles.None accepts digits only; a source part too large for int, such as
			// 3000000000, fails here and the method returns false.
			if (!int.TryParse (srcId, NumberStyles.None, NumberFormatInfo.InvariantInfo, out sid))
			{
				return false;
			}

			// Check if the operation ID value is valid.

			long oid;
			// The operation part is parsed as long, so it may go up to 9223372036854775807.
			if (!long.TryParse (opId, NumberStyles.None, NumberFormatInfo.InvariantInfo, out oid))
			{
				return false;
			}

			// Both IDs need to be positive.

			return (sid > 0) && (oid > 0);
		}


		/// <summary>
		/// The request and tasks are deep-cloned through their Clone. Initiator, target, the
		/// target link array and the extension objects are shared with the original.
		/// </summary>
		public Operation Clone()
		{
			Operation result = new Operation();
			result._guid = _guid;
			result._testGuid = _testGuid;
			result._id = _id;
			result._category = _category;
			result._type = _type;
			result._status = _status;
			result._initiator = _initiator;
			result._target = _target;
			result._targetLinks = _targetLinks;
			result._request = _request == null ? null : _request.Clone();
			result._cleanupTaskID = _cleanupTaskID;
			result._readyForCleanup = _readyForCleanup;
			// The clone gets its own dictionary, so adding or removing extensions on one operation
			// leaves the other's set unchanged.
			foreach (KeyValuePair<string, OperationExtension> ext in this._extensions)
			{
				result._extensions.Add (ext.Key, ext.Value);
			}
			foreach (Task t in this._tasks)
			{
				result._tasks.Add (t.Clone());
			}
			// Times are copied straight into the fields, skipping the setters' conversion so the
			// stored values carry over unchanged.
			result._creationTime = _creationTime;
			result._modificationTime = _modificationTime;
			result._databaseGuid = _databaseGuid;
			result._serverGuid = _serverGuid;
			return result;
		}


		/// <summary>
		/// Guid.Empty when read from XML that has no GUID.
		/// </summary>
		private Guid _guid;

		/// <summary>
		/// Null outside test mode. It is not part of the XML form, so FromXml never sets it.
		/// </summary>
		private Guid? _testGuid;

		private string _id;

		private string _category;

		private string _type;

		private string _status;

		private InitiatorInformation _initiator;

		private ObjectInformation _target;

		private Request _request;

		private DateTime _creationTime;

		private DateTime _modificationTime;

		private Guid _databaseGuid;

		private Guid _serverGuid;

		private Guid _cleanupTaskID;

		private bool _readyForCleanup;

		/// <summary>
		/// Starts as a shared empty array, so an operation built without links writes no
		/// TargetLinks.
		/// </summary>
		private LinkInformation[] _targetLinks = EmptyArray<LinkInformation>.Instance;

		/// <summary>
		/// Readonly, so only its contents change; OperationSearchResponse.InternalBuildLinks clears
		/// and refills it.
		/// </summary>
		private readonly TaskCollection _tasks = new TaskCollection();

		private readonly Dictionary<string, OperationExtension> _extensions =
			new Dictionary<string, OperationExtension>();


		// Regular expression for validating an operation ID.

		private static readonly Regex OperationIdRegex = new Regex ("^(?<src>[1-9][0-9]*)-(?<op>[1-9][0-9]*)$",	RegexOptions.CultureInvariant);
	}
}
