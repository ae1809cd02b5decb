/*
 * Maps user attribute parameters to equality conditions on their LDAP attributes, adding one
 * condition for each parameter that has a value. SearchServices merges the resulting collection
 * with the generic object conditions, and there it feeds both the LDAP filter and the client-side
 * check.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using IConditions = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering.IConditions;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
    public class UserConditions
    {
        private readonly IParameterCollection _parameters;

        /// <summary>
        /// The constructor is private, so callers go through the static GetConditions.
        /// </summary>
        private UserConditions(IParameterCollection parameters)
        {
            _parameters = parameters;
        }

        /// <summary>
        /// Parameters that are empty are skipped, so an omitted parameter adds no condition. Any
        /// supplied value is passed to EqualTo unchanged, and the later wildcard mode decides how
        /// it matches.
        /// </summary>
        private void AddCondition(ConditionCollection conditions, ParameterId parameterId, string attributeName)
        {
            ParameterValue param = _parameters.Get(parameterId);
            if (!param.IsEmpty)
            {
                conditions.Set(Condition.Attribute(attributeName).EqualTo(param.Value));
            }
        }


        /// <summary>
        /// Convenience entry point; each call makes a new instance and a new collection.
        /// </summary>
        public static IConditions GetConditions(IParameterCollection parameters)
        {
            return new UserConditions(parameters).GetConditions();
        }

        /// <summary>
        /// Each parameter maps to a fixed attribute, and some attribute names differ from the
        /// parameter name: City becomes l, LastName sn, Notes info, Office
        /// physicalDeliveryOfficeName and LogonScript scriptPath. To support another parameter, add
        /// one AddCondition line here.
        /// </summary>
        public IConditions GetConditions()
        {
            ConditionCollection conditions = new ConditionCollection();

            AddCondition(conditions, ParameterId.City, "l");
            AddCondition(conditions, ParameterId.Company, "company");
            AddCondition(conditions, ParameterId.Department, "department");
            AddCondition(conditions, ParameterId.Fax, "facsimileTelephoneNumber");
            AddCondition(conditions, ParameterId.FirstName, "givenName");
            AddCondition(conditions, ParameterId.HomePhone, "homePhone");
            AddCondition(conditions, ParameterId.Initials, "initials");
            AddCondition(conditions, ParameterId.LastName, "sn");
            AddCondition(conditions, ParameterId.MobilePhone, "mobile");
            AddCondition(conditions, ParameterId.Notes, "info");
            AddCondition(conditions, ParameterId.Office, "physicalDeliveryOfficeName");
            AddCondition(conditions, ParameterId.Pager, "pager");
            AddCondition(conditions, ParameterId.PhoneNumber, "telephoneNumber");
            AddCondition(conditions, ParameterId.PostalCode, "postalCode");
            AddCondition(conditions, ParameterId.PostOfficeBox, "postOfficeBox");
            AddCondition(conditions, ParameterId.SamAccountName, "sAMAccountName");
            AddCondition(conditions, ParameterId.StateOrProvince, "st");
            AddCondition(conditions, ParameterId.StreetAddress, "streetAddress");
            AddCondition(conditions, ParameterId.Title, "title");
            AddCondition(conditions, ParameterId.UserPrincipalName, "userPrincipalName");
            AddCondition(conditions, ParameterId.WebPage, "wWWHomePage");
            AddCondition(conditions, ParameterId.HomeDirectory, "homeDirectory");
            AddCondition(conditions, ParameterId.HomeDrive, "homeDrive");
            AddCondition(conditions, ParameterId.ProfilePath, "profilePath");
            AddCondition(conditions, ParameterId.LogonScript, "scriptPath");
            AddCondition(conditions, ParameterId.Email, "mail");

            return conditions;
        }
    }
}
