namespace SybeTixServer
{
	/// <summary>
	/// Interface for the object that can create <see cref="ArsEffectivePolicyInformation" /> object.
	/// </summary>
	public interface IArsEffectivePolicyInformationCreate
	{
		/// <summary>
		/// Creates <see cref="ArsEffectivePolicyInformation" /> object.
		/// </summary>
		/// <returns>Created object.</returns>
		ArsEffectivePolicyInformation Create();
	}
}
