/*
 * Exposes one read-only string, DeprovisionReportXslt.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IEdsRequestStorageConfiguration
    {
        string DeprovisionReportXslt { get; }
    }
}
