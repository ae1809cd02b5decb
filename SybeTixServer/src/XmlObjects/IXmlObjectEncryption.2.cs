/*
 * A contract of paired encrypt and decrypt methods for XML attributes, controls, effective policy
 * information, plain strings and mail configuration. Each pair takes and returns the same type,
 * and mail configuration passes in and out as object.
 */
namespace SybeTixServer.XmlObjects {
    public interface IXmlObjectEncryption {
        XmlArsAttribute EncryptXmlArsAttribute(XmlArsAttribute attribute);
        XmlArsAttribute DecryptXmlArsAttribute(XmlArsAttribute attribute);
        XmlArsControl EncryptXmlArsControl(XmlArsControl control);
        XmlArsControl DecryptXmlArsControl(XmlArsControl control);
        XmlArsEffectivePolicyInformation EncryptXmlArsEPI(XmlArsEffectivePolicyInformation control);
        XmlArsEffectivePolicyInformation DecryptXmlArsEPI(XmlArsEffectivePolicyInformation control);
        string EncryptString(string input);
        string DecryptString(string input);
        object EncryptXmlMailConfiguration(object input);
        object DecryptXmlMailConfiguration(object input);
	}
}
