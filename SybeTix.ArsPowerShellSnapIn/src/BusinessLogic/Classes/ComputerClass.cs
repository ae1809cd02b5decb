/*
 * Exposes a computer object's directory attributes as read-only properties. Each property reads
 * one value from the object cache held by the base class and casts it. Only the role property
 * derives a value, by testing bits of the account-control flags. No property here writes back or
 * uses the multi-value reader.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public class ComputerClass : CommonProperties, IComputerClass
    {
        #region Implementation of IComputerClass

        public ComputerClass(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {
        }

        /// <summary>
        ///     Computer's role.
        /// </summary>
        public ComputerRole ComputerRole
        {
            get
            {
                // Unboxing to int means a missing (null) attribute throws rather than falling
                // through to Undefined.
                var controlFlags = (int) Cache.GetAttributeValue("userAccountControl");
                // The 0x1000 bit is tested first, so a value with both bits, such as 0x3000,
                // reports Member. 0x2000 alone reports DomainController, and a value with neither
                // bit, such as 0x200, reports Undefined.
                if ((controlFlags & 0x1000) != 0)
                    return ComputerRole.Member;
                if ((controlFlags & 0x2000) != 0)
                    return ComputerRole.DomainController;
                return ComputerRole.Undefined;
            }
        }

        /// <summary>
        ///     Computer's DNS name.
        /// </summary>
        public string DNSHostName
        {
            get { return (string) Cache.GetAttributeValue("dNSHostName"); }
        }

        /// <summary>
        ///     Computer's location.
        /// </summary>
        public string Location
        {
            get { return (string) Cache.GetAttributeValue("location"); }
        }

        /// <summary>
        ///     Computer's operating system.
        /// </summary>
        public string OperatingSystem
        {
            get { return (string) Cache.GetAttributeValue("operatingSystem"); }
        }

        /// <summary>
        ///     Computer's operating system version.
        /// </summary>
        public string OperatingSystemVersion
        {
            get { return (string) Cache.GetAttributeValue("operatingSystemVersion"); }
        }

        /// <summary>
        ///     Computer's operating system hotfix.
        /// </summary>
        public string OperataingSystemHotfix
        {
            get { return (string) Cache.GetAttributeValue("operatingSystemHotfix"); }
        }

        /// <summary>
        ///     Computer's operating system service pack.
        /// </summary>
        public string OperatingSystemServicePack
        {
            get { return (string) Cache.GetAttributeValue("operatingSystemServicePack"); }
        }

        #endregion
    }
}
