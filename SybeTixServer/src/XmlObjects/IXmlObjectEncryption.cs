/*
 * Paired encrypt and decrypt operations for XML objects: attributes, controls, effective policy
 * information and mail configuration, where each method returns the type it takes.
 */
namespace SybeTixServer.XmlObjects
{
	#region Interface IXmlObjectEncryption

	/// <summary>Provides abstract interface for objects able to encrypt XML objects.</summary>
	public interface IXmlObjectEncryption
	{
		XmlArsAttribute EncryptXmlArsAttribute(XmlArsAttribute attribute);
		XmlArsAttribute DecryptXmlArsAttribute(XmlArsAttribute attribute);

		XmlArsControl EncryptXmlArsControl(XmlArsControl control);
		XmlArsControl DecryptXmlArsControl(XmlArsControl control);

		XmlArsEffectivePolicyInformation EncryptXmlArsEPI(XmlArsEffectivePolicyInformation control);
		XmlArsEffectivePolicyInformation DecryptXmlArsEPI(XmlArsEffectivePolicyInformation control);

		/// <summary>
		/// Mail configuration is passed as object, so the implementation decides which concrete
		/// type it accepts.
		/// </summary>
		object EncryptXmlMailConfiguration(object input);
		object DecryptXmlMailConfiguration(object input);
	}

	#endregion
}
