/*
 * Decides whether an ACE, wrapped as an ArsPermission, satisfies a set of criteria, and whether
 * its trustee is one of the chosen accounts. Match applies the checks in order: allow/deny type,
 * permission source, inheritance target, target object type, then rights and the
 * rule-kind-specific lists, and stops at the first failure. The per-kind helpers share one
 * pattern: no criterion means pass, an All flag means only unscoped ACEs pass, and a list means a
 * case-insensitive name match. UseExactMatch relaxes that last step. MatchAccount compares the ACE
 * identity with each account's SID and, when UseTokenGroups is set, with the SIDs of its token
 * groups.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Security.AccessControl;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    /// <summary>
    /// Collection of filtering rules for ACEs
    /// Rules are tested against Active Directory permissions to determine if they match the given filter.
    /// Multiple accounts can be specified - in this case, rules matching at least one accounts will be matched.
    /// See ArsPermisssion for more information on the structure of Active Directory permissions
    /// </summary>
    public class ArsPermissionFilter
    {
        /// <summary>
        /// Bitmask of the permission sources that are accepted; it starts as explicit-only, and the
        /// Include* properties toggle its bits.
        /// </summary>
        private PermissionTypeFlags typeFlags = PermissionTypeFlags.NotInherited;
        private ActiveDirectoryRights rights;
        private bool exactMatch = true;
        private List<ArsSecurityPrincipalObject> accounts;
        private bool useTokenGroups = false;

        #region Matching helpers

        private bool _MatchPermissionType(ArsPermission permission)
        {
            // Any overlapping bit passes. If every bit is cleared, no permission matches.
            return (permission.Source & typeFlags) != 0;
        }

        /// <summary>
        /// Exact mode needs identical rights. Otherwise the ACE must hold every requested bit and
        /// may hold more. For example, a filter of ReadProperty against an ACE with
        /// ReadProperty|WriteProperty fails in exact mode and passes in non-exact mode.
        /// </summary>
        private bool _MatchRights(ArsPermission permission, bool exactMatch)
        {
            if (exactMatch) {
                if (Rights != permission.Rights)
                    return false;
            } else {
                if ((permission.Rights & Rights) != Rights)
                    return false;
            }
            return true;
        }

        private bool _MatchApplyTo(ArsPermission permission)
        {
            // A null ApplyTo accepts every inheritance setting; otherwise one listed value must
            // equal the permission's.
            return (ApplyTo == null
                    || ApplyTo.Any(applyTo => applyTo == permission.ApplyTo));
        }

        private bool _MatchApplyToType(ArsPermission permission, bool exactMatch)
        {
            // When AllTypes is set, it outranks ApplyToTypes, and only ACEs without a target type
            // pass.
            if (ApplyToTypes == null && !AllTypes)
                return true;
            if (AllTypes)
                return (permission.ApplyToType == null);
            // In non-exact mode an ACE that applies to all object types satisfies a filter naming
            // specific types.
            if (permission.ApplyToType == null && !exactMatch)
                return true;

            if (permission.ApplyToType != null && ApplyToTypes != null)
                return ApplyToTypes.Any(type => string.Compare(type.LdapDisplayName, permission.ApplyToType.LdapDisplayName, StringComparison.InvariantCultureIgnoreCase) == 0);
            return false;
        }

        private bool _MatchProperty(ArsPermission permission, bool exactMatch)
        {
            if (!AllProperties && Properties == null && PropertySets == null)
                return true;
            // AllProperties outranks the lists and accepts only ACEs whose object type is absent,
            // meaning they cover every property.
            if (AllProperties)
                return !permission.ObjectTypePresent();
            if (!permission.ObjectTypePresent() && !exactMatch)
                return true;

            if (Properties != null && permission.Property != null) {
                if (Properties.Any(property => string.Compare(property.LdapDisplayName, permission.Property.LdapDisplayName, StringComparison.InvariantCultureIgnoreCase) == 0))
                    return true;
            }
            if (PropertySets != null && permission.PropertySet != null) {
                if (PropertySets.Any(propertySet => string.Compare(propertySet.Name, permission.PropertySet.Name, StringComparison.InvariantCultureIgnoreCase) == 0))
                    return true;
            }
            //if Property isn't a permission, but is part of the permission's property set, then this is a match also
            if (!exactMatch && Properties != null && permission.PropertySet != null) {
                // In non-exact mode, a filter asking for properties that all lie in the ACE's
                // property set matches, for example telephoneNumber inside a set that holds it. An
                // empty Properties list makes All return true.
                return Properties.All(property => permission.PropertySet.Contains(property));
            }

            return false; //no match
        }

        private bool _MatchExtendedRight(ArsPermission permission, bool exactMatch)
        {
            if (ExtendedRights == null && !AllExtendedRights)
                return true;
            // The same precedence as the type check: AllExtendedRights accepts only ACEs not tied
            // to one extended right.
            if (AllExtendedRights)
                return (permission.ExtendedRight == null);
            if (permission.ExtendedRight == null && !exactMatch)
                return true;

            if (ExtendedRights != null && permission.ExtendedRight != null)
                return ExtendedRights.Any(right => string.Compare(right.Name, permission.ExtendedRight.Name, StringComparison.InvariantCultureIgnoreCase) == 0);
            return false;
        }

        private bool _MatchValidatedWrite(ArsPermission permission, bool exactMatch)
        {
            if (ValidatedWrites == null && !AllValidatedWrites)
                return true;
            // AllValidatedWrites accepts only ACEs not tied to one validated write.
            if (AllValidatedWrites)
                return (permission.ValidatedWrite == null);
            if (permission.ValidatedWrite == null && !exactMatch)
                return true;

            if (ValidatedWrites != null && permission.ValidatedWrite != null)
                return ValidatedWrites.Any(write => string.Compare(write.Name, permission.ValidatedWrite.Name, StringComparison.InvariantCultureIgnoreCase) == 0);
            return false;
        }

        private bool _MatchChildType(ArsPermission permission, bool exactMatch)
        {
            if (ChildTypes == null && !AllChildTypes)
                return true;
            // AllChildTypes accepts only ACEs not tied to one child class.
            if (AllChildTypes)
                return (permission.ChildType == null);
            if (permission.ChildType == null && !exactMatch)
                return true;

            if (permission.ChildType != null && ChildTypes != null)
                return ChildTypes.Any(childType => string.Compare(childType.LdapDisplayName, permission.ChildType.LdapDisplayName, StringComparison.InvariantCultureIgnoreCase) == 0);
            return false;
        }

        #endregion

        #region Properties

        #region Filtering properties

        public bool IncludeExplicit
        {
            // True by default because typeFlags starts with NotInherited set.
            get { return ((typeFlags & PermissionTypeFlags.NotInherited) == PermissionTypeFlags.NotInherited); }
            set
            {
                if (value)
                    typeFlags |= PermissionTypeFlags.NotInherited;
                else
                    typeFlags &= ~PermissionTypeFlags.NotInherited;
            }
        }

        public bool IncludeInherited
        {
            get { return (typeFlags & PermissionTypeFlags.Inherited) == PermissionTypeFlags.Inherited; }
            set
            {
                if (value)
                    typeFlags |= PermissionTypeFlags.Inherited;
                else
                    typeFlags &= ~PermissionTypeFlags.Inherited;
            }
        }

        public bool IncludeSchemaDefault
        {
            get { return (typeFlags & PermissionTypeFlags.Default) == PermissionTypeFlags.Default; }
            set
            {
                if (value)
                    typeFlags |= PermissionTypeFlags.Default;
                else
                    typeFlags &= ~PermissionTypeFlags.Default;
            }
        }

        public bool UseTokenGroups
        {
            // Read only by MatchAccount, where it enables matching through each account's
            // TokenGroups.
            get { return useTokenGroups; }
            set { useTokenGroups = value; }
        }

        /// <summary>
        /// Default true == Full Match
        /// False adds For example to show read/write permissions even for permissions that do not explicitly state both read and write
        /// </summary>
        public bool UseExactMatch
        {
            get { return exactMatch; }
            set { exactMatch = value; }
        }

        #endregion

        #region Matching properties

        public ActiveDirectoryRights Rights
        {
            get { return rights; }
            set { rights = value; }
        }

        /// <summary>
        /// Null places no limit, so both allow and deny entries pass.
        /// </summary>
        public AccessControlType? AccessControlType { get; set; }

        public ArsSecurityInheritance[] ApplyTo { get; set; }

        /// <summary>
        /// Null makes MatchAccount accept every identity.
        /// </summary>
        public List<ArsSecurityPrincipalObject> Accounts
        {
            get { return accounts; }
            set { accounts = value; }
        }

        #endregion

        #region Matching Active Directory rights dependant, ACE-type specific data

        /// <summary>
        /// Each list below restricts one ACE kind. A null list with its All flag false leaves that
        /// kind unrestricted.
        /// </summary>
        public List<ArsPropertyObject> Properties { get; set; }
        public List<ArsExtendedRightObject> PropertySets { get; set; }
        public bool AllProperties { get; set; }
        public List<ArsExtendedRightObject> ExtendedRights { get; set; }
        public bool AllExtendedRights { get; set; }
        public List<ArsExtendedRightObject> ValidatedWrites { get; set; }
        public bool AllValidatedWrites { get; set; }
        public List<ArsClassObject> ChildTypes { get; set; }
        public bool AllChildTypes { get; set; }
        public List<ArsClassObject> ApplyToTypes { get; set; }
        public bool AllTypes { get; set; }

        #endregion

        #endregion

        /// <summary>
        /// Determine whether this instance matches a given permission record
        /// </summary>
        /// <param name="permission">The permission to match against</param>
        /// <returns>true if this instance matches the given permission, and false otherwise</returns>
        public bool Match(ArsPermission permission)
        {

            // Type, source, ApplyTo and ApplyToTypes are checked before the Rights shortcut, so
            // they still filter when no rights are requested.
            if (AccessControlType.HasValue) {
                if (AccessControlType.Value != permission.AccessControlType)
                    return false;
            }

            if (!_MatchPermissionType(permission))
                return false;
            if (!_MatchApplyTo(permission))
                return false;
            if (!_MatchApplyToType(permission, UseExactMatch))
                return false;
            // Rights of zero means no rights criterion, and the rights-dependent checks below are
            // skipped too.
            if (Rights == 0)
                return true;
            if (!_MatchRights(permission, UseExactMatch))
                return false;
            // Each kind-specific check runs only when the ACE carries that kind of rule, so a
            // property filter never rejects an extended-right-only ACE.
            if (permission.ContainsPropertyAccessRule() && !_MatchProperty(permission, UseExactMatch))
                return false;
            if (permission.ContainsExtendedRightRule() && !_MatchExtendedRight(permission, UseExactMatch))
                return false;
            if (permission.ContainsValidatedWriteRule() && !_MatchValidatedWrite(permission, UseExactMatch))
                return false;
            if (permission.ContainsChildRelatedRule() && !_MatchChildType(permission, UseExactMatch))
                return false;

            return true;
        }

        /// <summary>
        /// directAccount is the principal whose SID is on the ACE: the account itself or one of its
        /// token groups. transitiveAccount is the listed account it was reached through. Both stay
        /// null when Accounts is null.
        /// </summary>
        public bool MatchAccount(ActiveDirectoryAccessRule rule, out ArsSecurityPrincipalObject directAccount, out ArsSecurityPrincipalObject transitiveAccount)
        {
            directAccount = null;
            transitiveAccount = null;

            if (accounts == null)
                return true;

            foreach (ArsSecurityPrincipalObject account in accounts) {
                // A direct SID match is tried before the account's groups. Accounts are scanned in
                // list order, so a group match on an earlier account beats a direct match on a
                // later one.
                if (account.Sid.Equals(rule.IdentityReference)) {
                    directAccount = account;
                    transitiveAccount = account;
                    return true;
                }

                if (!useTokenGroups)
                    continue;

                foreach (ArsSecurityPrincipalObject tokenGroup in account.TokenGroups) {
                    if (tokenGroup.Sid.Equals(rule.IdentityReference)) {
                        directAccount = tokenGroup;
                        transitiveAccount = account;
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
