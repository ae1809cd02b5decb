/*
 * Holds one directory object's security descriptor and edits its owner and DACL. The descriptor is
 * first read from the object's cached nTSecurityDescriptor bytes when present, otherwise from its
 * DirectoryEntry. Every mutating member calls _Bind first, which switches the working descriptor
 * to the DirectoryEntry's ObjectSecurity before changing it. Each edit adds a bit to securityMasks
 * recording whether the owner, the DACL or both were touched. GetPermissions reads the existing
 * rules and classifies them against the object class's schema default descriptor. CreateAces only
 * builds candidate rules from parameters and leaves the descriptor untouched until AddPermission
 * or RemovePermission(s) applies them.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Collections;
using System.Security.AccessControl;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.UI;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsObjectSecurity
    {
        /// <summary>
        /// Object whose descriptor is wrapped; it also supplies the DirectoryEntry used by _Bind,
        /// the schema class for defaults and the connection for owner SID lookups.
        /// </summary>
        private readonly LegacyDirectoryObject _object;
        /// <summary>
        /// Working descriptor: a parsed copy of the cached bytes until _Bind replaces it with the
        /// DirectoryEntry's ObjectSecurity; all reads and edits go through whichever one is
        /// current.
        /// </summary>
        private ActiveDirectorySecurity _security;
        /// <summary>
        /// Built lazily by DefaultADSecurity and null until first needed.
        /// </summary>
        private ActiveDirectorySecurity _defaultADPermissions;
        /// <summary>
        /// Cached owner, resolved on the first Owner read or set directly by the setter.
        /// </summary>
        private ArsSecurityPrincipalObject _owner;
        /// <summary>
        /// Mutable struct kept in a non-readonly field so that SetChanged updates the stored value;
        /// if the field were readonly, each call would act on a copy and the flag would never
        /// change.
        /// </summary>
        private SecurityChangedFlag _changed;
        private bool _fromDirectoryEntry;
        private readonly IEnvironment _environment;
        /// <summary>
        /// Accumulates which descriptor parts were edited: Owner from the setter and Dacl from
        /// every rule or inheritance change. Bits are only ever added, never cleared.
        /// </summary>
        private SecurityMasks securityMasks;

        public ArsObjectSecurity(IEnvironment environment, LegacyDirectoryObject obj)
        {
            _object = obj;
            _environment = environment;

            // A byte[] value is parsed into a standalone descriptor; any other value, including
            // null, falls through to the DirectoryEntry branch.
            object descriptor = obj.Properties["nTSecurityDescriptor"];
            if (descriptor is byte[])
            {
                _security = new ActiveDirectorySecurity();
                _security.SetSecurityDescriptorBinaryForm(
                   (byte[])obj.Properties["nTSecurityDescriptor"]);
                _changed = new SecurityChangedFlag(false);
                _fromDirectoryEntry = false;
            }
            else if (obj.DirectoryEntry != null)
            {
                // Uses the entry's own security object, so later edits go straight into it and
                // _Bind returns at once.
                _security = obj.DirectoryEntry.ObjectSecurity;
                _changed = new SecurityChangedFlag(true);
                _fromDirectoryEntry = true;
            }
            else
            {
                // Neither source is available, so construction fails with the object's canonical
                // name in the message.
                Exception ex = new Exception(string.Format("Can't read objects security descriptor: '{0}'",
                                                           obj.CanonicalName));
                throw ex;
            }
        }

        protected ActiveDirectorySecurity DefaultADSecurity
        {
            get
            {
                // Built once from the class's default SDDL and reused by every later
                // GetPermissions call.
                if (_defaultADPermissions == null)
                {
                    _defaultADPermissions = new ActiveDirectorySecurity();
                    _defaultADPermissions.SetSecurityDescriptorSddlForm(_object.ClassObject.DefaultSecurityDescriptorSddl);
                }

                return _defaultADPermissions;
            }
        }

        public bool IsChanged
        {
            get { return _changed.Value; }
        }

        public SecurityMasks SecurityMasks
        {
            get { return securityMasks; }
        }

        public ArsSecurityPrincipalObject Owner
        {
            get
            {
                // Resolved on first read by turning the owner SID into an identity lookup on the
                // object's connection; the result is cast, so the lookup has to return a security
                // principal.
                if (_owner == null)
                {
                    SecurityIdentifier ownerSid = (SecurityIdentifier)_security.GetOwner(typeof(SecurityIdentifier));
                    IdentityParameter parameter = IdentityParameter.FromSid(ownerSid);
                    _owner = (ArsSecurityPrincipalObject)_object.Connection.LookupObject(parameter);
                }
                return _owner;
            }
            set
            {
                // Binding first makes the new owner land in the DirectoryEntry's descriptor rather
                // than in the parsed copy.
                _Bind();
                _security.SetOwner(value.Sid);
                _owner = value;
                _changed.SetChanged();
                securityMasks |= SecurityMasks.Owner;
            }
        }

        /// <summary>
        /// Switches the working descriptor to the DirectoryEntry's ObjectSecurity the first time a
        /// change is made, and returns at once on later calls. The parsed copy is discarded, so
        /// edits apply to the entry's descriptor. The change flag is replaced by one created with
        /// fromDirectoryEntry true.
        /// </summary>
        private void _Bind()
        {
            if (_fromDirectoryEntry)
                return;

            _security = _object.DirectoryEntry.ObjectSecurity;

            _changed = new SecurityChangedFlag(true);
            _fromDirectoryEntry = true;
        }

        public bool PermissionInheritanceLocked
        {
            // Reads the working descriptor, so before any edit this reflects the cached bytes and
            // afterwards the DirectoryEntry's descriptor.
            get { return _security.AreAccessRulesProtected; }
        }

        public string GetSecurityDescriptorSddlForm(AccessControlSections controlSections)
        {
            return _security.GetSecurityDescriptorSddlForm(controlSections);
        }

        public byte[] GetSecurityDescriptorBinaryForm()
        {
            return _security.GetSecurityDescriptorBinaryForm();
        }

        /// <summary>
        /// Fans out over the apply-to classes. With no ApplyToTypes, one pass uses Guid.Empty as
        /// the inherited object type; otherwise each class gets its own pass with its GUID. For
        /// example, three classes give three passes over RightsList.
        /// </summary>
        private void _AddAces(ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account)
        {
            if (parameters.ApplyToTypes == null)
            {
                _AddAces(aceList, parameters, account, Guid.Empty);
                return;
            }

            foreach (ArsClassObject type in parameters.ApplyToTypes)
            {
                _AddAces(aceList, parameters, account, type.Guid);
            }
        }

        /// <summary>
        /// Handles a rights value containing CreateChild or DeleteChild. It adds one ACE covering
        /// all child classes when ChildTypes is null, otherwise one ACE per child class with that
        /// class's GUID as the object type. It returns false without adding anything when neither
        /// bit is set, so the caller tries the next category.
        /// </summary>
        private bool _AddChildRelatedAces(ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account,
            Guid inheritedObjectType, ActiveDirectoryRights rights)
        {
            if ((rights & ActiveDirectoryRights.CreateChild) == ActiveDirectoryRights.CreateChild ||
                (rights & ActiveDirectoryRights.DeleteChild) == ActiveDirectoryRights.DeleteChild)
            {
                if (parameters.ChildTypes == null)
                {
                    ArsPermission ace = _CreateAce(account, parameters, rights, Guid.Empty, inheritedObjectType);
                    aceList.Add(ace);
                }
                else
                {
                    foreach (ArsClassObject type in parameters.ChildTypes)
                    {
                        ArsPermission ace = _CreateAce(account, parameters, rights, type.Guid, inheritedObjectType);
                        aceList.Add(ace);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern for ReadProperty or WriteProperty, but fed by two lists. It adds one ACE
        /// when both Properties and PropertySets are null, otherwise one per property plus one per
        /// property set. For example, two properties and one set give three ACEs with the same
        /// rights.
        /// </summary>
        private bool _AddPropertyRelatedAces(ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account,
            Guid inheritedObjectType, ActiveDirectoryRights rights)
        {
            if ((rights & ActiveDirectoryRights.ReadProperty) == ActiveDirectoryRights.ReadProperty ||
                (rights & ActiveDirectoryRights.WriteProperty) == ActiveDirectoryRights.WriteProperty)
            {
                if (parameters.Properties == null && parameters.PropertySets == null)
                {
                    ArsPermission ace = _CreateAce(account, parameters, rights, Guid.Empty, inheritedObjectType);
                    aceList.Add(ace);
                }
                else
                {
                    if (parameters.Properties != null)
                    {
                        foreach (ArsPropertyObject property in parameters.Properties)
                        {
                            ArsPermission ace = _CreateAce(account, parameters, rights, property.Guid, inheritedObjectType);
                            aceList.Add(ace);
                        }
                    }

                    if (parameters.PropertySets != null)
                    {
                        foreach (ArsExtendedRightObject group in parameters.PropertySets)
                        {
                            ArsPermission ace = _CreateAce(account, parameters, rights, group.Guid, inheritedObjectType);
                            aceList.Add(ace);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles values with the ExtendedRight bit: one ACE for all extended rights when
        /// ExtendedRights is null, otherwise one per listed right.
        /// </summary>
        private bool _AddExtendedRightAces(ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account,
            Guid inheritedObjectType, ActiveDirectoryRights rights)
        {
            if ((rights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight)
            {
                if (parameters.ExtendedRights == null)
                {
                    ArsPermission ace = _CreateAce(account, parameters, rights, Guid.Empty, inheritedObjectType);
                    aceList.Add(ace);
                }
                else
                {
                    foreach (ArsExtendedRightObject right in parameters.ExtendedRights)
                    {
                        ArsPermission ace = _CreateAce(account, parameters, rights, right.Guid, inheritedObjectType);
                        aceList.Add(ace);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles values with the Self bit, keyed by ValidatedWrites in the same way.
        /// </summary>
        private bool _AddValidatedWriteAces(ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account,
            Guid inheritedObjectType, ActiveDirectoryRights rights)
        {
            if ((rights & ActiveDirectoryRights.Self) == ActiveDirectoryRights.Self)
            {
                if (parameters.ValidatedWrites == null)
                {
                    ArsPermission ace = _CreateAce(account, parameters, rights, Guid.Empty, inheritedObjectType);
                    aceList.Add(ace);
                }
                else
                {
                    foreach (ArsExtendedRightObject validatedWrite in parameters.ValidatedWrites)
                    {
                        ArsPermission ace = _CreateAce(account, parameters, rights, validatedWrite.Guid, inheritedObjectType);
                        aceList.Add(ace);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each rights value is routed to the first category whose bits it contains, in the order
        /// child, property, extended right, validated write; anything else becomes a single ACE
        /// without an object type. This order decides mixed masks. For example,
        /// CreateChild|ReadProperty with two ChildTypes yields two child-keyed ACEs, and Properties
        /// is ignored for that value.
        /// </summary>
        private void _AddAces(ICollection<ArsPermission> aceList, ArsPermissionParameters parameters,
            IGenericDirectoryObject account, Guid inheritedObjectType)
        {
            foreach (ActiveDirectoryRights rights in parameters.RightsList)
            {
                if (_AddChildRelatedAces(aceList, parameters, account, inheritedObjectType, rights))
                    continue;

                if (_AddPropertyRelatedAces(aceList, parameters, account, inheritedObjectType, rights))
                    continue;

                if (_AddExtendedRightAces(aceList, parameters, account, inheritedObjectType, rights))
                    continue;

                if (_AddValidatedWriteAces(aceList, parameters, account, inheritedObjectType, rights))
                    continue;

                ArsPermission ace = _CreateAce(account, parameters, rights, Guid.Empty, inheritedObjectType);
                aceList.Add(ace);
            }
        }

        /// <summary>
        /// Builds a rule through the descriptor's factory without adding it to the descriptor. The
        /// rule is marked not inherited and takes its inheritance, propagation and allow/deny type
        /// from the parameters. It uses objectGuid and inheritedObjectGuid as given, with
        /// Guid.Empty meaning no specific type. The wrapper gets no resolved account and is not
        /// flagged as a schema default.
        /// </summary>
        private ArsPermission _CreateAce(IGenericDirectoryObject account, ArsPermissionParameters parameters,
            ActiveDirectoryRights rights, Guid objectGuid, Guid inheritedObjectGuid)
        {
            ActiveDirectoryAccessRule accessRule = (ActiveDirectoryAccessRule)_security.AccessRuleFactory(
                account.Sid,
                (int)rights,
                false,
                parameters.InheritanceFlags,
                parameters.PropagationFlags,
                parameters.Type,
                objectGuid,
                inheritedObjectGuid);

            return new ArsPermission(_environment, _object, accessRule);
        }

        public ArsPermissionCollection GetPermissions(ArsPermissionFilter filter)
        {
            ArsPermissionCollection result = new ArsPermissionCollection();
            // Default rules are requested with SecurityIdentifier identities, the same type as the
            // object's rules, so identities are compared SID to SID.
            AuthorizationRuleCollection defaultRules = DefaultADSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));
            // Explicit rules are fetched when either IncludeExplicit or IncludeSchemaDefault is
            // set, because only explicit rules are ever tagged as defaults below. The final
            // keep-or-drop decision is made by filter.Match on the finished wrapper.
            AuthorizationRuleCollection rules =
                _security.GetAccessRules(
                filter.IncludeExplicit || filter.IncludeSchemaDefault,
                filter.IncludeInherited,
                typeof(SecurityIdentifier));
            foreach (AuthorizationRule rule0 in rules)
            {
                // Only directory access rules are classified; any other rule type is skipped.
                ActiveDirectoryAccessRule rule = rule0 as ActiveDirectoryAccessRule;
                if (rule == null)
                    continue;

                ArsSecurityPrincipalObject directAccount;
                ArsSecurityPrincipalObject transitiveAccount;
                // The filter both rejects rules for unwanted accounts and supplies the resolved
                // direct and transitive accounts handed to the wrapper.
                if (!filter.MatchAccount(rule, out directAccount, out transitiveAccount))
                    continue;

                bool isDefaultRule = false;
                // Inherited rules never count as defaults. An explicit rule is a default as soon
                // as any schema default rule covers it.
                if (!rule.IsInherited)
                {
                    foreach (AuthorizationRule defaultRule0 in defaultRules)
                    {
                        if (_CompareAccessRules(rule, (ActiveDirectoryAccessRule)defaultRule0))
                        {
                            isDefaultRule = true;
                            break;
                        }
                    }
                }

                ArsPermission ace = new ArsPermission(_environment, _object, rule, directAccount, transitiveAccount, isDefaultRule);

                if (filter.Match(ace))
                    result.Add(ace);
            }

            return result;
        }

        /// <summary>
        /// A rule counts as default if its rights bits are a subset of the default's and all other
        /// fields match. For example, rights 0x10 against a default of 0x30 passes and against a
        /// default of 0x20 fails.
        /// </summary>
        private static bool _CompareAccessRules(ActiveDirectoryAccessRule objectAce, ActiveDirectoryAccessRule defaultAce)
        {
            if ((objectAce.ActiveDirectoryRights & ~defaultAce.ActiveDirectoryRights) != 0)
                return false;
            if (objectAce.AccessControlType != defaultAce.AccessControlType)
                return false;
            if (objectAce.InheritanceFlags != defaultAce.InheritanceFlags)
                return false;
            if (objectAce.InheritanceType != defaultAce.InheritanceType)
                return false;
            if (objectAce.PropagationFlags != defaultAce.PropagationFlags)
                return false;
            if (objectAce.ObjectType != defaultAce.ObjectType)
                return false;
            if (objectAce.InheritedObjectType != defaultAce.InheritedObjectType)
                return false;
            // Identities are compared by value; both sides are SIDs, as requested in
            // GetPermissions.
            if (!objectAce.IdentityReference.Equals(defaultAce.IdentityReference))
                return false;

            return true;
        }

        /// <summary>
        /// The total is accounts × apply-to passes × rules per rights value. For example, two
        /// accounts, three ApplyToTypes and one ExtendedRight value with two rights give 2 × 3 × 2
        /// = 12 rules. Nothing is added to the descriptor.
        /// </summary>
        public IEnumerable<ArsPermission> CreateAces(ArsPermissionParameters parameters)
        {
            List<ArsPermission> createdACEs = new List<ArsPermission>();
            foreach (ArsSecurityPrincipalObject account in parameters.Accounts)
            {
                _AddAces(createdACEs, parameters, account);
            }

            return createdACEs;
        }

        public void AddPermission(ArsPermission ace)
        {
            // Binds before adding, so the rule goes into the DirectoryEntry's DACL.
            _Bind();
            _security.AddAccessRule(ace.NativeAce);
            _changed.SetChanged();
            securityMasks |= SecurityMasks.Dacl;
        }

        public void RemovePermission(ArsPermission ace)
        {
            _Bind();
            _security.RemoveAccessRule(ace.NativeAce);
            securityMasks |= SecurityMasks.Dacl;
            _changed.SetChanged();
        }

        /// <summary>
        /// Regenerates rules from parameters, using parameters.Accounts, and removes each one from
        /// the DACL. RemoveAccessRule's result is not checked, so the returned list holds every
        /// generated rule whether or not it matched an existing one.
        /// </summary>
        public IEnumerable<ArsPermission> RemovePermissions(ArsSecurityPrincipalObject account, ArsPermissionParameters parameters)
        {
            _Bind();
            IEnumerable<ArsPermission> aces = CreateAces(parameters);

            foreach (ArsPermission ace in aces)
            {
                _security.RemoveAccessRule(ace.NativeAce);
            }

            _changed.SetChanged();
            securityMasks |= SecurityMasks.Dacl;

            return aces;
        }

        public void LockPermissionInheritance(bool removePermissions)
        {
            _Bind();
            // Protects the DACL from inheritance. With removePermissions false, the rules
            // currently inherited are kept as explicit copies; with true, they are dropped.
            _security.SetAccessRuleProtection(true, !removePermissions);
            _changed.SetChanged();
            securityMasks |= SecurityMasks.Dacl;
        }

        public void UnlockPermissionInheritance()
        {
            _Bind();
            // Clears protection so inherited rules apply again; the library ignores the second
            // argument when protection is off.
            _security.SetAccessRuleProtection(false, false);
            _changed.SetChanged();
            securityMasks |= SecurityMasks.Dacl;
        }

        /// <summary>
        /// Pairs a changed bit with the descriptor's source. Value is true only for a descriptor
        /// parsed from cached bytes after SetChanged, and is always false for a flag built with
        /// fromDirectoryEntry true.
        /// </summary>
        private struct SecurityChangedFlag
        {
            private readonly bool _fromDirectoryEntry;

            private bool _changed;

            public SecurityChangedFlag(bool fromDirectoryEntry)
            {
                _fromDirectoryEntry = fromDirectoryEntry;
                _changed = false;
            }

            public void SetChanged()
            {
                _changed = true;
            }

            public bool Value
            {
                get
                {
                    return !_fromDirectoryEntry && _changed;
                }
            }
        }
    }
}
