/*
 * Three server kinds numbered 0, 1 and 2, plus aliases that each equal one of them, so any alias
 * parsed from text compares equal to its main member; Ad and AD differ only in case.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public enum ServerType
    {
        ActiveDirectory = 0,
        ActiveRoles = 1,
        Adam = 2,

        // Other names the callers give the same three kinds.
        Ad = ActiveDirectory, AD = ActiveDirectory, ActiveDirectoryDomainServices = ActiveDirectory,
        Ars = ActiveRoles, ARS = ActiveRoles, ArsServer = ActiveRoles, Proxy = ActiveRoles, VirtualSchemaProxyServer = ActiveRoles,
        ADAM = Adam, AdamInstance = Adam, ADLDS = Adam, ApplicationDirectory = Adam, ActiveDirectoryLightweight = Adam, ActiveDirectoryLightweightDirectoryService = Adam,
    }
}
