/*
 * Adds contact and address fields to IPersonClass, each a string with both a getter and a setter,
 * including Manager, so a manager is set through a string value rather than an object.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public interface IOrganizationalPersonClass : IPersonClass, ICommonProperties
    {
        string City { get; set; }
        string Company { get; set; }
        string Department { get; set; }
        string Email { get; set; }
        string Fax { get; set; }
        string FirstName { get; set; }
        string HomePhone { get; set; }
        string Initials { get; set; }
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
