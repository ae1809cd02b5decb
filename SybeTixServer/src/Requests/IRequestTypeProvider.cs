using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SybeTixServer.Requests
{
	#region Interface IRequestTypeProvider

	/// <summary>
	/// Provides abstract interface for object translating ARS requests to
	/// ARS XML request/response objects, and vice versa.
	/// </summary>
	public interface IRequestTypeProvider
	{
		#region Methods

		Request CreateRequest(string requestType);

		/// <summary>
		/// Request and response map to separate XML objects, so each side converts separately.
		/// </summary>
		object ConvertRequestToXmlObject(Request request);

		object ConvertResponseToXmlObject(Request request);

		/// <summary>
		/// Writes into the caller's destination rather than returning a new request.
		/// </summary>
		void ConvertXmlObjectToRequest(object xmlObject, Request destination);

		void ConvertXmlObjectToResponse(object xmlObject, Request destination);

		#endregion

		#region Properties

		IList<string> SupportedRequestTypes
		{
			get;
		}

		IList<Type> SupportedXmlRequestTypes
		{
			get;
		}

		#endregion
	}

	#endregion
}
