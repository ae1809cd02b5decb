/*
 * Lists connection kinds: ActiveDirectory, ADAM or ARS.
 */
using SybeTix.ArsPowerShellSnapIn.Resources;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public enum ArsConnectionType
    {
        ActiveDirectory,
        ADAM,
        ARS
    }
}
