/*
 * Adds computer parameters to the property-cache base class. Each setter stores its value as an
 * explicit cache entry under a fixed attribute name, such as dNSHostName, location or
 * operatingSystem. Each getter reads that entry back from the cache. These values reach the
 * directory only through the base class's UpdateAttributes, so they are subject to the same
 * exclusion and inclusion filter as any other attribute.
 */
using System.DirectoryServices;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;

using SybeTix.ArsPowerShellSnapIn.Commands;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    public class ComputerBasedCmdlet : AdsiPropertyCacheBasedCmdlet
    {
        /// <summary>
        /// ValueFromPipelineByPropertyName together with the aliases lets a piped object with a
        /// DnsName or dNSHostName property bind here.
        /// </summary>
        [Parameter(ValueFromPipelineByPropertyName = true)]
        [Alias(new string[] { "dns", "dNSHostName" })]
        [ValidateNotNullOrEmpty]
        public string DnsName
        {
            get { return (string) GetPropertyValue("dNSHostName"); }
            set { SetPropertyValue("dNSHostName", value, true); }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [Alias(new string[] { "loc" })]
        [ValidateNotNullOrEmpty]
        public string Location
        {
            get { return (string) GetPropertyValue("location"); }
            set { SetPropertyValue("location", value, true); }
        }

        [Alias(new string[] { "mby" })]
        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        public string ManagedBy
        {
            get { return (string) GetPropertyValue("managedBy"); }
            set { SetPropertyValue("managedBy", value, true); }
        }
        /// <summary>
        /// Gets or sets the SAMAccountName property of the computer
        /// </summary>
        /// <value>The SAM account name.</value>
        [Alias(new string[] { "san", "ComputerName" })]
        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNull]
        public string SamAccountName
        {
            // Unlike the other parameters, ValidateNotNull lets an empty string through, and that
            // empty value is then stored as an explicit cache entry.
            get { return (string) GetPropertyValue("sAMAccountName"); }
            set { SetPropertyValue("sAMAccountName", value, true); }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(ValueFromPipelineByPropertyName = true)]
        [Alias(new string[] { "osn", "operatingSystem" })]
        public string OSName
        {
            // The alias matches the attribute name, so a piped object that carries operatingSystem
            // binds directly.
            get { return (string) GetPropertyValue("operatingSystem"); }
            set { SetPropertyValue("operatingSystem", value, true); }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        [Alias(new string[] { "osv", "operatingSystemVersion" })]
        public string OSVersion
        {
            get { return (string) GetPropertyValue("operatingSystemVersion"); }
            set { SetPropertyValue("operatingSystemVersion", value, true); }
        }

        [Parameter(ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        [Alias(new string[] { "oss", "operatingSystemServicePack" })]
        public string OSServicePack
        {
            get { return (string) GetPropertyValue("operatingSystemServicePack"); }
            set { SetPropertyValue("operatingSystemServicePack", value, true); }
        }
    }
}
