using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Represents a user object on AD LDS.
    /// </summary>
    public class AdamUserClass : UserClass
    {
        /// <summary>
        /// AD LDS keeps disabled, locked-out and password-never-expires as separate boolean
        /// attributes, so no flag masking is needed here. Each (bool) unboxing cast throws if the
        /// attribute value is null.
        /// </summary>
        public AdamUserClass(IObjectCache cache, IMultiValueAttributeReader reader, IClassFactory classFactory)
            : base(cache, reader, classFactory)
        {
        }

        #region IUserClass members
        /// <summary>
        /// Gets or sets a value indicating whether the user's account is disabled.
        /// </summary>
        public override bool AccountIsDisabled
        {
            get
            {
                return (bool)Cache.GetAttributeValue("msDS-UserAccountDisabled");
            }
            set
            {
                Cache.SetAttributeValue("msDS-UserAccountDisabled", value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the user's account is locked out.
        /// </summary>
        public override bool AccountIsLockedOut
        {
            get
            {
                return (bool)Cache.GetAttributeValue("ms-DS-UserAccountAutoLocked");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user's password never expires.
        /// </summary>
        public override bool PasswordNeverExpires
        {
            get
            {
                return (bool)Cache.GetAttributeValue("msDS-UserDontExpirePassword");
            }
            set
            {
                Cache.SetAttributeValue("msDS-UserDontExpirePassword", value);
            }
        }

        /// <summary>
        /// Unlocks the user's account.
        /// </summary>
        public override void Unlock()
        {
            // Unlock resets lockoutTime; the attribute that AccountIsLockedOut reads is computed from it.
            Cache.SetAttributeValue("lockoutTime", 0);
        }
        #endregion
    }
}
