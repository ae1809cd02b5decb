/*
 * CRL version, V1 or V2. CRL_V1 is 0 and the default.
 */
namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public enum CRLVersion
    {
        CRL_V1,
        CRL_V2
    }
}
