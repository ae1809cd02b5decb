using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
    public interface IIdentityLdapFilterBuilder
    {
        #region Methods

        /// <summary>
        /// This method creates LDAP filter for the given attribute name and identity parameter.
        /// </summary>
        /// <param name="attributeName">The name of attribute on which to filter.</param>
        /// <param name="identityParameter">Identity parameter with wildcard options set.</param>
        /// <returns>Created LDAP filter.</returns>
        LdapFilter GetFilter(string attributeName, IIdentityParameter identityParameter);

        #endregion
    }
}
