/*
 * Presents a user account with its contact, profile, Ts, logon and password properties. The
 * constructor asks the class factory for a user view over the object's cache and a domain view
 * over its domain's cache, then pairs the two in an AccountInformation helper. Most properties
 * read and write straight through the user view. The age, expired and status properties are
 * computed again from the current local time on every read, so two reads can differ.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsUserObject : SecurityPrincipalObject
    {
        /// <summary>
        /// User view over this object's cache, and the target of most property reads and writes.
        /// </summary>
        private readonly IUserClass _user;
        /// <summary>
        /// Domain view built from the domain cache rather than this object's cache; it feeds
        /// PasswordExpires and AccountInformation.
        /// </summary>
        private readonly IDomainDNSClass _domain;
        /// <summary>
        /// Combines the domain and user views for the expired and status properties, and is fixed
        /// at construction.
        /// </summary>
        private readonly AccountInformation _accountInfo;
        public ArsUserObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
            : base(objectCache, domainCache, classFactory, objectBuilder)
        {
            _user = classFactory.GetUser(objectCache);
            _domain = classFactory.GetDomainDNS(domainCache);
            // The helper is built last because it needs both views that were set just above.
            _accountInfo = new AccountInformation(_domain, _user);
        }

        protected IUserClass User
        {
            get { return _user; }
        }

        /// <summary>
        /// Each read-write property in this run passes its value to the user view unchanged, and no
        /// checking or formatting happens in this class.
        /// </summary>
        public string City
        {
            get { return User.City; }
            set { User.City = value; }
        }

        public string Company
        {
            get { return User.Company; }
            set { User.Company = value; }
        }

        public string Department
        {
            get { return User.Department; }
            set { User.Department = value; }
        }

        public string Email
        {
            get { return User.Email; }
            set { User.Email = value; }
        }

        public string Fax
        {
            get { return User.Fax; }
            set { User.Fax = value; }
        }

        public string FirstName
        {
            get { return User.FirstName; }
            set { User.FirstName = value; }
        }

        public string HomePhone
        {
            get { return User.HomePhone; }
            set { User.HomePhone = value; }
        }

        public string Initials
        {
            get { return User.Initials; }
            set { User.Initials = value; }
        }

        public string LastName
        {
            get { return User.LastName; }
            set { User.LastName = value; }
        }

        public string LogonName
        {
            // The logon name lives on the inherited SecurityPrincipal view, so this property and
            // SamAccountName read and write one value.
            get { return SecurityPrincipal.LogonName; }
            set { SecurityPrincipal.LogonName = value; }
        }

        public string Manager
        {
            // Manager has no setter, so it cannot be changed through this object.
            get { return User.Manager; }
        }

        public string MobilePhone
        {
            get { return User.MobilePhone; }
            set { User.MobilePhone = value; }
        }

        public string Office
        {
            get { return User.Office; }
            set { User.Office = value; }
        }

        public string Pager
        {
            get { return User.Pager; }
            set { User.Pager = value; }
        }

        public string PhoneNumber
        {
            get { return User.PhoneNumber; }
            set { User.PhoneNumber = value; }
        }

        public string PostalCode
        {
            get { return User.PostalCode; }
            set { User.PostalCode = value; }
        }

        public string PostOfficeBox
        {
            get { return User.PostOfficeBox; }
            set { User.PostOfficeBox = value; }
        }

        /// <summary>
        /// PrimaryGroupId is read-only here, an integer taken from the user view.
        /// </summary>
        public int PrimaryGroupId
        {
            get { return User.PrimaryGroupId; }
        }

        public string StateOrProvince
        {
            get { return User.StateOrProvince; }
            set { User.StateOrProvince = value; }
        }

        public string StreetAddress
        {
            get { return User.StreetAddress; }
            set { User.StreetAddress = value; }
        }

        public string Title
        {
            get { return User.Title; }
            set { User.Title = value; }
        }

        public string WebPage
        {
            // The web page is kept on the inherited Top view, not on the user view.
            get { return Top.WebPage; }
            set { Top.WebPage = value; }
        }

        public string HomeDirectory
        {
            get { return User.HomeDirectory; }
            set { User.HomeDirectory = value; }
        }

        public string HomeDrive
        {
            get { return User.HomeDrive; }
            set { User.HomeDrive = value; }
        }

        public string ProfilePath
        {
            get { return User.ProfilePath; }
            set { User.ProfilePath = value; }
        }

        public string LogonScript
        {
            get { return User.LogonScript; }
            set { User.LogonScript = value; }
        }

        /// <summary>
        /// UserPrincipalName is separate from LogonName, and setting one leaves the other alone in
        /// this class.
        /// </summary>
        public string UserPrincipalName
        {
            get { return User.UserPrincipalName; }
            set { User.UserPrincipalName = value; }
        }

        /// <summary>
        /// The Ts properties are all read and written through the user view, using that view's own
        /// types such as RemoteControlType and TimeSpan.
        /// </summary>
        public string TsProfilePath
        {
            get { return User.TsProfilePath; }
            set { User.TsProfilePath = value; }
        }

        public string TsHomeDirectory
        {
            get { return User.TsHomeDirectory; }
            set { User.TsHomeDirectory = value; }
        }

        public string TsHomeDrive
        {
            get { return User.TsHomeDrive; }
            set { User.TsHomeDrive = value; }
        }

        public bool TsAllowLogon
        {
            get { return User.TsAllowLogon; }
            set { User.TsAllowLogon = value; }
        }

        public RemoteControlType TsRemoteControl
        {
            get { return User.TsRemoteControl; }
            set { User.TsRemoteControl = value; }
        }

        /// <summary>
        /// The Ts time limits are plain TimeSpan values, not nullable, unlike the password ages
        /// below.
        /// </summary>
        public TimeSpan TsMaxDisconnectionTime
        {
            get { return User.TsMaxDisconnectionTime; }
            set { User.TsMaxDisconnectionTime = value; }
        }

        public TimeSpan TsMaxConnectionTime
        {
            get { return User.TsMaxConnectionTime; }
            set { User.TsMaxConnectionTime = value; }
        }

        public TimeSpan TsMaxIdleTime
        {
            get { return User.TsMaxIdleTime; }
            set { User.TsMaxIdleTime = value; }
        }

        public ReconnectionActionType TsReconnectionAction
        {
            get { return User.TsReconnectionAction; }
            set { User.TsReconnectionAction = value; }
        }

        public BrokenConnectionActionType TsBrokenConnectionAction
        {
            get { return User.TsBrokenConnectionAction; }
            set { User.TsBrokenConnectionAction = value; }
        }

        public bool TsConnectClientDrives
        {
            get { return User.TsConnectClientDrives; }
            set { User.TsConnectClientDrives = value; }
        }

        public bool TsConnectPrinterDrives
        {
            get { return User.TsConnectPrinterDrives; }
            set { User.TsConnectPrinterDrives = value; }
        }

        public bool TsDefaultToMainPrinter
        {
            get { return User.TsDefaultToMainPrinter; }
            set { User.TsDefaultToMainPrinter = value; }
        }

        public string TsWorkDirectory
        {
            get { return User.TsWorkDirectory; }
            set { User.TsWorkDirectory = value; }
        }

        public string TsInitialProgram
        {
            get { return User.TsInitialProgram; }
            set { User.TsInitialProgram = value; }
        }

        public DateTime? AccountExpires
        {
            // A null AccountExpires is passed to the user view as is, and what null means is
            // decided there.
            get { return User.AccountExpires; }
            set { User.AccountExpires = value; }
        }

        public DateTime? PasswordLastSet
        {
            // PasswordLastSet has no setter and can be null.
            get { return User.PasswordLastSet; }
        }

        public TimeSpan? PasswordAge
        {
            // The user view is given DateTime.Now, local time, as its reference point, so the
            // result changes from one read to the next.
            get { return User.GetPasswordAge(System.DateTime.Now); }
        }

        public DateTime? PasswordExpires
        {
            // The user view is handed the domain view it needs for this date, and no clock value
            // is passed here.
            get { return User.GetPasswordExpires(_domain); }
        }

        public DateTime? LastLogonTimestamp
        {
            // The three logon times are read-only and nullable.
            get { return User.LastLogonTimestamp; }
        }

        public DateTime? LastLogon
        {
            get { return User.LastLogon; }
        }

        public DateTime? LastLogoff
        {
            get { return User.LastLogoff; }
        }

        public bool AccountIsDisabled
        {
            get { return User.AccountIsDisabled; }
            // The account flags that have setters write through the user view; AccountIsLockedOut
            // has no setter and is read-only here.
            set { User.AccountIsDisabled = value; }
        }

        public bool AccountIsLockedOut
        {
            get { return User.AccountIsLockedOut; }
        }

        public bool PasswordNeverExpires
        {
            get { return User.PasswordNeverExpires; }
            set { User.PasswordNeverExpires = value; }
        }

        public bool UserMustChangePassword
        {
            get { return User.UserMustChangePassword; }
            set { User.UserMustChangePassword = value; }
        }

        public bool AccountIsExpired
        {
            // Each of these four properties asks AccountInformation with DateTime.Now, so an
            // account can read as not expired and then as expired a moment later if the limit
            // passes between reads.
            get { return _accountInfo.GetAccountExpired(System.DateTime.Now); }
        }

        public bool PasswordIsExpired
        {
            get { return _accountInfo.GetPasswordExpired(System.DateTime.Now); }
        }

        public string AccountExpirationStatus
        {
            // The two status properties return text from the helper rather than a flag.
            get { return _accountInfo.GetExpirationStatus(System.DateTime.Now); }
        }

        public string PasswordStatus
        {
            get { return _accountInfo.GetPasswordStatus(System.DateTime.Now); }
        }
    }
}
