/*
 * Declares reconnection and deprovision enums and the user interface, which adds account, profile,
 * remote session and password state to IOrganizationalPersonClass. Most members are settable;
 * password age and expiry are methods that take the current time or the domain, and Unlock and
 * SetPassword act on the account.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Actions;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public enum ReconnectionActionType
    {
        AnyComputer = 0,
        OriginalComputerOnly = 1
    }

    /// <summary>
    /// NotDeprovisioned is 0, so it is also the default value of UserDeprovisionStatus.
    /// </summary>
    public enum UserDeprovisionStatus
    {
        NotDeprovisioned = 0,
        DeprovisionSucceeded = 1,
        DeprovisionFailed = 2
    }

    public interface IUserClass :
        IOrganizationalPersonClass, IPersonClass, ICommonProperties
    {
        SecurityIdentifier CreatorSid { get; }
        int PrimaryGroupId { get; }
        SecurityIdentifier PrimaryGroupSid { get; }

        string HomeDirectory { get; set; }
        string HomeDrive { get; set; }
        string ProfilePath { get; set; }
        string LogonScript { get; set; }
        string UserPrincipalName { get; set; }
        string TsProfilePath { get; set; }
        string TsHomeDirectory { get; set; }
        string TsHomeDrive { get; set; }
        bool TsAllowLogon { get; set; }
        RemoteControlType TsRemoteControl { get; set; }
        /// <summary>
        /// The session time limits are non-nullable TimeSpan values, while AccountExpires below is
        /// DateTime? and can be null.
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
        DateTime? AccountExpires { get; set; }

        DateTime? PasswordLastSet { get; }

        /// <summary>
        /// The current time is passed in as now, and the result is TimeSpan?, so it can be null.
        /// </summary>
        TimeSpan? GetPasswordAge(DateTime now);

        /// <summary>
        /// Takes the IDomainDNSClass, which carries MaximumPasswordAge and the other domain
        /// password policy, and returns a DateTime? that can be null.
        /// </summary>
        DateTime? GetPasswordExpires(IDomainDNSClass domain);

        DateTime? LastLogon { get; }
        DateTime? LastLogonTimestamp { get; }
        DateTime? LastLogoff { get; }

        bool AccountIsDisabled { get; set; }
        bool AccountIsLockedOut { get; }
        bool PasswordNeverExpires { get; set; }
        bool UserMustChangePassword { get; set; }
        bool TrustedForDelegation { get; set; }

        string DeprovisionReportXml { get; }
        UserDeprovisionStatus DeprovisionStatus { get; }

        void Unlock();
        void SetPassword(string password);
    }
}
