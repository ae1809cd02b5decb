using System;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// User view over the object cache. Properties that throw NotImplementedException here are
    /// virtual so derived classes can supply them.
    /// </summary>
    public class UserClass : OrganizationalPersonClass, IUserClass
    {
        private readonly IClassFactory _classFactory;

        public UserClass(IObjectCache cache, IMultiValueAttributeReader reader, IClassFactory classFactory)
            : base(cache, reader)
        {
            _classFactory = classFactory;
        }

        /// <summary>
        /// Gets the security identifier of the creator of the object.
        /// </summary>
        /// <value>The creator SID.</value>
        public SecurityIdentifier CreatorSid
        {
            get
            {
                var value = Cache.GetAttributeValue("mS-DS-CreatorSID") as byte[];
                // A missing creator SID gives null. Otherwise the bytes are parsed from offset 0.
                return value == null ? null : new SecurityIdentifier(value, 0);
            }
        }

        /// <summary>
        /// Gets or sets the network path to the user's home directory. The home directory is a folder that is available to the user on logon.
        /// </summary>
        /// <value>The home directory network path.</value>
        public string HomeDirectory
        {
            get
            {
                return Cache.GetAttributeValue("homeDirectory") as string;
            }
            set
            {
                Cache.SetAttributeValue("homeDirectory", value);
            }
        }

        /// <summary>
        /// Gets or sets the local path of the user's home directory.
        /// </summary>
        /// <value>The local path, to be expanded into the user's home directory once the directory is shared.</value>
        /// <remarks>
        /// <para>The <see cref="HomeDrive"/> and <see cref="HomeDirectory"/> properties must be specified at the same time.</para>
        /// </remarks>
        public string HomeDrive
        {
            get
            {
                return Cache.GetAttributeValue("homeDrive") as string;
            }
            set
            {
                Cache.SetAttributeValue("homeDrive", value);
            }
        }

        /// <summary>
        /// Gets or sets the fully qualified path of the user profile.
        /// </summary>
        /// <value>The fully qualified path of the user profile.</value>
        public string ProfilePath
        {
            get
            {
                return Cache.GetAttributeValue("profilePath") as string;
            }
            set
            {
                Cache.SetAttributeValue("profilePath", value);
            }
        }

        /// <summary>
        /// Gets or sets the path of logon script, if any.
        /// </summary>
        /// <value>The path of the logon script.</value>
        public string LogonScript
        {
            get
            {
                return Cache.GetAttributeValue("scriptPath") as string;
            }
            set
            {
                Cache.SetAttributeValue("scriptPath", value);
            }
        }

        /// <summary>
        /// Gets or sets the Internet-style login name for the user.
        /// </summary>
        /// <value>The User Principal Name.</value>
        public string UserPrincipalName
        {
            get
            {
                return Cache.GetAttributeValue("userPrincipalName") as string;
            }
            set
            {
                Cache.SetAttributeValue("userPrincipalName", value);
            }
        }

        public virtual string TsProfilePath
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual string TsHomeDirectory
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual string TsHomeDrive
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual bool TsAllowLogon
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual RemoteControlType TsRemoteControl
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual TimeSpan TsMaxDisconnectionTime
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual TimeSpan TsMaxConnectionTime
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual TimeSpan TsMaxIdleTime
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual ReconnectionActionType TsReconnectionAction
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual BrokenConnectionActionType TsBrokenConnectionAction
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual bool TsConnectClientDrives
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual bool TsConnectPrinterDrives
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual bool TsDefaultToMainPrinter
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual string TsWorkDirectory
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public virtual string TsInitialProgram
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets date and time the account is to expire.
        /// </summary>
        /// <value><b>DateTime</b> indicating date and time the account is to expire. A null means the account do not expire.</value>
        /// <remarks>
        /// <para>Setting the value of the <b>AccountExpires</b> property sets the date and time after which the account can no longer be used.</para>
        /// </remarks>
        public virtual DateTime? AccountExpires
        {
            get
            {
                object value = Cache.GetAttributeValue("accountExpires");
                if (value == null)
                {
                    return null;
                }

                // The cast assumes the cache stores this value as a long. A boxed value of another
                // type throws InvalidCastException.
                long ticks = (long)value;

                // Both 0 and Int64.MaxValue mean "never expires", so both map to null.
                if (ticks == 0 || ticks == Int64.MaxValue)
                {
                    return null;
                }

                // FromFileTime converts to local time, while the setter stores UTC file time. A
                // round trip therefore keeps the instant, not the wall-clock value.
                return DateTime.FromFileTime(ticks);
            }
            set
            {
                // Null is written as 0, which the getter reads back as "never expires". A local
                // DateTime is shifted to UTC by ToFileTimeUtc.
                long ticks = (value == null) ? 0 : value.Value.ToFileTimeUtc();
                Cache.SetAttributeValue("accountExpires", ticks);
            }
        }

        /// <summary>
        /// Gets the date and time the password was last changed. 
        /// </summary> 
        /// <value>
        /// <b>DateTime</b> indicating date and time the password was last changed. A null means the password has not been set.
        /// </value>
        public virtual DateTime? PasswordLastSet
        {
            get
            {
                object value = Cache.GetAttributeValue("pwdLastSet");
                if (value == null)
                {
                    return null;
                }

                long ticks = (long)value;
                // A value of 0 means the password must be changed at next logon. It is reported as
                // null, the same as "not set".
                if (ticks == 0)
                {
                    return null;
                }

                return DateTime.FromFileTime(ticks);
            }
        }

        /// <summary>
        /// Retrieves the number of days that have passed since the password was changed.
        /// </summary>
        /// <returns>A <see cref="TimeSpan"/> indicating the number of days since the password was changed or null if the password has not been set.</returns>
        public virtual TimeSpan? GetPasswordAge(DateTime now)
        {
            DateTime? passwordLastSet = this.PasswordLastSet;
            if (!passwordLastSet.HasValue)
            {
                return null;
            }

            // Both operands are local times, because PasswordLastSet uses FromFileTime. Pass a
            // local "now", for example DateTime.Now; a UTC value skews the age by the offset.
            return now - passwordLastSet;
        }

        /// <summary>
        /// Retrieves the date the password for this account is scheduled to expire.
        /// </summary>
        /// <param name="domain">The domain in which the account is.</param>
        /// <returns>A <see cref="DateTime"/> indicating the date the password is scheduled to expire.</returns>
        public virtual DateTime? GetPasswordExpires(IDomainDNSClass domain)
        {
            // Every missing input leads to null rather than an exception. The checks run in order:
            // domain, maximum age, never-expires flag, then last-set time.
            if (domain == null)
            {
                return null;
            }

            TimeSpan? maxPasswordAge = domain.MaximumPasswordAge;
            if (maxPasswordAge == null)
            {
                return null;
            }

            // PasswordNeverExpires is read only after the domain checks, so a domain without a
            // maximum age returns before that property is touched.
            if (this.PasswordNeverExpires)
            {
                return null;
            }

            DateTime? passwordLastSet = this.PasswordLastSet;
            if (!passwordLastSet.HasValue)
            {
                return null;
            }

            // Example: last set 1 March with a maximum age of 42 days gives 12 April, at the same
            // time of day.
            return (this.PasswordLastSet + domain.MaximumPasswordAge);
        }

        /// <summary>
        /// Gets the date and time this user logged on to their domain.
        /// </summary>
        /// <value>The user's last logon time.</value>
        public virtual DateTime? LastLogon
        {
            get
            {
                object value = Cache.GetAttributeValue("lastLogon");
                if (value == null)
                {
                    return null;
                }

                // lastLogon is not replicated between controllers, so the value reflects only the
                // controller the cache was read from.
                long ticks = (long)value;
                if (ticks == 0)
                {
                    return null;
                }

                return DateTime.FromFileTime(ticks);
            }
        }

        /// <summary>
        /// Gets the date and time this user logged on to their domain as
        /// replicated between domain controllers.
        /// </summary>
        /// <value>The user's last logon time as replicated.</value>
        /// <remarks>
        /// <para>
        /// The <b>lastLogonTimestamp</b> attribute was introduced in Windows Server 2003.
        /// Active Directory does not replicate this attribute when its value changes.
        /// Windows uses other methods to ensure that the attribute is replicated at intervals based on the tombstone lifetime minus 5 days.
        /// </para>
        /// </remarks>
        public virtual DateTime? LastLogonTimestamp
        {
            get
            {
                object value = Cache.GetAttributeValue("lastLogonTimestamp");
                if (value == null)
                {
                    return null;
                }

                long ticks = (long)value;
                if (ticks == 0)
                {
                    return null;
                }

                return DateTime.FromFileTime(ticks);
            }
        }

        /// <summary>
        /// Gets the date and time this user logged off their domain.
        /// </summary>
        /// <value>The user's last logoff time.</value>
        public virtual DateTime? LastLogoff
        {
            get
            {
                object value = Cache.GetAttributeValue("lastLogoff");
                if (value == null)
                {
                    return null;
                }

                long ticks = (long)value;
                if (ticks == 0)
                {
                    return null;
                }

                return DateTime.FromFileTime(ticks);
            }
        }

        /// <summary>
        /// Gets or sets if the account is disabled.
        /// </summary>
        /// <value>A <b>bool</b> indicating whether the account is disabled.</value>
        public virtual bool AccountIsDisabled
        {
            get { throw new NotImplementedException();}
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets whether the account is locked out.
        /// </summary>
        /// <value>A <b>bool</b> indicating whether the account is locked out.</value>
        public virtual bool AccountIsLockedOut
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets whether the password never expires.
        /// </summary>
        /// <value>A <b>bool</b> indicating whether the password never expires.</value>
        public virtual bool PasswordNeverExpires
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Gets or sets whether the user must change their password at the next logon.
        /// </summary>
        /// <value>A <b>bool</b> indicating whether the user must change their password at the next logon.</value>
        public bool UserMustChangePassword
        {
            get
            {
                // This casts without a null check, unlike PasswordLastSet, so a missing pwdLastSet
                // makes it throw.
                long value = (long)Cache.GetAttributeValue("pwdLastSet");
                return value == 0;
            }
            set
            {
                // 0 forces a change at next logon. -1 is written for false instead of a date; the
                // shown code gives no further meaning for it.
                long ticks = value ? 0 : -1;
                Cache.SetAttributeValue("pwdLastSet",ticks);
            } 
        }

        /// <summary>
        /// Gets or sets whether the computer is trusted for kerberos delegation.
        /// </summary>
        /// <value>A <b>bool</b> indicating whether the computer is trusted for kerberos delegation.</value>
        public virtual bool TrustedForDelegation
        {
            get
            {
                // The read-modify-write changes only the delegation bit and leaves the other
                // account control flags as they were. A missing attribute makes the cast throw.
                int valueUac = (int) Cache.GetAttributeValue("userAccountControl");

                return (valueUac & (int) AccountControlFlags.ADS_UF_TRUSTED_FOR_DELEGATION) != 0;
            }
            set
            {
                int valueUac = (int) Cache.GetAttributeValue("userAccountControl");

                if (value)
                {
                    valueUac |= (int) AccountControlFlags.ADS_UF_TRUSTED_FOR_DELEGATION;
                }
                else
                {
                    valueUac &= ~(int) AccountControlFlags.ADS_UF_TRUSTED_FOR_DELEGATION;
                }

                Cache.SetAttributeValue("userAccountControl", valueUac);
            }
        }

        /// <summary>
        /// Gets the relative ID (RID) of the primary group of the object.
        /// This property does not apply to a msDS-ResourcePropertyList or a groupPolicyContainer object class.
        /// </summary>
        /// <value>The RID of the primary group of the object</value>
        /// <remarks>
        /// <para>
        /// Always set this property to a value corresponding to an existing group RID. If a group with this RID is deleted, the account is orphaned.
        /// The SID of primary group could be used to disguise the account in some queries.
        /// </para>
        /// </remarks>
        public int PrimaryGroupId
        {
            get
            {
                object value = Cache.GetAttributeValue("primaryGroupId");
                // 0 stands for "unknown". PrimaryGroupSid relies on this value to return null.
                if (value == null) 
                    return 0;
                return (int)value;
            }
        }

        /// <summary>
        /// Gets the SID of the primary group of the object.
        /// <para>
        /// This property does not apply to a msDS-ResourcePropertyList or a groupPolicyContainer object class.
        /// </para>
        /// </summary>
        /// <value>The SID of the primary group of the object</value>
        /// <remarks>
        /// <para>
        /// Always set this property to a value corresponding to an existing group SID. If a group with this SID is deleted, the account is orphaned.
        /// This property can disguise the account in some queries (i.e. the query of account members of the group).
        /// </para>
        /// </remarks>
        public SecurityIdentifier PrimaryGroupSid
        {
            get
            {
                if (PrimaryGroupId == 0)
                    return null;

                // The principal wrapper is created over the same cache only to read this object's
                // own SID.
                var securityPrincipal = _classFactory.GetSecurityPrincipal(Cache);
                var objectSid = securityPrincipal.Sid;
                // The domain part of the object's SID is joined with the group RID. For example,
                // domain S-1-5-21-1-2-3 and RID 513 give S-1-5-21-1-2-3-513.
                return objectSid == null ? null : new SecurityIdentifier(objectSid.AccountDomainSid + "-" + PrimaryGroupId);
            }
        }

        public virtual string DeprovisionReportXml
        {
            get { throw new NotImplementedException(); }
        }

        public virtual UserDeprovisionStatus DeprovisionStatus
        {
            get { throw new NotImplementedException(); }
        }

        #region Unlocking modes
        /// <summary>
        /// Unlocks this account. 
        /// </summary>
        /// <exception cref="InvalidOperationException"> Account is already unlocked, or is not a member of an Active Directory domain.</exception>
        public virtual void Unlock()
        {
            throw new NotImplementedException();
        }
        #endregion

        /// <summary>
        /// Sets the password for this account and no other authentication means (certificates, card logon, etc)
        /// </summary>
        /// <param name="password">The password to use.</param>
        public virtual void SetPassword(string password)
        {
            // The password is handed to the cache along with the other pending changes. Nothing is
            // checked here.
            Cache.SetPassword(password);
        }
    }
}
