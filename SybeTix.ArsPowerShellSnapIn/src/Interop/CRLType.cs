/*
 * Marks a CRL as base or delta. Base is 0 and the default.
 */
namespace SybeTix.ArsPowerShellSnapIn.Interop
{
    public enum CRLType
    {
        Base,
        Delta
    }
}
