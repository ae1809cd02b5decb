/*
 * Declares the user attribute parameters shared by the user cmdlets and by the cmdlet that creates
 * a user. Each attribute setter writes one entry into the shared parameter set, which is passed
 * once to the command, while the new user's name and parent container are kept per pipeline
 * record. NewUserCmdlet fills in the create entry, the type and the naming property, then drives
 * the "Object.Create" command through BeginProcessing, one ProcessRecord per piped item, and
 * EndProcessing.
 */
using System;
using System.Management.Automation;

using Microsoft.Practices.Unity;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using Q = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ParameterId;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Adds no behaviour of its own: each setter only stores its value, and since PowerShell calls
    /// setters only for bound parameters, the set holds only the attributes given on the command
    /// line.
    /// </summary>
    public class SetUserBaseCmdlet : SetObjectBaseCmdlet
    {
        [Parameter]
        [Alias("Password", "up")]
        public string UserPassword
        {
            // The password goes into the parameter set as a plain string, like the other
            // attributes.
            set { Parameters.Set(Q.UserPassword, value); }
        }

        [Parameter]
        [Alias("l")]
        public string City
        {
            set { Parameters.Set(Q.City, value); }
        }

        [Parameter]
        public string Company
        {
            set { Parameters.Set(Q.Company, value); }
        }

        [Parameter]
        [Alias("dept")]
        public string Department
        {
            set { Parameters.Set(Q.Department, value); }
        }

        [Parameter]
        [Alias("mail")]
        public string Email
        {
            set { Parameters.Set(Q.Email, value); }
        }

        [Parameter]
        [Alias("facsimileTelephoneNumber")]
        public string Fax
        {
            set { Parameters.Set(Q.Fax, value); }
        }

        [Parameter]
        [Alias("givenName", "fn")]
        public string FirstName
        {
            set { Parameters.Set(Q.FirstName, value); }
        }

        [Parameter]
        public string HomeDirectory
        {
            set { Parameters.Set(Q.HomeDirectory, value); }
        }

        [Parameter]
        public string HomeDrive
        {
            set { Parameters.Set(Q.HomeDrive, value); }
        }

        [Parameter]
        [Alias("hp")]
        public string HomePhone
        {
            set { Parameters.Set(Q.HomePhone, value); }
        }

        [Parameter]
        [Alias("i")]
        public string Initials
        {
            set { Parameters.Set(Q.Initials, value); }
        }

        [Parameter]
        [Alias("sn", "ln")]
        public string LastName
        {
            set { Parameters.Set(Q.LastName, value); }
        }

        [Parameter]
        [Alias("ScriptPath")]
        public string LogonScript
        {
            set { Parameters.Set(Q.LogonScript, value); }
        }

        [Parameter]
        [Alias("mgr")]
        public IdentityParameter Manager
        {
            // Takes an identity rather than text, and it is stored unchanged for the command to
            // use.
            set { Parameters.Set(Q.Manager, value); }
        }

        [Parameter]
        [Alias("mobile")]
        public string MobilePhone
        {
            set { Parameters.Set(Q.MobilePhone, value); }
        }

        [Parameter]
        [Alias("info")]
        public string Notes
        {
            set { Parameters.Set(Q.Notes, value); }
        }

        [Parameter]
        [Alias("physicalDeliveryOfficeName")]
        public string Office
        {
            set { Parameters.Set(Q.Office, value); }
        }

        [Parameter]
        public string Pager
        {
            set { Parameters.Set(Q.Pager, value); }
        }

        [Parameter]
        [Alias("telephoneNumber")]
        public string PhoneNumber
        {
            set { Parameters.Set(Q.PhoneNumber, value); }
        }

        [Parameter]
        public string PostalCode
        {
            set { Parameters.Set(Q.PostalCode, value); }
        }

        [Parameter]
        public string PostOfficeBox
        {
            set { Parameters.Set(Q.PostOfficeBox, value); }
        }

        [Parameter]
        public string ProfilePath
        {
            set { Parameters.Set(Q.ProfilePath, value); }
        }

        [Parameter]
        [Alias("san", "LogonName")]
        public string SamAccountName
        {
            // The aliases let callers use the logon name wording, but the value still lands in the
            // SamAccountName entry.
            set { Parameters.Set(Q.SamAccountName, value); }
        }

        [Parameter]
        [Alias("st")]
        public string StateOrProvince
        {
            set { Parameters.Set(Q.StateOrProvince, value); }
        }

        [Parameter]
        public string StreetAddress
        {
            set { Parameters.Set(Q.StreetAddress, value); }
        }

        [Parameter]
        [Alias("ti")]
        public string Title
        {
            set { Parameters.Set(Q.Title, value); }
        }

        [Parameter]
        [Alias("upn")]
        public string UserPrincipalName
        {
            set { Parameters.Set(Q.UserPrincipalName, value); }
        }

        [Parameter]
        [Alias("wWWHomePage")]
        public string WebPage
        {
            set { Parameters.Set(Q.WebPage, value); }
        }
    }

    [Cmdlet(VerbsCommon.New, "MELLEZOUser", SupportsShouldProcess = true)]
    public class NewUserCmdlet : SetUserBaseCmdlet
    {
        [Parameter(Mandatory = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        [Alias("OrganizationalUnit", "OU", "Parent")]
        public IdentityParameter ParentContainer
        {
            // The getter always returns null, so the bound container can be read only from Record
            // and not through this property.
            get { return null; }
            // Kept in Record rather than Parameters because it binds by property name from piped
            // objects and can differ for each record.
            set { Record.Set(Q.ParentContainer, value); }
        }

        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [ValidateNotNullOrEmpty]
        [Alias("n")]
        public string Name
        {
            get { return (string)Record.Get(Q.Name).Value; }
            // Positional and piped, so a list of names piped in creates one user per item, each in
            // its own ProcessRecord call.
            set { Record.Set(Q.Name, value); }
        }

        protected override void BeginProcessing()
        {
            // Stores a null value under Create; together with Type and NamingProperty below, it is
            // placed in the set before the set is passed on, so the command receives all three.
            Parameters.Set(Q.Create, null);
            // Type is a single string here, whereas the update cmdlets store a one-element array.
            Parameters.Set(Q.Type, "user");
            Parameters.Set(Q.NamingProperty, "CN");
            // Creation uses "Object.Create" rather than "Object.Set", and the command is resolved
            // again in each stage, as in the update cmdlets.
            var cmd = GetContainer().Resolve<ICommand>("Object.Create");
            cmd.BeginProcessing(Parameters);
        }

        protected override void ProcessRecord()
        {
            var cmd = GetContainer().Resolve<ICommand>("Object.Create");
            cmd.ProcessRecord(Record);
        }

        protected override void EndProcessing()
        {
            var cmd = GetContainer().Resolve<ICommand>("Object.Create");
            cmd.EndProcessing();
        }
    }
}
