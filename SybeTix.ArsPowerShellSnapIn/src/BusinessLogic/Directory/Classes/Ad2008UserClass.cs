using System;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Represents a user class which provides access to the user object on Active Directory Domain
    /// Services with Windows 2008 functional level or higher.
    /// </summary>
    public class Ad2008UserClass : AdUserClass
    {
        public Ad2008UserClass(IObjectCache cache, IMultiValueAttributeReader reader, IClassFactory classFactory)
            : base(cache, reader, classFactory)
        {
        }

        #region IUserClass members
        /// <summary>
        /// Returns the date and time at which the user's password expires.
        /// If the user's password has been set to never expire, the method
        /// returns null.
        /// </summary>
        /// <param name="domain">The domain to which the user belongs.
        /// The password expiration policy is taken from the domain object.</param>
        /// <returns>The date and time at which the user's password expires,
        /// or null if the password has been set to never expire.</returns>
        public override DateTime? GetPasswordExpires(IDomainDNSClass domain)
        {
            // The domain argument is not used; the expiry comes from the computed attribute alone.
            // Both 0 and long.MaxValue give null. Any other value is a FILETIME that FromFileTime
            // converts to local time.
            long computedExpiry = (long)Cache.GetAttributeValue("msDS-UserPasswordExpiryTimeComputed");
            return ((computedExpiry == 0) || (computedExpiry == long.MaxValue)) ?
                (null as DateTime?) : DateTime.FromFileTime(computedExpiry);
        }
        #endregion
    }
}
