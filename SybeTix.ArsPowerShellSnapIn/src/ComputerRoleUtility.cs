namespace SybeTix.ArsPowerShellSnapIn
{
  #region Imports

  using System;

  #endregion

  /// <summary>
  /// Provides utility methods for handling <b>ComputerRole</b> enumeration.
  /// </summary>
  public static class ComputerRoleUtility
  {
    private const int WorkstationTrustAccount = 0x1000;
    private const int ServerTrustAccount = 0x2000;

    /// <summary>
    /// Translates the value of <b>userAccountControl</b> attribute for a computer object into the corresponding
    /// <see cref="ComputerRole"/> enumeration value.
    /// </summary>
    /// <param name="userAccountControl">Value of <b>userAccountControl</b> attribute.</param>
    /// <returns>A value from the <see cref="ComputerRole"/> enumeration.</returns>
    /// <remarks>
    /// Though the method is called "get", it does not query anything from the directory but just translates
    /// the specified attribute value. No directory query is performed here.
    /// </remarks>
    public static ComputerRole GetComputerRole(int userAccountControl)
    {
      // The workstation bit is tested first, so a value with both bits set yields Member. For
      // example, 4096 gives Member, 8192 gives DomainController, and a value with neither bit
      // throws.
      if (WorkstationTrustAccount == (WorkstationTrustAccount & userAccountControl))
        return ComputerRole.Member;
      else if (ServerTrustAccount == (ServerTrustAccount & userAccountControl))
        return ComputerRole.DomainController;
      else
        throw new ApplicationException(
          string.Format("Invalid value of userAccountControl attribute: {0}", userAccountControl));
    }

    /// <summary>
    /// Returns an LDAP filter string which can be used in a language-independent manner to locate a computer
    /// of a specific computer role.
    /// </summary>
    /// <param name="computerRole">The <see cref="ComputerRole"/> enumeration value representing a computer role.</param>
    /// <returns>An LDAP filter string.</returns>
    /// <remarks>
    /// <para>
    /// Though the method is called "get", it does not query anything from the directory but just translates
    /// the specified <see cref="ComputerRole"/> enumeration value to the corresponding LDAP filter string.
    /// No directory query is performed here.
    /// </para><para>
    /// <i>Rationale:</i> The 'userAccountControl' attribute is of binary data type (Integer). This attribute is calculated
    /// by OR-operation performed on constants described in <i>ActiveDs.idl</i>; the constants are predefined,
    /// locale-neutral, and fixed. The flags in 'userAccountControl' attribute indicate that computer is a member of domain
    /// or a domain controller. This language-independent approach is used because some Domain Controller information can
    /// not be gathered from a localized environment.
    /// </para>
    /// </remarks>
    public static string GetFilterForComputerRole(ComputerRole computerRole)
    {
      switch (computerRole)
      {
        case ComputerRole.Member:
          // This yields, for example, "(userAccountControl:1.2.840.113556.1.4.803:=4096)", with
          // the flag written in decimal so the filter does not depend on locale.
          return ("(userAccountControl:1.2.840.113556.1.4.803:="
            + WorkstationTrustAccount.ToString() + ")");

        case ComputerRole.DomainController:
          return ("(userAccountControl:1.2.840.113556.1.4.803:="
            + ServerTrustAccount.ToString() + ")");

        case ComputerRole.Undefined:
          // Undefined does not narrow by role and matches every computer object.
          return "(objectCategory=computer)";
      }

      // Reached only for values outside the three handled members.
      CommonExceptionHelpers.ThrowOnInvalidEnumValue("computerRole", (int)computerRole);
      return null;
    }
  }
}
