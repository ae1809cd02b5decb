/*
 * Response to saving application data, carrying a single GUID that stays Guid.Empty until set.
 */
using System;
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class SaveApplicationDataResponse : Response
	{
		public override string RequestType
		{
			get
			{
				return "SaveApplicationData";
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


		internal SaveApplicationDataResponse ()
		{
		}


		private Guid _guid;
	}
}
