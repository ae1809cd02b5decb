/*
 * Wraps one directory access rule together with the object it belongs to and turns the rule's raw
 * fields into readable names. Rights bits, object-type GUIDs and the inheritance type are mapped
 * to display strings. The GUIDs are resolved to schema classes, properties, property sets,
 * extended rights or validated writes through the target's connection schema. Accounts are
 * resolved lazily from the rule's SID, reusing accounts supplied at construction or looking them
 * up. Public objects are rebuilt through the environment's object builder on each read. Source
 * reports whether the rule is inherited, a schema default or explicit.
 */
using System.DirectoryServices;
using System.Security.AccessControl;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsPermission
    {
        /// <summary>
        /// Object the rule is attached to; it supplies the connection for schema and SID lookups
        /// and the DN for TargetObject.
        /// </summary>
        private readonly LegacyDirectoryObject _target;
        /// <summary>
        /// Underlying rule. Every property below reads from it, and nothing in this class changes
        /// it.
        /// </summary>
        private readonly ActiveDirectoryAccessRule _rule;
        /// <summary>
        /// Not readonly because Account fills it on first use when the constructor left it null.
        /// </summary>
        private ArsSecurityPrincipalObject _directAccount;
        private readonly ArsSecurityPrincipalObject _transitiveAccount;
        /// <summary>
        /// Cache for AccountName, filled on first read.
        /// </summary>
        private string _accountString;
        /// <summary>
        /// True when the creator matched the explicit rule against a schema default; the
        /// three-argument constructor leaves it false.
        /// </summary>
        private readonly bool _isSchemaDefault;
        private readonly IEnvironment _environment;

        /// <summary>
        /// Used for newly generated rules: no accounts are known yet and the rule is not a schema
        /// default, so Account resolves the SID on demand.
        /// </summary>
        public ArsPermission(IEnvironment environment, LegacyDirectoryObject target, ActiveDirectoryAccessRule rule)
        {
            _target = target;
            _rule = rule;
            _environment = environment;
        }

        public ArsPermission(IEnvironment environment, LegacyDirectoryObject target, ActiveDirectoryAccessRule rule, 
		    ArsSecurityPrincipalObject directAccount, ArsSecurityPrincipalObject transitiveAccount, bool isSchemaDefault)
        {
            _target = target;
            _rule = rule;
            _directAccount = directAccount;
            _transitiveAccount = transitiveAccount;
            _isSchemaDefault = isSchemaDefault;
            _environment = environment;
        }

        private ArsDirectorySchema Schema
        {
            get { return _target.Connection.Schema; }
        }

        /// <summary>
        /// Starts from "Special" and replaces it only when the mask matches a recognised shape. The
        /// tests need disjoint bit sets: exact single rights, or non-empty subsets of the DACL,
        /// child or property pairs. At most one test changes the result, so a mix across groups
        /// such as ReadProperty|CreateChild stays "Special".
        /// </summary>
        private string _GenerateRightDisplayName()
        {
            string result = "Special";

            if (Rights == ActiveDirectoryRights.GenericAll)
            {
                result = "Full control";
            }
            else
            {
                if (Rights == ActiveDirectoryRights.AccessSystemSecurity)
                {
                    result = "Read/Write Audit rules";
                }

                if (Rights == ActiveDirectoryRights.Delete)
                {
                    result = "Delete";
                }

                if (Rights == ActiveDirectoryRights.DeleteTree)
                {
                    result = "Delete Subtree";
                }

                if (Rights == ActiveDirectoryRights.ListChildren)
                {
                    result = "List Contents";
                }

                if (Rights == ActiveDirectoryRights.ListObject)
                {
                    result = "List LegacyObject";
                }

                if (Rights == ActiveDirectoryRights.WriteOwner)
                {
                    result = "Modify Owner";
                }

                if (ContainsDaclRelatedRule())
                {
                    // Keeps only the bits outside ReadControl and WriteDacl; zero means the mask
                    // holds nothing but those two. For example, ReadControl alone gives "Read
                    // Permissions" and WriteDacl alone falls through to "Modify Permissions".
                    ActiveDirectoryRights rights = (Rights) & (~(ActiveDirectoryRights.ReadControl | ActiveDirectoryRights.WriteDacl));
                    if (rights == 0)
                    {
                        ActiveDirectoryRights expRights = ActiveDirectoryRights.ReadControl | ActiveDirectoryRights.WriteDacl;
                        if ((Rights & expRights) == expRights)
                        {
                            result = "Read/Modify Permissions";
                        }
                        else
                        {
                            expRights = ActiveDirectoryRights.ReadControl;
                            if ((Rights & expRights) == expRights)
                            {
                                result = "Read Permissions";
                            }
                            else
                            {
                                result = "Modify Permissions";
                            }
                        }
                    }
                }

                if (ContainsChildRelatedRule())
                {
                    // Same reduction for CreateChild and DeleteChild, followed by the child class
                    // name. For example, CreateChild with a class whose LDAP display name is user
                    // gives "Create user"; without an object type it gives "Create Child objects".
                    ActiveDirectoryRights rights = (Rights) & (~(ActiveDirectoryRights.CreateChild | ActiveDirectoryRights.DeleteChild));
                    if (rights == 0)
                    {
                        string right0 = null;
                        ActiveDirectoryRights r0 = ActiveDirectoryRights.CreateChild | ActiveDirectoryRights.DeleteChild;
                        if ((Rights & r0) == r0)
                        {
                            right0 = "Create/Delete ";
                        }
                        else
                        {
                            r0 = ActiveDirectoryRights.CreateChild;
                            if ((Rights & r0) == r0)
                            {
                                right0 = "Create ";
                            }
                            else
                            {
                                right0 = "Delete ";
                            }
                        }

                        string right1 = "Child objects";
                        if (ChildType != null)
                        {
                            right1 = ChildType.LdapDisplayName;
                        }
                        result = right0 + right1;
                    }
                }

                // Exact match only, so ExtendedRight combined with any other bit stays "Special".
                if (Rights == ActiveDirectoryRights.ExtendedRight)
                {
                    if (ExtendedRight == null)
                    {
                        result = "All extended rights";
                    }
                    else
                    {
                        result = ExtendedRight.DisplayName;
                    }
                }

                if (Rights == ActiveDirectoryRights.Self)
                {
                    if (ValidatedWrite == null)
                    {
                        result = "All validated writes";
                    }
                    else
                    {
                        result = ValidatedWrite.DisplayName;
                    }
                }

                if (ContainsPropertyAccessRule())
                {
                    // Same reduction for the property pair; when only one bit is set, only one of
                    // the two tests below succeeds. The name comes from Property, and PropertySet
                    // overrides it when both resolve. For example, WriteProperty with no object
                    // type gives "Write all properties".
                    ActiveDirectoryRights rights = (Rights) & (~(ActiveDirectoryRights.ReadProperty | ActiveDirectoryRights.WriteProperty));
                    if (rights == 0)
                    {
                        string right0 = null;
                        ActiveDirectoryRights r0 = ActiveDirectoryRights.ReadProperty | ActiveDirectoryRights.WriteProperty;
                        if ((Rights & r0) == r0)
                        {
                            right0 = "Read/Write ";
                        }
                        else
                        {
                            r0 = ActiveDirectoryRights.ReadProperty;
                            if ((Rights & r0) == r0)
                            {
                                right0 = "Read ";
                            }
                            r0 = ActiveDirectoryRights.WriteProperty;
                            if ((Rights & r0) == r0)
                            {
                                right0 = "Write ";
                            }
                        }

                        string right1 = "all properties";
                        if (Property != null)
                        {
                            right1 = Property.LdapDisplayName;
                        }
                        if (PropertySet != null)
                        {
                            right1 = PropertySet.DisplayName;
                        }

                        result = right0 + right1;
                    }
                }
            }
            
            return result;
        }

        public ActiveDirectoryAccessRule NativeAce
        {
            get { return _rule; }
        }

        public ArsDirectoryObject TargetObject
        {
            get
            {
                // Builds a fresh object from the target DN on every read; the as-cast yields null
                // if the builder returns some other type.
                return _environment.ObjectBuilder.Build(_target.DN) as ArsDirectoryObject;
            }
        }

        internal LegacyDirectoryObject LegacyTargetObject
        {
            get { return _target; }
        }

        public SecurityPrincipalObject Account
        {
            get
            {
                // Resolves the rule's SID once. A lookup that throws or returns null falls back to
                // an unknown-SID placeholder, so _directAccount is non-null afterwards. The cast
                // of IdentityReference requires the rule to carry a SID.
                if (_directAccount == null)
                {
                    SecurityIdentifier accountSid = (SecurityIdentifier)_rule.IdentityReference;
                    IdentityParameter parameter = IdentityParameter.FromSid(accountSid);

                    try
                    {
                        _directAccount =
                            (ArsSecurityPrincipalObject)_target.Connection.LookupObject(parameter);
                    }
                    catch (System.Exception)
                    {

                    }

                    if (_directAccount == null)
                    {
                        _directAccount = new ArsUnknownSidObject(_environment, _target.Connection, accountSid);
                    }
                }
                // Only the lookup is cached; each read rebuilds the public object from the SID
                // through the object builder.
                return _environment.ObjectBuilder.Build(_directAccount.Sid) as SecurityPrincipalObject;
            }
        }

        public SecurityPrincipalObject TransitiveAccount
        {
            get
            {
                // Prefers the transitive account supplied at construction; otherwise it is the
                // same principal as Account.
                if (_transitiveAccount != null)
                {
                    return _environment.ObjectBuilder.Build(_transitiveAccount.Sid) as  SecurityPrincipalObject;
                }

                return _environment.ObjectBuilder.Build(Account.Sid) as SecurityPrincipalObject;
            }
        }

        public string AccountName
        {
            get
            {
                if (_accountString != null)
                    return _accountString;

                // On AD LDS servers the name comes from the resolved account, or from the raw SID
                // string when Account is null. Other servers translate the SID through the
                // directory's name translation.
                if (_environment.Directory.ServerType == ServerType.ADLDS)
                {
                    _accountString = Account != null ? Account.NTAccountName : _rule.IdentityReference.Value;
                    return _accountString;
                }

                INameTranslateInfo names = 
                    _environment.Directory.NameTranslate.TranslateSid((SecurityIdentifier)_rule.IdentityReference);
                _accountString = names.NTAccountName;
                return _accountString;
            }
        }

        public AccessControlType AccessControlType
        {
            get { return _rule.AccessControlType; }
        }

        public ActiveDirectoryRights Rights
        {
            get { return _rule.ActiveDirectoryRights; }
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
                // Inherited takes precedence over the schema-default flag, so an inherited rule
                // reports Inherited even if it was constructed with isSchemaDefault true.
                if (_rule.IsInherited)
                    return PermissionTypeFlags.Inherited;

                if (_isSchemaDefault)
                    return PermissionTypeFlags.Default;

                return PermissionTypeFlags.NotInherited;
            }
        }
        
        public ArsExtendedRightObject ExtendedRight
        {
            get
            {
                ArsExtendedRightObject result = null;

                if (ContainsExtendedRightRule())
                {
                    // Looked up whenever the ExtendedRight bit is set, using ObjectType as it is;
                    // a null result is shown as "All extended rights".
                    result = Schema.GetExtendedRightObject(_rule.ObjectType);
                }                

                return result;
            }
        }

        public ArsExtendedRightObject ValidatedWrite
        {
            get
            {
                ArsExtendedRightObject result = null;

                // Requires both the Self bit and an object type; otherwise null, which the display
                // name shows as "All validated writes".
                if (ContainsValidatedWriteRule() && ObjectTypePresent())
                {
                    result = Schema.GetValidatedWriteObject(_rule.ObjectType);
                }

                return result;
            }
        }

        public ArsPropertyObject Property
        {
            get
            {
                ArsPropertyObject result = null;

                if (ContainsPropertyAccessRule() && ObjectTypePresent())
                {
                    // Property and PropertySet look up the same ObjectType in different schema
                    // tables; the display name uses PropertySet when both return a value.
                    result = Schema.GetPropertyObject(_rule.ObjectType);
                }

                return result;
            }
        }

        public ArsExtendedRightObject PropertySet
        {
            get
            {
                ArsExtendedRightObject result = null;

                if (ContainsPropertyAccessRule() && ObjectTypePresent())
                {
                    result = Schema.GetPropertySetObject(_rule.ObjectType);
                }

                return result;
            }
        }

        public ArsSecurityInheritance ApplyTo
        {
            get
            {
                // Direct numeric cast, so the ArsSecurityInheritance values must line up with
                // ActiveDirectorySecurityInheritance.
                return (ArsSecurityInheritance)_rule.InheritanceType;
            }
        }

        public string ApplyToDisplay
        {
            get
            {
                // Remains "All objects" only if InheritanceType is outside the five handled
                // values.
                string result = "All objects";

                if (ApplyToType == null)
                {
                    switch (_rule.InheritanceType)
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
                    }
                }
                else
                {
                    string str = "This object only";

                    switch (_rule.InheritanceType)
                    {
                        case ActiveDirectorySecurityInheritance.All:
                            str = "All {0} objects";
                            break;

                        case ActiveDirectorySecurityInheritance.Children:
                            str = "Immediate child {0} objects";
                            break;

                        case ActiveDirectorySecurityInheritance.Descendents:
                            str = "Child {0} objects";
                            break;

                        case ActiveDirectorySecurityInheritance.None:
                            str = "This object only";
                            break;

                        case ActiveDirectorySecurityInheritance.SelfAndChildren:
                            str = "This object and immediate child {0} objects";
                            break;
                    }

                    // Formats the chosen template with the class name; templates without {0}, such
                    // as "This object only", ignore it. For example, Children with a class named
                    // user gives "Immediate child user objects".
                    result = string.Format(str, ApplyToType.LdapDisplayName);
                }
                return result;
            }
        }

        public ArsClassObject ApplyToType
        {
            get
            {
                ArsClassObject result = null;

                // InheritedObjectType is read only when its presence flag is set; otherwise null
                // means the rule applies to every class.
                if (InheritedObjectTypePresent())
                {
                    result = Schema.GetClassObject(_rule.InheritedObjectType);
                }
                return result;
            }
        }

        public ArsClassObject ChildType
        {
            get
            {
                ArsClassObject result = null;
                // A child class is reported only for rules that have CreateChild or DeleteChild
                // and an object type.
                if (ContainsChildRelatedRule() && ObjectTypePresent())
                {
                    result = Schema.GetClassObject(_rule.ObjectType);
                }
                return result;
            }
        }

        /// <summary>
        /// Each Contains method is true when any one of its bits is set, not all of them; for
        /// example, ReadProperty alone makes this true.
        /// </summary>
        public bool ContainsPropertyAccessRule()
        {
            return (_rule.ActiveDirectoryRights & ActiveDirectoryRights.ReadProperty) == ActiveDirectoryRights.ReadProperty ||
                (_rule.ActiveDirectoryRights & ActiveDirectoryRights.WriteProperty) == ActiveDirectoryRights.WriteProperty;
        }

        public bool ContainsExtendedRightRule()
        {
            return (_rule.ActiveDirectoryRights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight;
        }

        public bool ContainsValidatedWriteRule()
        {
            return (_rule.ActiveDirectoryRights & ActiveDirectoryRights.Self) == ActiveDirectoryRights.Self;
        }

        public bool ContainsChildRelatedRule()
        {
            ActiveDirectoryRights rights = _rule.ActiveDirectoryRights;
            return (rights & ActiveDirectoryRights.CreateChild) == ActiveDirectoryRights.CreateChild ||
                (rights & ActiveDirectoryRights.DeleteChild) == ActiveDirectoryRights.DeleteChild;
        }

        public bool ContainsDaclRelatedRule()
        {
            return (Rights & ActiveDirectoryRights.ReadControl) == ActiveDirectoryRights.ReadControl
                   || (Rights & ActiveDirectoryRights.WriteDacl) == ActiveDirectoryRights.WriteDacl;
        }

        public bool ObjectTypePresent()
        {
            // Checks the flag saying ObjectType holds a GUID; the ValidatedWrite, Property,
            // PropertySet and ChildType lookups are skipped without it.
            return (_rule.ObjectFlags & ObjectAceFlags.ObjectAceTypePresent) == ObjectAceFlags.ObjectAceTypePresent;
        }

        public bool InheritedObjectTypePresent()
        {
            // Checks the flag saying InheritedObjectType holds a class GUID; ApplyToType and
            // ApplyToDisplay depend on it.
            return (_rule.ObjectFlags & ObjectAceFlags.InheritedObjectAceTypePresent) ==
                   ObjectAceFlags.InheritedObjectAceTypePresent;
        }
    }
}
