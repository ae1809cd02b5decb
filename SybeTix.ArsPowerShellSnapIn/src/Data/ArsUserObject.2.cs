/*
 * Presents a user directory object as a set of read-write and read-only properties for output.
 * Almost every property forwards to the user view built over the object's cache. The logon name
 * goes through the base class's security principal view, and the web page through its Top view.
 * Password and account status values are worked out on each read from the current time, the user
 * view and the domain-wide view, with nothing cached between reads.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services; 
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes; 

using System; 

namespace SybeTix.ArsPowerShellSnapIn.Data 
{ 
    /// <summary>
    /// User output object; the domain view supplies domain-wide settings needed to work out
    /// password expiry and status.
    /// </summary>
    public class ArsUserObject : SecurityPrincipalObject 
    { 
        /// <summary>
        /// The user view over the object cache; every user-specific property reads and writes
        /// through it.
        /// </summary>
        private readonly IUserClass _user;
        /// <summary>
        /// View over the domain's cache. It is used for password expiry, which depends on
        /// domain-wide settings, and it feeds the account information.
        /// </summary>
        private readonly IDomainDNSClass _domain; 
        /// <summary>
        /// Holds the domain and user views together to answer the expiry and status questions; it
        /// is created once, in the constructor.
        /// </summary>
        private readonly AccountInformation _accountInfo; 

        /// <summary>
        /// The base constructor runs first with both caches and the same factory; this body then
        /// builds the user and domain views from the same caches.
        /// </summary>
        public ArsUserObject(IObjectCache objectCache, IObjectCache domainCache, IClassFactory classFactory, IOutputObjectBuilder objectBuilder) 
            : base(objectCache, domainCache, classFactory, objectBuilder) 
        { 
            _user = classFactory.GetUser(objectCache);
            _domain = classFactory.GetDomainDNS(domainCache); 
            // Account information is built once over the domain and user views, so later edits to
            // the user show up when it is next queried.
            _accountInfo = new AccountInformation(_domain, _user); 
        } 

        /// <summary>
        /// Protected so that subclasses reach the same user view rather than building another one
        /// from the cache.
        /// </summary>
        protected IUserClass User { get { return _user; } } 

        /// <summary>
        /// Each settable string property below passes the value straight to the user view with no
        /// checks of its own, so null or empty strings go through as given.
        /// </summary>
        public string City
        { 
            set { User.City = value; }
            get { return User.City; } 
        } 

        public string Company 
        { 
            set { User.Company = value; } 
            get { return User.Company; } 
        } 

        public string Department 
        { 
            set { User.Department = value; }
            get { return User.Department; } 
        } 

        public string Email 
        { 
            set { User.Email = value; } 
            get { return User.Email; } 
        } 

        public string Fax
        { 
            set { User.Fax = value; } 
            get { return User.Fax; } 
        } 

        public string FirstName 
        { 
            set { User.FirstName = value; } 
            get { return User.FirstName; } 
        } 

        public string HomePhone 
        { 
            set { User.HomePhone = value; }
            get { return User.HomePhone; } 
        } 

        public string Initials 
        { 
            set { User.Initials = value; }
            get { return User.Initials; } 
        } 

        public string LastName 
        { 
            set { User.LastName = value; } 
            get { return User.LastName; } 
        } 

        /// <summary>
        /// The logon name belongs to the base class's security principal view, not the user view.
        /// </summary>
        public string LogonName 
        { 
            set { SecurityPrincipal.LogonName = value; } 
            get { return SecurityPrincipal.LogonName; } 
        }

        /// <summary>
        /// Read-only here: with no setter, the manager cannot be changed through this object.
        /// </summary>
        public string Manager 
        { 
            get { return User.Manager; } 
        } 

        public string MobilePhone 
        { 
            set { User.MobilePhone = value; } 
            get { return User.MobilePhone; } 
        } 

        public string Office 
        { 
            set { User.Office = value; } 
            get { return User.Office; } 
        } 

        public string Pager 
        { 
            set { User.Pager = value; } 
            get { return User.Pager; } 
        } 

        public string PhoneNumber 
        { 
            set { User.PhoneNumber = value; } 
            get { return User.PhoneNumber; } 
        } 

        public string PostalCode 
        {             
            set { User.PostalCode = value; } 
            get { return User.PostalCode; } 
        } 

        public string PostOfficeBox 
        { 
            set { User.PostOfficeBox = value; } 
            get { return User.PostOfficeBox; } 
        } 

        /// <summary>
        /// Read-only; the primary group is given by its numeric identifier.
        /// </summary>
        public int PrimaryGroupId 
        { 
            get { return User.PrimaryGroupId; } 
        } 

        public string StateOrProvince 
        { 
            set { User.StateOrProvince = value; } 
            get { return User.StateOrProvince; } 
        } 

        public string StreetAddress 
        { 
            set { User.StreetAddress = value; } 
            get { return User.StreetAddress; } 
        } 

        public string Title 
        { 
            set { User.Title = value; } 
            get { return User.Title; } 
        } 

        public string WebPage 
        { 
            // Unlike the other settable fields, the web page is stored through the Top class
            // rather than the User class.
            set { Top.WebPage = value; } 
            get { return Top.WebPage; } 
        } 

        public string HomeDirectory 
        { 
            set { User.HomeDirectory = value; } 
            get { return User.HomeDirectory; } 
        }

        public string HomeDrive 
        { 
            set { User.HomeDrive = value; } 
            get { return User.HomeDrive; } 
        }

        public string ProfilePath 
        { 
            set { User.ProfilePath = value; } 
            get { return User.ProfilePath; } 
        } 

        public string LogonScript 
        { 
            set { User.LogonScript = value; } 
            get { return User.LogonScript; } 
        } 

        public string UserPrincipalName 
        { 
            set { User.UserPrincipalName = value; } 
            get { return User.UserPrincipalName; } 
        } 

        /// <summary>
        /// The Ts properties from here on are plain pass-throughs to the user view, with the same
        /// types it uses, including its enumerations and TimeSpan values.
        /// </summary>
        public string TsProfilePath 
        { 
            set { User.TsProfilePath = value; } 
            get { return User.TsProfilePath; } 
        } 

        public string TsHomeDirectory 
        { 
            set { User.TsHomeDirectory = value; } 
            get { return User.TsHomeDirectory; } 
        } 

        public string TsHomeDrive 
        { 
            set { User.TsHomeDrive = value; } 
            get { return User.TsHomeDrive; } 
        } 

        public bool TsAllowLogon 
        { 
            set { User.TsAllowLogon = value; } 
            get { return User.TsAllowLogon; } 
        } 

        public RemoteControlType TsRemoteControl 
        { 
            set { User.TsRemoteControl = value; } 
            get { return User.TsRemoteControl; } 
        } 

        /// <summary>
        /// The Ts time limits are TimeSpan values passed through exactly as the user view gives and
        /// takes them.
        /// </summary>
        public TimeSpan TsMaxDisconnectionTime 
        { 
            set { User.TsMaxDisconnectionTime = value; } 
            get { return User.TsMaxDisconnectionTime; } 
        } 

        public TimeSpan TsMaxConnectionTime 
        { 
            set { User.TsMaxConnectionTime = value; } 
            get { return User.TsMaxConnectionTime; } 
        } 

        public TimeSpan TsMaxIdleTime 
        { 
            set { User.TsMaxIdleTime = value; } 
            get { return User.TsMaxIdleTime; } 
        } 

        public ReconnectionActionType TsReconnectionAction 
        { 
            set { User.TsReconnectionAction = value; }
            get { return User.TsReconnectionAction; } 
        } 

        public BrokenConnectionActionType TsBrokenConnectionAction 
        { 
            set { User.TsBrokenConnectionAction = value; }
            get { return User.TsBrokenConnectionAction; }
        }

        public bool TsConnectClientDrives 
        { 
            set { User.TsConnectClientDrives = value; }
            get { return User.TsConnectClientDrives; }
        }

        public bool TsConnectPrinterDrives 
        { 
            set { User.TsConnectPrinterDrives = value; }
            get { return User.TsConnectPrinterDrives; }
        } 

        public bool TsDefaultToMainPrinter 
        { 
            set { User.TsDefaultToMainPrinter = value; }
            get { return User.TsDefaultToMainPrinter; }
        }

        public string TsWorkDirectory 
        { 
            set { User.TsWorkDirectory = value; }
            get { return User.TsWorkDirectory; }
        }

        public string TsInitialProgram 
        { 
            set { User.TsInitialProgram = value; } 
            get { return User.TsInitialProgram; }
        }

        /// <summary>
        /// Nullable in both directions: a null read or write is passed through to the user view
        /// unchanged.
        /// </summary>
        public DateTime? AccountExpires 
        { 
            set { User.AccountExpires = value; }
            get { return User.AccountExpires; }
        }

        /// <summary>
        /// Read-only; a null from the user view is passed on as is.
        /// </summary>
        public DateTime? PasswordLastSet 
        { 
            get { return User.PasswordLastSet; } 
        } 

        public TimeSpan? PasswordAge 
        { 
            // The age is worked out from the local clock when the property is read, so two reads
            // can give different values.
            get { return User.GetPasswordAge(DateTime.Now); }
        }

        public DateTime? PasswordExpires 
        { 
            // The expiry date also depends on domain settings, which is why the domain view is
            // passed in.
            get { return User.GetPasswordExpires(_domain); }
        }

        /// <summary>
        /// The three logon times are read-only and nullable, each read straight from the user view
        /// with no clock involved.
        /// </summary>
        public DateTime? LastLogonTimestamp 
        { 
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

        /// <summary>
        /// The settable account flags forward to the user view; AccountIsLockedOut, between them,
        /// has no setter.
        /// </summary>
        public bool AccountIsDisabled 
        { 
            set { User.AccountIsDisabled = value; }
            get { return User.AccountIsDisabled; } 
        }

        /// <summary>
        /// Read-only: the lock-out state can be read here but not cleared.
        /// </summary>
        public bool AccountIsLockedOut 
        { 
            get { return User.AccountIsLockedOut; } 
        }

        public bool PasswordNeverExpires 
        { 
            set { User.PasswordNeverExpires = value; }
            get { return User.PasswordNeverExpires; }
        }

        /// <summary>
        /// Setting this only forwards the flag to the user view; the status strings below read
        /// whatever that view then reports.
        /// </summary>
        public bool UserMustChangePassword 
        { 
            set { User.UserMustChangePassword = value; }
            get { return User.UserMustChangePassword; }
        }

        public bool AccountIsExpired 
        { 
            // These status properties are evaluated against DateTime.Now on each read and are
            // never stored.
            get { return _accountInfo.GetAccountExpired(DateTime.Now); } 
        } 

        /// <summary>
        /// Each of these reads calls DateTime.Now afresh, so PasswordIsExpired and PasswordStatus,
        /// read a moment apart, may disagree near the expiry instant.
        /// </summary>
        public bool PasswordIsExpired 
        { 
            get { return _accountInfo.GetPasswordExpired(DateTime.Now); } 
        } 

        /// <summary>
        /// The status strings come from the account information object, which combines the domain
        /// and user views.
        /// </summary>
        public string AccountExpirationStatus 
        { 
            get { return _accountInfo.GetExpirationStatus(DateTime.Now); } 
        } 

        public string PasswordStatus 
        { 
            get { return _accountInfo.GetPasswordStatus(DateTime.Now); } 
        } 

        /// <summary>
        /// Read-only deprovisioning state, as the user view reports it.
        /// </summary>
        public UserDeprovisionStatus DeprovisionStatus 
        { 
            get { return User.DeprovisionStatus; } 
        } 
    } 
} 
