/*
 * Declares address types and a proxy address that exposes its raw text, type, prefix, primary flag
 * and SMTP parts.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    /// <summary>
    /// The members have no explicit values, so X400 is 0 and Custom is 7.
    /// </summary>
    public enum ProxyAddressType
    {
        X400,
        MS,
        SMTP,
        CCMAIL,
        MSA,
        NOTES,
        GWISE,
        Custom
    }

    public interface IProxyAddress
    {
        string RawValue { get; }
        ProxyAddressType Type { get; }
        string TypePrefix { get; }
        bool Primary { get; }
        string Address { get; }

        string SmtpPrefix { get; }
        string SmtpSuffix { get; }

        /// <summary>
        /// Each change method returns an IProxyAddress for callers to keep.
        /// </summary>
        IProxyAddress MakePrimary();
        IProxyAddress MakeSecondary();
        IProxyAddress ChangeAddress(string address);
        IProxyAddress ChangeType(string typePrefix);
    }
}
