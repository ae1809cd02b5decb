/*
 * Request that saves an ApplicationData object, optionally tagged with a test GUID. It is made
 * through the Request factory and owns its typed SaveApplicationDataResponse.
 */
using System;
using SybeTixServer.Requests;

namespace SybeTixServer.Workflow
{
	public class SaveApplicationDataRequest : Request
	{
		internal SaveApplicationDataRequest () : base ("SaveApplicationData")
		{
		}


		protected override Response GetResponse()
		{
			return _response;
		}


		public SaveApplicationDataResponse Response
		{
			get
			{
				return _response;
			}
		}


		public new static SaveApplicationDataRequest Create()
		{
			return (SaveApplicationDataRequest) Request.Create ("SaveApplicationData");
		}


		public ApplicationData ApplicationData
		{
			get
			{
				return _applicationData;
			}

			set
			{
				_applicationData = value;
			}
		}


		/// <summary>
		/// Null by default, meaning no test GUID is attached.
		/// </summary>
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


		private readonly SaveApplicationDataResponse _response = new SaveApplicationDataResponse();

		private ApplicationData _applicationData;

		private Guid? _testGuid = null;
	}
}
