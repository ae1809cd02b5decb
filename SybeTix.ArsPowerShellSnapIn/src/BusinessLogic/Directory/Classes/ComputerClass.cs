/*
 * Exposes a computer directory object's attributes as typed properties, each read through the
 * shared object cache from the base class. It derives the computer's role from the
 * userAccountControl flag bits. It resets the account by setting its password from the account
 * name.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class ComputerClass : CommonProperties, IComputerClass
    {
        /// <summary>
        /// Bit flags tested in the userAccountControl attribute value.
        /// </summary>
        private const int WorkStationTrustAccount = 0x1000;
        private const int ServerTrustAccount = 0x2000;

        public ComputerClass(IObjectCache cache, IMultiValueAttributeReader reader) : base(cache, reader)
        {
        }

        public ComputerRole ComputerRole
        {
            get 
            { 
                // If the cache returns null here, unboxing it to int throws.
                int value = (int) Cache.GetAttributeValue("userAccountControl");
                // The workstation bit is tested first, so a value with both bits set, such as
                // 0x3000, yields Member.
                if ((value & WorkStationTrustAccount) != 0)
                    return ComputerRole.Member;
                if ((value & ServerTrustAccount) != 0)
                    return ComputerRole.DomainController;
                return ComputerRole.Undefined;
            }
        }
        public string DNSHostName
        {
            get { return (string) Cache.GetAttributeValue("dNSHostName"); }
        }
        public string Location
        {
            get { return (string)Cache.GetAttributeValue("location"); }
        }
        public string OperatingSystem
        {
            get { return (string) Cache.GetAttributeValue("operatingSystem"); }
        }
        public string OperatingSystemVersion
        {
            get { return (string)Cache.GetAttributeValue("operatingSystemVersion"); }
        }
        public string OperataingSystemHotfix
        {
            get { return (string)Cache.GetAttributeValue("operatingSystemHotfix"); }
        }
        public string OperatingSystemServicePack
        {
            get { return (string)Cache.GetAttributeValue("operatingSystemServicePack"); }
        }

        public void ResetAccount()
        {
            var computerName = (string) Cache.GetAttributeValue("sAMAccountName");
            // The name is cut to its first 14 characters, and then a trailing '$' is dropped. For
            // example, "PC01$" becomes "PC01", and "WORKSTATION-0001$" becomes "WORKSTATION-00".
            var prefix = computerName.Length > 14 ? computerName.Substring(0, 14) : computerName;
            // The length check keeps an empty name from indexing past its start.
            if (prefix.Length > 0 && prefix[prefix.Length - 1] == '$')
            {
                prefix = prefix.Substring(0, prefix.Length - 1);
            }
            Cache.SetPassword(prefix);
        }
    }
}
