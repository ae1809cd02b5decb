/*
 * Kinds of directory connection: ActiveDirectory, ADAM or ARS.
 */
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public enum ArsConnectionType
    {
        ActiveDirectory,
        ADAM,
        ARS
    }
}
