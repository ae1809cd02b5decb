/*
 * Extends the person contract with settable string properties for address, contact, organization
 * and name details.
 */
using System.DirectoryServices;
using System.Security.Principal;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    /// <summary>
    /// Lists ICommonProperties again although IPersonClass already extends it; C# merges a repeated
    /// base interface, so its members are implemented once.
    /// </summary>
    public interface IOrganizationalPersonClass: IPersonClass, ICommonProperties
    {
        string City { get; set; }

        string Company { get; set; }

        string Department { get; set; }

        string Email { get; set; }
        
        string Fax { get; set; }

        string FirstName { get; set; }

        string HomePhone { get; set; }

        string Initials { get; set; }

        /// <summary>
        /// Manager is a plain settable string, so this contract enforces no format on it.
        /// </summary>
        string Manager { get; set; }

        string MobilePhone { get; set; }
        
        string Office { get; set; }

        string Pager { get; set; }

        string PostalCode { get; set; }

        string PostOfficeBox { get; set; }

        string StateOrProvince { get; set; }

        string StreetAddress { get; set; }

        string Title { get; set; }

    }
}
