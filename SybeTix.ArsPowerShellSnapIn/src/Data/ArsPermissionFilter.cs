/*
 * Decides whether one ArsPermission passes a set of search criteria, and whether an access rule's
 * trustee is one of the wanted accounts. Callers fill the public properties and then call Match
 * for each permission and MatchAccount for each rule. A null list, a false All flag, a null
 * AccessControlType or zero Rights means that criterion is not checked. Match runs a fixed chain
 * of private _Match checks and returns false at the first one that fails. Most of those checks
 * take the UseExactMatch setting, which switches between strict equality and a looser test:
 * containment for rights, or letting a rule that covers everything satisfy a request for specific
 * items. The All flags instead admit only permissions that name no specific property, extended
 * right, validated write, child type or apply-to type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;
using System.DirectoryServices;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsPermissionFilter
    {
        /// <summary>
        /// Zero means no rights filter: Match then returns after the apply-to checks and never
        /// looks at rights, properties, extended rights, validated writes or child types.
        /// </summary>
        private ActiveDirectoryRights _rights = 0;
        /// <summary>
        /// Null accepts both allow and deny entries.
        /// </summary>
        private AccessControlType? _accessControlType = null;
        private ArsSecurityInheritance[] _applyTo = null;
        private List<ArsSecurityPrincipalObject> _accounts = null;
        private List<ArsPropertyObject> _properties = null;
        private List<ArsExtendedRightObject> _propertySets = null;
        private List<ArsExtendedRightObject> _extendedRights = null;
        private List<ArsExtendedRightObject> _validatedWrites = null;
        private List<ArsClassObject> _childTypes = null;
        private List<ArsClassObject> _applyToTypes = null;
        private bool _allProperties = false;
        private bool _allChildTypes = false;
        private bool _allTypes = false;
        private bool _allExtendedRights = false;
        private bool _allValidatedWrites = false;
        private bool _useTokenGroups = false;
        /// <summary>
        /// Bit set compared against each permission's Source; by default only the NotInherited bit
        /// is set, until IncludeInherited or IncludeSchemaDefault add theirs.
        /// </summary>
        private PermissionTypeFlags _typeFlags = PermissionTypeFlags.NotInherited;
        /// <summary>
        /// True by default; Match passes it to every check that takes an exactMatch argument.
        /// </summary>
        private bool _exactMatch = true;

        public ArsPermissionFilter()
        {
        }

        private bool _MatchPermissionType(ArsPermission permission)
        {
            // A permission passes when its source shares any bit with the filter flags, so with
            // NotInherited and Inherited both set, an inherited permission passes and a schema
            // default one does not.
            int type = (int)(permission.Source);
            int filterType = (int)(_typeFlags);
            if ((type & filterType) == 0)
                return false;

            return true;
        }

        private bool _MatchRights(ArsPermission permission, bool exactMatch)
        {
            if (exactMatch)
            {
                if (Rights != permission.Rights)
                    return false;
            }
            else
            {
                // Loose mode needs the filter's rights to be a subset of the permission's: filter
                // ReadProperty (0x10) against ReadProperty|WriteProperty (0x30) gives 0x30 & 0x10
                // == 0x10 and passes, while exact mode rejects it.
                int filterRights = (int)Rights;
                int permRights = (int)permission.Rights;
                if ((permRights & filterRights) != filterRights)
                    return false;
            }

            return true;
        }

        private bool _MatchApplyTo(ArsPermission permission)
        {
            bool match = false;
            // Null ApplyTo accepts any inheritance setting; otherwise the permission's ApplyTo
            // must equal one array entry, and an empty array matches nothing.
            if (ApplyTo == null)
            {
                match = true;
            }
            else
            {
                foreach (ArsSecurityInheritance applyTo in ApplyTo)
                {
                    if(applyTo == permission.ApplyTo)
                    {
                        match = true;
                        break;
                    }
                }
            }

            return match;
        }

        private bool _MatchApplyToType(ArsPermission permission, bool exactMatch)
        {
            if (ApplyToTypes == null && !AllTypes)
                return true;

            // AllTypes outranks ApplyToTypes and admits only permissions that apply to every type,
            // that is, ones with no ApplyToType.
            if (AllTypes)
            {
                return (permission.ApplyToType == null);
            }

            // In loose mode a permission with no ApplyToType covers whatever types were requested
            // and passes.
            if (permission.ApplyToType == null && !exactMatch)
                return true;

            if (permission.ApplyToType != null && ApplyToTypes != null)
            {
                foreach (ArsClassObject applyToType in ApplyToTypes)
                {
                    // Types match by LDAP display name, ignoring case; an empty ApplyToTypes list
                    // falls through to false.
                    if (String.Compare(applyToType.LdapDisplayName, permission.ApplyToType.LdapDisplayName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /////////////////////////////////////////////////////////////////
        // Match

        private bool _MatchProperty(ArsPermission permission, bool exactMatch)
        {
            // ArsPermission can match an ArsPropertyObject or 
            // ArsExtendedRightObject representing property set.

            if (!AllProperties && Properties == null && PropertySets == null)
                return true;

            // AllProperties is checked before both lists, so setting it makes Properties and
            // PropertySets ignored; only permissions with no object type pass.
            if (AllProperties)
            {
                if (permission.ObjectTypePresent())
                    return false; // either property or property set
                return true;
            }

            // Loose mode lets a rule over all properties satisfy a request for specific ones.
            if (!permission.ObjectTypePresent() && !exactMatch)
                return true;

            // A single property matches by LDAP display name, ignoring case.
            if (Properties != null && permission.Property != null)
            {
                foreach (ArsPropertyObject property in Properties)
                {
                    if (String.Compare(property.LdapDisplayName, permission.Property.LdapDisplayName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
            }
            // A property set matches by Name, ignoring case.
            if (PropertySets != null && permission.PropertySet != null)
            {
                foreach (ArsExtendedRightObject propset in PropertySets)
                {
                    if (String.Compare(propset.Name, permission.PropertySet.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
            }

            if(!exactMatch && Properties != null && permission.PropertySet != null)
            {
                // To be in a substring lookup mode, the following conditions must have been met earlier:
                // - ObjectTypePresent() == true, i.e. Property == null || PropertySet != null
                // - Properties != null

                // All properties in this list must be in the property set returned from the permission
                foreach (ArsPropertyObject property in Properties)
                {
                    // One requested property missing from the set returns false; an empty
                    // Properties list never enters the loop and passes.
                    if(!permission.PropertySet.Contains(property))
                    {
                        return false;
                    }
                }
                return true;
            }
           
            // Exact mode with no name found in either list, or loose mode with only PropertySets
            // to compare: no match.
            return false;
        }

        private bool _MatchExtendedRight(ArsPermission permission, bool exactMatch)
        {
            if (ExtendedRights == null && !AllExtendedRights)
                return true;

            // AllExtendedRights outranks the ExtendedRights list and admits only permissions that
            // name no specific extended right.
            if (AllExtendedRights)
            {
                if (permission.ExtendedRight != null)
                    return false;

                return true;
            }

            // Loose mode: a permission granting every extended right covers the named ones.
            if (permission.ExtendedRight == null && !exactMatch)
                return true;

            if (ExtendedRights != null && permission.ExtendedRight != null)
            {
                foreach (ArsExtendedRightObject extRight in ExtendedRights)
                {
                    // Names compare ignoring case; an empty list never matches a named right.
                    if (String.Compare(extRight.Name, permission.ExtendedRight.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same scheme as _MatchExtendedRight, applied to the permission's ValidatedWrite with the
        /// ValidatedWrites list and the AllValidatedWrites flag.
        /// </summary>
        private bool _MatchValidatedWrite(ArsPermission permission, bool exactMatch)
        {
            if (ValidatedWrites == null && !AllValidatedWrites)
                return true;

            if (AllValidatedWrites)
            {
                if (permission.ValidatedWrite != null)
                    return false;

                return true;
            }

            if (permission.ValidatedWrite == null && !exactMatch)
                return true;

            if (ValidatedWrites != null && permission.ValidatedWrite != null)
            {
                foreach (ArsExtendedRightObject validatedWrite in ValidatedWrites)
                {
                    if (String.Compare(validatedWrite.Name, permission.ValidatedWrite.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same scheme for child classes: AllChildTypes admits only permissions whose ChildType is
        /// null, and names compare by LDAP display name ignoring case.
        /// </summary>
        private bool _MatchChildType(ArsPermission permission, bool exactMatch)
        {
            if (ChildTypes == null && !AllChildTypes)
                return true;

            if (AllChildTypes)
            {
                if (permission.ChildType != null)
                    return false;

                return true;
            }

            if (permission.ChildType == null && !exactMatch)
                return true;

            if (permission.ChildType != null && ChildTypes != null)
            {
                foreach (ArsClassObject childType in ChildTypes)
                {
                    if (String.Compare(childType.LdapDisplayName, permission.ChildType.LdapDisplayName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        

        /// <summary>
        /// IncludeExplicit, IncludeInherited and IncludeSchemaDefault each toggle one bit of
        /// _typeFlags and combine freely; with all three off, _MatchPermissionType rejects every
        /// permission.
        /// </summary>
        public bool IncludeExplicit
        {
            get { return (_typeFlags & PermissionTypeFlags.NotInherited) == PermissionTypeFlags.NotInherited; }
            set
            {
                if (value)
                    _typeFlags |= PermissionTypeFlags.NotInherited;
                else
                    _typeFlags &= ~PermissionTypeFlags.NotInherited;
            }
        }

        public bool IncludeInherited
        {
            get { return (_typeFlags & PermissionTypeFlags.Inherited) == PermissionTypeFlags.Inherited; }
            set
            {
                if (value)
                    _typeFlags |= PermissionTypeFlags.Inherited;
                else
                    _typeFlags &= ~PermissionTypeFlags.Inherited;
            }
        }

        public bool IncludeSchemaDefault
        {
            get { return (_typeFlags & PermissionTypeFlags.Default) == PermissionTypeFlags.Default; }
            set
            {
                if (value)
                    _typeFlags |= PermissionTypeFlags.Default;
                else
                    _typeFlags &= ~PermissionTypeFlags.Default;
            }
        }

        /// <summary>
        /// Read only by MatchAccount, where it lets a rule match through an account's token groups.
        /// </summary>
        public bool UseTokenGroups
        {
            get { return _useTokenGroups; }
            set { _useTokenGroups = value; }
        }

        public bool UseExactMatch
        {
            get { return _exactMatch; }
            set { _exactMatch = value; }
        }

        public ActiveDirectoryRights Rights
        {
            get { return _rights; }
            set { _rights = value; }
        }

        public AccessControlType? AccessControlType
        {
            get { return _accessControlType; }
            set { _accessControlType = value; }
        }

        public ArsSecurityInheritance[] ApplyTo
        {
            get { return _applyTo; }
            set { _applyTo = value; }
        }

        public List<ArsSecurityPrincipalObject> Accounts
        {
            get { return _accounts; }
            set { _accounts = value; }
        }

        public List<ArsPropertyObject> Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }

        public List<ArsExtendedRightObject> PropertySets
        {
            get { return _propertySets; }
            set { _propertySets = value; }
        }

        public bool AllProperties
        {
            get { return _allProperties; }
            set { _allProperties = value; }
        }

        public List<ArsExtendedRightObject> ExtendedRights
        {
            get { return _extendedRights; }
            set { _extendedRights = value; }
        }

        public bool AllExtendedRights
        {
            get { return _allExtendedRights; }
            set { _allExtendedRights = value; }

        }

        public List<ArsExtendedRightObject> ValidatedWrites
        {
            get { return _validatedWrites; }
            set { _validatedWrites = value; }
        }

        public bool AllValidatedWrites
        {
            get { return _allValidatedWrites; }
            set { _allValidatedWrites = value; }

        }

        public List<ArsClassObject> ChildTypes
        {
            get { return _childTypes; }
            set { _childTypes = value; }
        }

        public bool AllChildTypes
        {
            get { return _allChildTypes; }
            set { _allChildTypes = value; }

        }

        public List<ArsClassObject> ApplyToTypes
        {
            get { return _applyToTypes; }
            set { _applyToTypes = value; }
        }

        public bool AllTypes
        {
            get { return _allTypes; }
            set { _allTypes = value; }

        }

        /// <summary>
        /// General checks run first: access type, source, apply-to and apply-to type. Rights come
        /// next, then each object-specific check, which runs only when the permission reports a
        /// rule of that kind. A permission without a property rule is therefore never rejected by
        /// Properties.
        /// </summary>
        public bool Match(ArsPermission permission)
        {
            if (AccessControlType != null)
            {
                // When a type is set, allow and deny must agree exactly.
                if (AccessControlType.Value != permission.AccessControlType)
                    return false;
            }

            if (!_MatchPermissionType(permission))
                return false;
            if (!_MatchApplyTo(permission))
                return false;
            if (!_MatchApplyToType(permission, this.UseExactMatch))
                return false;

            // Consider Effective Permission only
            if (Rights == 0)
                return true;

            if (!_MatchRights(permission, this.UseExactMatch))
                return false;

            if (permission.ContainsPropertyAccessRule() && !_MatchProperty(permission, this.UseExactMatch))
                return false;

            if (permission.ContainsExtendedRightRule() && !_MatchExtendedRight(permission, this.UseExactMatch))
                return false;

            if (permission.ContainsValidatedWriteRule() && !_MatchValidatedWrite(permission, this.UseExactMatch))
                return false;

            if (permission.ContainsChildRelatedRule() && !_MatchChildType(permission, this.UseExactMatch))
                return false;

            return true;
        }

        public bool MatchAccount(ActiveDirectoryAccessRule rule, out ArsSecurityPrincipalObject directAccount, out ArsSecurityPrincipalObject transitiveAccount)
        {
            // Returns the account in the Accounts list collection that matches a specified rule.
            // The directAccount returns the account in which ACL access is directly specified;
            // transitiveAccount returns the account from which the directAccount is inherited.
            // For example if "BUILTIN\Administrators" is one of the Accounts passed as an argument
            // and ACE uses "NT AUTHORITY\SYSTEM" with UseTokenGroups being set to true, the function
            // will return directAccount = "NT AUTHORITY\SYSTEM" and transitiveAccount = "BUILTIN\Administrators"

            directAccount = null;
            transitiveAccount = null;

            // No account filter: every rule matches and both outputs stay null, so callers must
            // accept null accounts on a true result.
            if (_accounts == null)
                return true;

            // Accounts are tried in list order, and each account's token groups are searched
            // before the next account, so an earlier account's group membership wins over a later
            // account's direct SID match.
            foreach (ArsSecurityPrincipalObject account in _accounts)
            {
                // Compares the account SID with the rule's trustee identity reference.
                if (account.Sid.Equals(rule.IdentityReference))
                {
                    directAccount = account;
                    transitiveAccount = account;
                    return true;
                }

                if (_useTokenGroups)
                {
                    foreach (ArsSecurityPrincipalObject tokenGroup in account.TokenGroups)
                    {
                        if (tokenGroup.Sid.Equals(rule.IdentityReference))
                        {
                            directAccount = tokenGroup;
                            transitiveAccount = account;
                            return true;
                        }
                    }
                }
            }

            // An empty Accounts list matches nothing, unlike a null one.
            return false;
        }
    }
}
