using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.UI;


using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.Data
{   
    public class ArsPermission
    {
        #region Private Data

        private readonly LegacyDirectoryObject              _target;
        private readonly ActiveDirectoryAccessRule          _rule;
        private ArsSecurityPrincipalObject          _directAccount;
        private readonly ArsSecurityPrincipalObject _transitiveAccount;
        private string                              _accountString;
        private readonly bool                       _isSchemaDefault;
        private readonly IEnvironment               _environment;

        #endregion

        public ArsPermission(IEnvironment environment, LegacyDirectoryObject target, ActiveDirectoryAccessRule rule)
        {
            _target = target;
            _rule = rule;
            _environment = environment;
        }

        public ArsPermission( IEnvironment environment, LegacyDirectoryObject target, ActiveDirectoryAccessRule rule,
                              ArsSecurityPrincipalObject directAccount, ArsSecurityPrincipalObject transitiveAccount,
                              bool isSchemaDefault )
        {
            _target = target;
            _rule = rule;
            _directAccount = directAccount;
            _transitiveAccount = transitiveAccount;
            _isSchemaDefault = isSchemaDefault;
            _environment = environment;
        }

        #region Properties
        private ArsDirectorySchema Schema
        {
            get
            {
                return _target.Connection.Schema;
            }
        }
        /// <summary>
        /// Builds the label shown for the rule. The checks run in sequence and a later match
        /// overwrites an earlier one. Any mask that no block fully accounts for stays "Special".
        /// For example, ReadControl|ReadProperty fails both the permissions block and the property
        /// block, so it stays "Special".
        /// </summary>
        private string _GenerateRightDisplayName()
        {
            var rightsName = "Special";

            // These are exact equality tests, so GenericAll combined with any other bit does not
            // match here and falls through to the checks below.
            if(Rights == ActiveDirectoryRights.GenericAll)
            {
                rightsName = "Full control";
            }
            else
            {
                if(Rights == ActiveDirectoryRights.AccessSystemSecurity)
                {
                    rightsName = "Read/Write Audit rules";
                }

                if(Rights == ActiveDirectoryRights.Delete)
                {
                    rightsName = "Delete";
                }

                if(Rights == ActiveDirectoryRights.DeleteTree)
                {
                    rightsName = "Delete Subtree";
                }

                if(Rights == ActiveDirectoryRights.ListChildren)
                {
                    rightsName = "List Contents";
                }

                if(Rights == ActiveDirectoryRights.ListObject)
                {
                    rightsName = "List LegacyObject";
                }

                if(Rights == ActiveDirectoryRights.WriteOwner)
                {
                    rightsName = "Modify Owner";
                }

                if(ContainsDaclRelatedRule())
                {
                    // Strips the two permission bits. A zero result means the mask holds only
                    // ReadControl and/or WriteDacl.
                    var modifyRights = Rights & ~(ActiveDirectoryRights.ReadControl | ActiveDirectoryRights.WriteDacl);

                    // These rights are the only variance from Special
                    if(modifyRights == 0)
                    {
                        var chkRights = ActiveDirectoryRights.ReadControl | ActiveDirectoryRights.WriteDacl;

                        if((Rights & chkRights) == chkRights)
                        {
                            rightsName = "Read/Modify Permissions";
                        }
                        else
                        {
                            chkRights = ActiveDirectoryRights.ReadControl;
                            if((Rights & chkRights) == chkRights)
                            {
                                rightsName = "Read Permissions";
                            }
                            else
                            {
                                // Reached only when WriteDacl is the sole bit set.
                                rightsName = "Modify Permissions";
                            }
                        }
                    }
                }

                if(ContainsChildRelatedRule())
                {
                    // A zero result means the mask holds only CreateChild and/or DeleteChild. For
                    // example, CreateChild alone on a rule whose object type is the user class
                    // reads "Create user".
                    var cc = Rights & ~(ActiveDirectoryRights.CreateChild | ActiveDirectoryRights.DeleteChild);

                    if(cc == 0)
                    {
                        string permissionPrefix = null;

                        var chkRights = ActiveDirectoryRights.CreateChild | ActiveDirectoryRights.DeleteChild;

                        if((Rights & chkRights) == chkRights)
                        {
                            permissionPrefix = "Create/Delete ";
                        }
                        else
                        {
                            chkRights = ActiveDirectoryRights.CreateChild;
                            if((Rights & chkRights) == chkRights)
                            {
                                permissionPrefix = "Create ";
                            }
                            else
                            {
                                permissionPrefix = "Delete ";
                            }
                        }

                        // Without an object type, the rule covers every child class.
                        var childName = "Child objects";
                        if(ChildType != null)
                        {
                            childName = ChildType.LdapDisplayName;
                        }

                        rightsName = permissionPrefix + childName;
                    }
                }

                // No property page permissions, need PowerShell control for this
                if(Rights == ActiveDirectoryRights.ExtendedRight)
                {
                    // Null when the schema lookup for the rule's object type returns nothing.
                    if(ExtendedRight == null)
                    {
                        rightsName = "All extended rights";
                    }
                    else
                    {
                        rightsName = ExtendedRight.DisplayName;
                    }
                }

                // No property page permissions
                if(Rights == ActiveDirectoryRights.Self)
                {
                    // Null when the object-type flag is absent or the schema has no validated
                    // write for that GUID.
                    if(ValidatedWrite == null)
                    {
                        rightsName = "All validated writes";
                    }
                    else
                    {
                        rightsName = ValidatedWrite.DisplayName;
                    }
                }

                if(ContainsPropertyAccessRule())
                {
                    // A zero result means the mask holds only ReadProperty and/or WriteProperty.
                    // For example, both bits with no object type read "Read/Write all properties".
                    var propertyRights = Rights & ~(ActiveDirectoryRights.ReadProperty |
                                                    ActiveDirectoryRights.WriteProperty);

                    // PropertySet or Property rule
                    if(propertyRights == 0)
                    {
                        string rightPrefix = null;

                        var prop = ActiveDirectoryRights.ReadProperty | ActiveDirectoryRights.WriteProperty;
                        if((Rights & prop) == prop)
                        {
                            rightPrefix = "Read/Write ";
                        }
                        else
                        {
                            // Only one of these two branches can match, because the case where
                            // both bits are set was handled above.
                            prop = ActiveDirectoryRights.ReadProperty;
                            if((Rights & prop) == prop)
                            {
                                rightPrefix = "Read ";
                            }

                            prop = ActiveDirectoryRights.WriteProperty;
                            if((Rights & prop) == prop)
                            {
                                rightPrefix = "Write ";
                            }
                        }

                        var propertyName = "all properties";
                        if(Property != null)
                        {
                            propertyName = Property.LdapDisplayName;
                        }

                        // If the GUID resolves to both a property and a property set, the property
                        // set's name wins.
                        if(PropertySet != null)
                        {
                            propertyName = PropertySet.DisplayName;
                        }

                        rightsName = rightPrefix + propertyName;
                    }
                }
            }

            return rightsName;
        }

        public ActiveDirectoryAccessRule NativeAce
        {
            get
            {
                return _rule;
            }
        }

        /// <summary>
        /// Rebuilt from the DN on every access. The result is null when the builder returns
        /// something other than an ArsDirectoryObject.
        /// </summary>
        public ArsDirectoryObject TargetObject
        {
            // The LegacyDirectoryObject class should really just be ArsDirectoryObject
            //         But that Ars class seems to be a leftover from an interface derivation in the
            //         .Net PowerShell module.  This class should have been changed to use that type
            //         instead.  Changing it now would be incredibly risky without a lot more 
            //         knowledge of  the overall code flow and a whole lot more time for development
            //         and verification testing.  So instead we take the type we have, which is a
            //         derived class from the appropriate interface, and block it back up to the 
            //         desired form on the way out.
            get
            {
                return _environment.ObjectBuilder.Build( _target.DN ) as ArsDirectoryObject;
            }
        }
		
		// Provides access to the "live" target directory object. Needed for
		// performance optimization when displaying ACLs for an object, to
		// avoid expensive objects lookup in the ArsPermission class.
		internal LegacyDirectoryObject LegacyTargetObject
		{
			get
			{
				return _target;
			}
		}

        /// <summary>
        /// The principal is resolved once and cached. After the first call the cache is never null,
        /// because an unresolvable SID becomes an ArsUnknownSidObject.
        /// </summary>
        public SecurityPrincipalObject Account
        {
            get
            {
                if(_directAccount == null)
                {
                    // The rule's identity must be a SecurityIdentifier. An NTAccount identity
                    // makes this cast throw.
                    var sid = (SecurityIdentifier)_rule.IdentityReference;

                    var parms = IdentityParameter.FromSid(sid);
                    try
                    {
                        // Lookup failures are swallowed on purpose and handled by the null check
                        // below.
                        _directAccount = (ArsSecurityPrincipalObject) _target.Connection.LookupObject(parms);
                    } catch(Exception)
                    {
                        // Nothing, just means we don't have an entry for this account
                    }

                    if(_directAccount == null)	// cannot resolve the SID
                    {
                        _directAccount = new ArsUnknownSidObject(_environment, _target.Connection, sid);
                    }
                }

                // The LegacyDirectoryObject class should really just be ArsDirectoryObject
                //         But that Ars class seems to be a leftover from an interface derivation in the
                //         .Net PowerShell module.  This class should have been changed to use that type
                //         instead.  Changing it now would be incredibly risky without a lot more 
                //         knowledge of  the overall code flow and a whole lot more time for development
                //         and verification testing.  So instead we take the type we have, which is a
                //         derived class from the appropriate interface, and block it back up to the 
                //         desired form on the way out.
                return _environment.ObjectBuilder.Build( _directAccount.Sid) as SecurityPrincipalObject;
            }
        }

        /// <summary>
        /// Without a transitive account, this falls back to the direct account. The three-argument
        /// constructor never sets one.
        /// </summary>
        public SecurityPrincipalObject TransitiveAccount
        {
            get
            {
                if(_transitiveAccount != null)
                {
                    // The LegacyDirectoryObject class should really just be ArsDirectoryObject
                    //         But that Ars class seems to be a leftover from an interface derivation in the
                    //         .Net PowerShell module.  This class should have been changed to use that type
                    //         instead.  Changing it now would be incredibly risky without a lot more 
                    //         knowledge of  the overall code flow and a whole lot more time for development
                    //         and verification testing.  So instead we take the type we have, which is a
                    //         derived class from the appropriate interface, and block it back up to the 
                    //         desired form on the way out.
                    return _environment.ObjectBuilder.Build( _transitiveAccount.Sid) as SecurityPrincipalObject;
                }

                // The LegacyDirectoryObject class should really just be ArsDirectoryObject
                //         But that Ars class seems to be a leftover from an interface derivation in the
                //         .Net PowerShell module.  This class should have been changed to use that type
                //         instead.  Changing it now would be incredibly risky without a lot more 
                //         knowledge of  the overall code flow and a whole lot more time for development
                //         and verification testing.  So instead we take the type we have, which is a
                //         derived class from the appropriate interface, and block it back up to the 
                //         desired form on the way out.
                return _environment.ObjectBuilder.Build( Account.Sid) as SecurityPrincipalObject;
            }
        }

        public string AccountName
        {
            get
            {
                // Cached after the first read. The raw identity string is used only when Account
                // comes back null.
                if(_accountString == null)
                {
                    _accountString = Account != null ? Account.NTAccountName : _rule.IdentityReference.Value;
                }
                return _accountString;
            }
        }

        public AccessControlType AccessControlType
        {
            get
            {
                return _rule.AccessControlType;
            }
        }

        public ActiveDirectoryRights Rights
        {
            get
            {
                return _rule.ActiveDirectoryRights;
            }
        }

        public string RightsDisplay
        {
            get
            {
                return _GenerateRightDisplayName();
            }
        }

        public PermissionTypeFlags Source
        {
            get
            {
                // Inherited takes precedence. An inherited rule reports Inherited even if it was
                // flagged as a schema default.
                if(_rule.IsInherited)
                {
                    return PermissionTypeFlags.Inherited;
                }

                if(_isSchemaDefault)
                {
                    return PermissionTypeFlags.Default;
                }

                return PermissionTypeFlags.NotInherited;
            }
        }

        /// <summary>
        /// The rule's ObjectType is converted to a Guid without checking the object-type flag. Only
        /// the ExtendedRight bit gates the lookup.
        /// </summary>
        public ArsExtendedRightObject ExtendedRight
        {
            get
            {
                ArsExtendedRightObject er = null;
                if(ContainsExtendedRightRule())
                {
                    er = Schema.GetExtendedRightObject((Guid)_rule.ObjectType);
                }
                return er;
            }
        }

        public ArsExtendedRightObject ValidatedWrite
        {
            get
            {
                ArsExtendedRightObject vw = null;
                if(ContainsValidatedWriteRule() && ObjectTypePresent())
                {
                    vw = Schema.GetValidatedWriteObject((Guid)_rule.ObjectType);
                }
                return vw;
            }
        }

        public ArsPropertyObject Property
        {
            get
            {
                ArsPropertyObject p = null;
                if(ContainsPropertyAccessRule() && ObjectTypePresent())
                {
                    p = Schema.GetPropertyObject(_rule.ObjectType);
                }
                return p;
            }
        }

        public ArsExtendedRightObject PropertySet
        {
            get
            {
                ArsExtendedRightObject ps = null;
                if(ContainsPropertyAccessRule() && ObjectTypePresent())
                {
                    ps = Schema.GetPropertySetObject(_rule.ObjectType);
                }
                return ps;
            }
        }

        public ArsSecurityInheritance ApplyTo
        {
            get
            {
                return (ArsSecurityInheritance)_rule.InheritanceType;
            }
        }

        /// <summary>
        /// The wording depends on whether the rule is limited to one object class. For example,
        /// Descendents limited to the user class reads "Child user objects".
        /// </summary>
        public string ApplyToDisplay
        {
            get
            {
                // global default
                var result = "All objects";

                if(ApplyToType == null)
                {
                    switch(_rule.InheritanceType)
                    {
                        case ActiveDirectorySecurityInheritance.All:
                            result = "This object and all child objects";
                            break;
                     
                        case ActiveDirectorySecurityInheritance.Children:
                            result = "Immediate child objects";
                            break;

                        case ActiveDirectorySecurityInheritance.Descendents:
                            result = "All child objects";
                            break;

                        case ActiveDirectorySecurityInheritance.None:
                            result = "This object only";
                            break;

                        case ActiveDirectorySecurityInheritance.SelfAndChildren:
                            result = "This object and immediate child objects";
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    // Used for None and for unlisted inheritance types. It has no {0}, so the
                    // Format call below returns it unchanged.
                    const string defaultResult = "This object only";

                    var inheritSetting = defaultResult;

                    switch(_rule.InheritanceType)
                    {
                        case ActiveDirectorySecurityInheritance.All:
                            inheritSetting = "All {0} objects";
                            break;
                        
                        case ActiveDirectorySecurityInheritance.Children:
                            inheritSetting = "Immediate child {0} objects";
                            break;

                        case ActiveDirectorySecurityInheritance.Descendents:
                            inheritSetting = "Child {0} objects";
                            break;

                        case ActiveDirectorySecurityInheritance.None:
                            inheritSetting = "This object only";
                            break;

                        case ActiveDirectorySecurityInheritance.SelfAndChildren:
                            inheritSetting = "This object and immediate child {0} objects";
                            break;

                        default:
                            break;
                    }

                    result = string.Format(inheritSetting, ApplyToType.LdapDisplayName);
                }

                return result;
            }
        }

        /// <summary>
        /// Only set when the ACE carries an inherited object type. Otherwise the rule applies to
        /// every class.
        /// </summary>
        public ArsClassObject ApplyToType
        {
            get
            {
                ArsClassObject application = null;
                if(InheritedObjectTypePresent())
                {
                    application = Schema.GetClassObject((Guid)_rule.InheritedObjectType);
                }
                return application;
            }
        }

        public ArsClassObject ChildType
        {
            get
            {
                ArsClassObject child = null;

                // The object type is meaningful only when the ACE flag says it is present. Without
                // it, the rule covers every child class.
                if(ContainsChildRelatedRule() && ObjectTypePresent())
                {
                    child = Schema.GetClassObject((Guid)_rule.ObjectType);
                }
                return child;
            }
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// True when either bit is set, even alongside unrelated rights. Callers that need "only
        /// these bits" mask the other bits out separately.
        /// </summary>
        public bool ContainsPropertyAccessRule()
        {
            return ((_rule.ActiveDirectoryRights & ActiveDirectoryRights.ReadProperty) == ActiveDirectoryRights.ReadProperty ||
                    (_rule.ActiveDirectoryRights & ActiveDirectoryRights.WriteProperty) == ActiveDirectoryRights.WriteProperty);
        }

        public bool ContainsExtendedRightRule()
        {
            return ((_rule.ActiveDirectoryRights & ActiveDirectoryRights.ExtendedRight) ==  ActiveDirectoryRights.ExtendedRight);
        }

        public bool ContainsValidatedWriteRule()
        {
            return ((_rule.ActiveDirectoryRights & ActiveDirectoryRights.Self) ==  ActiveDirectoryRights.Self);
        }

        /// <summary>
        /// True when either child bit is set, regardless of any other rights in the mask.
        /// </summary>
        public bool ContainsChildRelatedRule()
        {
            var accessRight = _rule.ActiveDirectoryRights;
            return ((accessRight & ActiveDirectoryRights.CreateChild) == ActiveDirectoryRights.CreateChild ||
                    (accessRight & ActiveDirectoryRights.DeleteChild) == ActiveDirectoryRights.DeleteChild);
        }

        public bool ContainsDaclRelatedRule()
        {
            return ((Rights & ActiveDirectoryRights.ReadControl) == ActiveDirectoryRights.ReadControl || 
                    (Rights & ActiveDirectoryRights.WriteDacl) == ActiveDirectoryRights.WriteDacl);
        }

        /// <summary>
        /// ObjectType holds a real GUID only when this flag is set.
        /// </summary>
        public bool ObjectTypePresent()
        {
            return (_rule.ObjectFlags & ObjectAceFlags.ObjectAceTypePresent) == ObjectAceFlags.ObjectAceTypePresent;
        }

        public bool InheritedObjectTypePresent()
        {
            return (_rule.ObjectFlags & ObjectAceFlags.InheritedObjectAceTypePresent) == ObjectAceFlags.InheritedObjectAceTypePresent;
        }
        #endregion
    }
}
