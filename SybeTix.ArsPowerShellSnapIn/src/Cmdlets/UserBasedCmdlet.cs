/*
 * Base class for the user cmdlets that turns the common user parameters into entries of the
 * inherited property cache. Each string parameter is mapped to one LDAP attribute name, so derived
 * cmdlets apply them all through UpdateAttributes without knowing which were given. Two values
 * stay out of the cache: -Manager is kept as an identity that a derived cmdlet resolves itself,
 * and -UserPassword is kept in a credential object together with a flag. Derived cmdlets read
 * adObjectCredentials and adObjectPasswordWasSet to decide whether and when to set the password.
 */
using System.Management.Automation;
using System.Net;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

using SybeTix.ArsPowerShellSnapIn.Commands;

namespace SybeTix.ArsPowerShellSnapIn.Cmdlets
{
    public abstract class UserBasedCmdlet : AdsiPropertyCacheBasedCmdlet
    {
        /// <summary>
        /// Only its Password is filled, by the UserPassword setter; derived cmdlets read it only
        /// when adObjectPasswordWasSet is true.
        /// </summary>
        protected NetworkCredential adObjectCredentials = new NetworkCredential();
        /// <summary>
        /// Backs -Manager; the identity is stored unresolved, and NewUserCmdlet turns it into a DN
        /// in BeginProcessing.
        /// </summary>
        private IdentityParameter _manager;
        protected string initials;
        /// <summary>
        /// Set only by the UserPassword setter, so a password given as an empty string still counts
        /// as set, while an omitted one leaves it false.
        /// </summary>
        protected bool adObjectPasswordWasSet;

        /// <summary>
        /// Each string parameter stores its value in the property cache under one LDAP attribute,
        /// passing true as the third argument; for example, -City Paris stores Paris under l.
        /// Reading casts the cached value to string, so a non-string value there makes the getter
        /// throw InvalidCastException.
        /// </summary>
        [Parameter]
        [Alias("l")]
        public string City
        {
            get { return (string)GetPropertyValue("l"); }
            set { SetPropertyValue("l", value, true); }
        }

        [Parameter]
        public string Company
        {
            get { return (string)GetPropertyValue("company"); }
            set { SetPropertyValue("company", value, true); }
        }

        [Parameter]
        [Alias("dept")]
        public string Department
        {
            get { return (string)GetPropertyValue("department"); }
            set { SetPropertyValue("department", value, true); }
        }

        /// <summary>
        /// Aliases such as facsimileTelephoneNumber or givenName let the attribute name itself
        /// serve as the parameter name.
        /// </summary>
        [Parameter]
        [Alias("facsimileTelephoneNumber")]
        public string Fax
        {
            get { return (string)GetPropertyValue("facsimileTelephoneNumber"); }
            set { SetPropertyValue("facsimileTelephoneNumber", value, true); }
        }

        [Parameter]
        [Alias("givenName", "fn")]
        public string FirstName
        {
            get { return (string)GetPropertyValue("givenName"); }
            set { SetPropertyValue("givenName", value, true); }
        }

        [Parameter]
        [Alias("hp")]
        public string HomePhone
        {
            get { return (string)GetPropertyValue("homePhone"); }
            set { SetPropertyValue("homePhone", value, true); }
        }

        [Parameter]
        [Alias("i")]
        public string Initials
        {
            get { return (string)GetPropertyValue("initials"); }
            set { SetPropertyValue("initials", value, true); }
        }

        [Parameter]
        [Alias("sn", "ln")]
        public string LastName
        {
            get { return (string)GetPropertyValue("sn"); }
            set { SetPropertyValue("sn", value, true); }
        }

        /// <summary>
        /// Kept as an identity rather than a cache entry because it must be resolved to a DN before
        /// it can be stored as manager.
        /// </summary>
        [Alias("mgr")]
        [Parameter]
        public IdentityParameter Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }

        [Parameter]
        [Alias("mobile")]
        public string MobilePhone
        {
            get { return (string)GetPropertyValue("mobile"); }
            set { SetPropertyValue("mobile", value, true); }
        }

        [Parameter]
        [Alias("info")]
        public string Notes
        {
            get { return (string)GetPropertyValue("info"); }
            set { SetPropertyValue("info", value, true); }
        }
        
        [Parameter]
        [Alias("physicalDeliveryOfficeName")]
        public string Office
        {
            get { return (string)GetPropertyValue("physicalDeliveryOfficeName"); }
            set { SetPropertyValue("physicalDeliveryOfficeName", value, true); }
        }

        [Parameter]
        public string Pager
        {
            get { return (string)GetPropertyValue("pager"); }
            set { SetPropertyValue("pager", value, true); }
        }

        [Parameter]
        [Alias("telephoneNumber")]
        public string PhoneNumber
        {
            get { return (string)GetPropertyValue("telephoneNumber"); }
            set { SetPropertyValue("telephoneNumber", value, true); }
        }

        [Parameter]
        public string PostalCode
        {
            get { return (string)GetPropertyValue("postalCode"); }
            set { SetPropertyValue("postalCode", value, true); }
        }

        [Parameter]
        public string PostOfficeBox
        {
            get { return (string)GetPropertyValue("postOfficeBox"); }
            set { SetPropertyValue("postOfficeBox", value, true); }
        }

        [Parameter]
        [Alias("san", "LogonName")]
        public string SamAccountName
        {
            get { return (string)GetPropertyValue("sAMAccountName"); }
            set { SetPropertyValue("sAMAccountName", value, true); }
        }

        [Parameter]
        [Alias("st")]
        public string StateOrProvince
        {
            get { return (string)GetPropertyValue("st"); }
            set { SetPropertyValue("st", value, true); }
        }

        [Parameter]
        public string StreetAddress
        {
            get { return (string)GetPropertyValue("streetAddress"); }
            set { SetPropertyValue("streetAddress", value, true); }
        }

        [Parameter]
        [Alias("ti")]
        public string Title
        {
            get { return (string)GetPropertyValue("title"); }
            set { SetPropertyValue("title", value, true); }
        }

        [Parameter]
        [Alias("upn")]
        public string UserPrincipalName
        {
            get { return (string)GetPropertyValue("userPrincipalName"); }
            set { SetPropertyValue("userPrincipalName", value, true); }
        }

        [Parameter]
        [Alias("wWWHomePage")]
        public string WebPage
        {
            get { return (string)GetPropertyValue("wWWHomePage"); }
            set { SetPropertyValue("wWWHomePage", value, true); }
        }

        /// <summary>
        /// Write-only: the value goes to adObjectCredentials instead of the property cache, so
        /// derived cmdlets set it through SetPassword at their chosen point.
        /// </summary>
        [Alias("Password", "up")]
        [Parameter]
        public string UserPassword
        {
            set
            {
                adObjectCredentials.Password = value;
                adObjectPasswordWasSet = true;
            }
        }
    }
}
