namespace SybeTixServer.XmlObjects
{
	/// <summary>
	/// Provides abstract interface for object able to specify request type for XML object.
	/// </summary>
	public interface IXmlObjectRequestType
	{
		#region Properties
		/// <summary>
		/// Read-only; ties an XML object to a request type string.
		/// </summary>
		string RequestType
		{
			get;
		}
		#endregion
	}
}
