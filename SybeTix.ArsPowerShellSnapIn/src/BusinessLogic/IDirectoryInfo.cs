/*
 * Read-only facts about the connected directory: naming contexts, the default search base, the
 * NetBIOS domain name and the operation mode. It also looks up a forest's configuration DN from
 * that forest's DN.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

    public interface IDirectoryInfo
    {
        string ActiveDirectoryContainer { get; }
        string ConfigurationNamingContext { get; }
        string DefaultSearchContext { get; }
        string DomainNetbiosName { get; }
        string SchemaNamingContext { get; }
        string[] NamingContexts { get; }
        AdOperationMode DcOperationMode { get; }

        string GetForestConfigurationDN(string forestDN);
    }
}
