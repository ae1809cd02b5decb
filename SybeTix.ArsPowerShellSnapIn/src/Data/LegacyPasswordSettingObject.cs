using System;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Password settings object wrapper. It reads the msDS- policy attributes and edits the list of
    /// groups and users the object applies to.
    /// </summary>
    public class LegacyPasswordSettingObject : PsoAdsiConnection
    {
        internal LegacyPasswordSettingObject( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }

        public static string[] DefaultOutputAttributes
        {
            get
            {
                return SnapinSettings.DefaultOutputPropertiesForPasswordSettingsObject;
            }
        }

        /// <summary>
        /// The groups and users to which the PSO applies
        /// </summary>
        public string[] AppliesTo
        {
            get
            {
                return QConvert.ToStringArray( GetAttributeValue( "msDS-PSOAppliesTo" ) );
            }
        }

        /// <summary>
        /// Duration of lockout in TimeSpan format. Setting value to TimeSpan.Zero enables the administrator
        /// option, "Account locked out until administrator unlocks it"
        /// </summary>
        public TimeSpan LockoutDuration
        {
            get
            {
                // All four interval properties use the same conversion with the flag set to true,
                // so a change to one should be made to all of them.
                return LargeIntegerUtility.GetTimeSpanFromObject( GetAttributeValue( "msDS-LockoutDuration" ), true );
            }
        }

        /// <summary>
        /// The number of bad password attempts allowed before locking out the user account. 
        /// Set to 0 for option "Account will not be locked out"
        /// </summary>
        public int LockoutThreshold
        {
            get
            {
                // Unboxed directly as int. A null value here makes the cast throw rather than
                // returning a default.
                return (int)GetAttributeValue( "msDS-LockoutThreshold" );
            }
        }

        /// <summary>
        /// Maximum password age expressed as a TimeSpan. 
        /// Setting value to TimeSpan.Zero disables the option "Password never expires"
        /// </summary>
        public TimeSpan MaximumPasswordAge
        {
            get
            {
                return LargeIntegerUtility.GetTimeSpanFromObject( GetAttributeValue( "msDS-MaximumPasswordAge" ), true );
            }
        }

        /// <summary>
        /// Minimum password age expressed as a TimeSpan. 
        /// Setting value to TimeSpan expires to zero sets option "User can change password immediately"
        /// </summary>
        public TimeSpan MinimumPasswordAge
        {
            get
            {
                return LargeIntegerUtility.GetTimeSpanFromObject( GetAttributeValue( "msDS-MinimumPasswordAge" ), true );
            }
        }

        /// <summary>
        /// Minimum number of characters required for a valid password
        /// Setting value to zero sets option "No password required"
        /// </summary>
        public int MinimumPasswordLength
        {
            get
            {
                return (int)GetAttributeValue( "msDS-MinimumPasswordLength" );
            }
        }

        /// <summary>
        /// Value of true enforces password complexity rules
        /// </summary>
        public bool PasswordComplexityEnabled
        {
            get
            {
                // The msDS- boolean attributes come back boxed as bool and are unboxed directly.
                return (bool)GetAttributeValue( "msDS-PasswordComplexityEnabled" );
            }
        }

        /// <summary>
        /// Number of unique new passwords users must enter before reusing an old password
        /// </summary>
        public int PasswordHistoryLength
        {
            get
            {
                return (int)GetAttributeValue( "msDS-PasswordHistoryLength" );
            }
        }

        /// <summary>
        /// The precedence of the PSO relative to other PSOs. 
        /// Lower values have a higher precedence, e.g. PSO A with precedence 1, has higher precedence than PSO B with precedence 2
        /// </summary>
        public int Precedence
        {
            get
            {
                return (int)GetAttributeValue( "msDS-PasswordSettingsPrecedence" );
            }
        }

        /// <summary>
        /// Time span before resetting the account lockout count, in TimeSpan format
        /// </summary>
        public TimeSpan ResetLockoutCounterAfter
        {
            get
            {
                return LargeIntegerUtility.GetTimeSpanFromObject( GetAttributeValue( "msDS-LockoutObservationWindow" ), true );
            }
        }

        /// <summary>
        /// Value of true enables reversible password encryption. 
        /// Value of false, the default value, disables reversible password encryption.
        /// </summary>
        public bool ReversibleEncryptionEnabled
        {
            get
            {
                return (bool)GetAttributeValue( "msDS-PasswordReversibleEncryptionEnabled" );
            }
        }

        public void AddApplyTo( LegacyDirectoryObject applyTo )
        {
            // This changes the DirectoryEntry property cache. The value reaches the directory only
            // when the entry's changes are committed.
            DirectoryEntry.Properties[ "msDS-PSOAppliesTo" ].Add( applyTo.DN );
        }

        public void RemoveApplyTo( LegacyDirectoryObject applyTo )
        {
            // Unlike group membership, which uses PutEx, removal goes through
            // DirectoryEntry.Properties. The change is therefore staged in the entry's cache until
            // it is committed.
            DirectoryEntry.Properties[ "msDS-PSOAppliesTo" ].Remove( applyTo.DN );
        }
    }
}
