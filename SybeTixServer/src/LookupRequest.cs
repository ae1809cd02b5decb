/*
 * Describes a "Lookup" request. It holds a set of LookupItem entries, an optional computer name,
 * controls, and flags choosing which forms to return: GUID, SID, object class, DN and account
 * name. The constructor creates a single LookupResponse, and both GetResponse and the Response
 * property return that same object. Clone copies the scalar settings and fills the copy's own
 * collections. ToXml hands serialization to XmlLookupRequest.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace SybeTixServer.Requests
{
	public class LookupRequest : Request
	{
		private readonly LookupResponse _response;
		private string _computerName;
		private bool _returnGuid;
		private bool _returnSid;
		private bool _returnObjectClass;
		private bool _returnDN;
		private bool _returnAccountName;
		private readonly LookupItemCollection _objects = new LookupItemCollection();
		private readonly SimpleArsControlCollection _controls = new SimpleArsControlCollection();

		public LookupRequest()
			: base("Lookup")
		{
			_response = new LookupResponse();
		}

		protected override Response GetResponse()
		{
			return _response;
		}

		public LookupResponse Response
		{
			get { return _response; }
		}

		public LookupItemCollection Objects
		{
			get { return _objects; }
		}

		/// <summary>
		/// Creation goes through the base Request factory by name. The cast throws
		/// InvalidCastException if the factory returns anything other than a LookupRequest.
		/// </summary>
		public static LookupRequest Create()
		{
			return (LookupRequest)Request.Create("Lookup");
		}

		public string ComputerName
		{
			get { return _computerName; }
			set { _computerName = value; }
		}

		public bool ReturnGuid
		{
			get { return _returnGuid; }
			set { _returnGuid = value; }
		}

		public bool ReturnSid
		{
			get { return _returnSid; }
			set { _returnSid = value; }
		}

		public bool ReturnObjectClass
		{
			get { return _returnObjectClass; }
			set { _returnObjectClass = value; }
		}

		public bool ReturnDN
		{
			get { return _returnDN; }
			set { _returnDN = value; }
		}

		public bool ReturnAccountName
		{
			get { return _returnAccountName; }
			set { _returnAccountName = value; }
		}

		public override ArsControlCollection Controls
		{
			get { return _controls; }
		}

		public override Request Clone()
		{
			LookupRequest request = (LookupRequest)base.Clone();

			request.ComputerName = this.ComputerName;
			request.ReturnAccountName = this.ReturnAccountName;
			request.ReturnDN = this.ReturnDN;
			request.ReturnGuid = this.ReturnGuid;
			request.ReturnObjectClass = this.ReturnObjectClass;
			request.ReturnSid = this.ReturnSid;

			// Controls and item clones are appended to the copy's own collections, so adding or
			// removing entries on one request does not change the other's lists. LookupItem.Clone
			// still shares reference-typed values such as NTAccount and Sid.
			this.Controls.CopyTo(request.Controls);
			foreach (LookupItem item in this.Objects)
				request.Objects.Add(item.Clone());

			return request;
		}

		public override string ToXml()
		{
			XmlObjects.XmlLookupRequest xmlRequest = XmlObjects.XmlLookupRequest.Create(this);
			return xmlRequest.ToXml();
		}
	}
}
