namespace SybeTixServer
{
	/// <summary>
	/// Interface for the object that can create <see cref="ArsPolicyComplianceInformation" /> object.
	/// </summary>
	public interface IArsPolicyComplianceInformationCreate
	{
		/// <summary>
		/// Creates <see cref="ArsPolicyComplianceInformation" /> object.
		/// </summary>
		/// <returns>Created object.</returns>
		ArsPolicyComplianceInformation Create();
	}
}
