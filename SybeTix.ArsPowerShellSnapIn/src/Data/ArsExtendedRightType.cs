/*
 * Names extended right kinds by the explicit values 8, 48 and 256.
 */
using SybeTix.ArsPowerShellSnapIn.Resources;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public enum ArsExtendedRightType
    {
        ValidatedWrite = 8,
        PropertySet = 48,
        ExtendedRight = 256
    }
}
