/*
 * Defines the full user contract: identity and primary group, home and profile paths, Terminal
 * Services session settings, and account flags and timestamps. Most members are plain properties.
 * GetPasswordAge and GetPasswordExpires are methods that take the current time or the domain as
 * arguments, and Unlock is the only void action.
 */
using System;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    /// <summary>
    /// Repeats IPersonClass and ICommonProperties, which IOrganizationalPersonClass already brings
    /// in; C# treats each as one base, so nothing is implemented twice.
    /// </summary>
    public interface IUserClass : IOrganizationalPersonClass, IPersonClass, ICommonProperties
    {
        SecurityIdentifier CreatorSid { get; }

        int PrimaryGroupId { get; }

        SecurityIdentifier PrimaryGroupSid { get; }

        string HomeDirectory { get; set; }

        string HomeDrive { get; set; }

        string ProfilePath { get; set; }

        string LogonScript { get; set; }

        string UserPrincipalName { get; set; }
        
        // Terminal Services
        string TsProfilePath { get; set; }

        string TsHomeDirectory { get; set; }

        string TsHomeDrive { get; set; }

        bool TsAllowLogon { get; set; }
        
        RemoteControlType TsRemoteControl { get; set; }
        
        /// <summary>
        /// Terminal Services time limits are non-nullable TimeSpan values, unlike the nullable
        /// account dates further down.
        /// </summary>
        TimeSpan TsMaxDisconnectionTime { get; set; }
        
        TimeSpan TsMaxConnectionTime { get; set; }
        
        TimeSpan TsMaxIdleTime { get; set; }
        
        ReconnectionActionType TsReconnectionAction { get; set; }
        
        BrokenConnectionActionType TsBrokenConnectionAction { get; set; }
        
        bool TsConnectClientDrives { get; set; }
        
        bool TsConnectPrinterDrives { get; set; }
        
        bool TsDefaultToMainPrinter { get; set; }
        
        string TsWorkDirectory { get; set; }
        
        string TsInitialProgram { get; set; }

        // Account flags
        DateTime? AccountExpires { get; set; }

        DateTime? PasswordLastSet { get; }

        /// <summary>
        /// The reference time comes in as an argument; the nullable result must be checked before
        /// use.
        /// </summary>
        TimeSpan? GetPasswordAge(DateTime now);

        /// <summary>
        /// Needs the domain object as input and returns a nullable date.
        /// </summary>
        DateTime? GetPasswordExpires(IDomainDNSClass domain);

        DateTime? LastLogon { get; }

        DateTime? LastLogonTimestamp { get; }

        DateTime? LastLogoff { get; }

        bool AccountIsDisabled { get; set; }

        /// <summary>
        /// Lockout state is read-only here; Unlock is the member this contract offers to change it.
        /// </summary>
        bool AccountIsLockedOut { get; }

        bool PasswordNeverExpires { get; set; }

        bool UserMustChangePassword { get; set; }

        void Unlock();
    }
}
