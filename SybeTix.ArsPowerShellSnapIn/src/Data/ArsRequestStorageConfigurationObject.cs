/*
 * Exposes one stylesheet attribute of a configuration object. On every read the directory entry is
 * first asked to refresh that single attribute, and the value is then returned as a string, so
 * each call goes back to the directory.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsRequestStorageConfigurationObject : LegacyDirectoryObject
    {
        public ArsRequestStorageConfigurationObject( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }

        public string DeprovisionReportXslt
        {
            get
            {
                DirectoryEntry.RefreshCache( new string[] { "edsvaDeprovisioningReportXsltStylesheet" } );

                return (string)GetAttributeValue( "edsvaDeprovisioningReportXsltStylesheet" );
            }
        }
    }
}
