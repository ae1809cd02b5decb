// Stand-in for System.Security.AccessControl's ObjectSecurity and System.DirectoryServices' ActiveDirectorySecurity (Windows only in .NET).
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;

namespace System.Security.AccessControl
{
    /// <summary>A security descriptor held in memory, read from and written to its binary or SDDL form.</summary>
    public abstract class ObjectSecurity
    {
        internal SecurityDescriptorForm Descriptor = new SecurityDescriptorForm();

        protected ObjectSecurity()
        {
        }

        protected bool OwnerModified { get; set; }

        protected bool GroupModified { get; set; }

        protected bool AccessRulesModified { get; set; }

        protected bool AuditRulesModified { get; set; }

        /// <summary>Whether anything was changed (or set from a binary or SDDL form) since the descriptor was read from its object.</summary>
        internal bool IsModified()
        {
            return OwnerModified || GroupModified || AccessRulesModified || AuditRulesModified;
        }

        internal void ResetModified()
        {
            OwnerModified = GroupModified = AccessRulesModified = AuditRulesModified = false;
        }

        private void Replace(SecurityDescriptorForm descriptor)
        {
            Descriptor = descriptor;
            OwnerModified = GroupModified = AccessRulesModified = AuditRulesModified = true;
        }

        public byte[] GetSecurityDescriptorBinaryForm()
        {
            return Descriptor.ToBinary();
        }

        public void SetSecurityDescriptorBinaryForm(byte[] binaryForm)
        {
            Replace(SecurityDescriptorForm.FromBinary(binaryForm));
        }

        public string GetSecurityDescriptorSddlForm(AccessControlSections includeSections)
        {
            return Descriptor.ToSddl(includeSections);
        }

        public void SetSecurityDescriptorSddlForm(string sddlForm)
        {
            Replace(SecurityDescriptorForm.FromSddl(sddlForm));
        }

        public IdentityReference GetOwner(Type targetType)
        {
            return Descriptor.Owner == null ? null : Descriptor.Owner.Translate(targetType);
        }

        public void SetOwner(IdentityReference identity)
        {
            if (identity == null)
                throw new ArgumentNullException(nameof(identity));
            Descriptor.Owner = (SecurityIdentifier)identity.Translate(typeof(SecurityIdentifier));
            OwnerModified = true;
        }

        public bool AreAccessRulesProtected
        {
            get { return (Descriptor.Control & SecurityDescriptorForm.DaclProtected) != 0; }
        }

        /// <summary>
        /// Protects the access rules from inheritance or lifts the protection. On protecting, the inherited rules become
        /// explicit ones when preserveInheritance is true, and are dropped when it is false.
        /// </summary>
        public void SetAccessRuleProtection(bool isProtected, bool preserveInheritance)
        {
            if (isProtected)
            {
                Descriptor.Control |= SecurityDescriptorForm.DaclProtected;
                if (Descriptor.Dacl != null)
                {
                    if (preserveInheritance)
                    {
                        foreach (Ace ace in Descriptor.Dacl)
                            ace.Flags &= unchecked((byte)~Ace.Inherited);
                        SortCanonically(Descriptor.Dacl);
                    }
                    else
                    {
                        Descriptor.Dacl.RemoveAll(ace => ace.IsInherited);
                    }
                }
            }
            else
            {
                Descriptor.Control &= ~SecurityDescriptorForm.DaclProtected;
            }
            AccessRulesModified = true;
        }

        /// <summary>The canonical order of a DACL: explicit denials, explicit grants, then the inherited entries as they were.</summary>
        internal static void SortCanonically(List<Ace> acl)
        {
            var sorted = new List<Ace>(acl.Count);
            sorted.AddRange(acl.FindAll(ace => !ace.IsInherited && ace.Qualifier == AccessControlType.Deny));
            sorted.AddRange(acl.FindAll(ace => !ace.IsInherited && ace.Qualifier == AccessControlType.Allow));
            sorted.AddRange(acl.FindAll(ace => ace.IsInherited));
            acl.Clear();
            acl.AddRange(sorted);
        }
    }
}

namespace System.DirectoryServices
{
    using System.Collections.Generic;
    using System.Security.AccessControl;

    public class ActiveDirectorySecurity : ObjectSecurity
    {
        public ActiveDirectorySecurity()
        {
        }

        /// <summary>
        /// The descriptor of a directory object as read from it with SecurityMasks (owner 1, group 2, DACL 4, SACL 8), which
        /// leave out the other parts, as the directory does: not modified yet.
        /// </summary>
        internal ActiveDirectorySecurity(byte[] binaryForm, int securityMasks)
        {
            Descriptor = new SecurityDescriptorForm { Control = SecurityDescriptorForm.SelfRelative, Dacl = null };
            if (binaryForm != null)
                Descriptor.TakeFrom(SecurityDescriptorForm.FromBinary(binaryForm), securityMasks);
        }

        /// <summary>The object's stored descriptor with the parts SecurityMasks name taken from this one, as the directory writes a descriptor sent with them.</summary>
        internal byte[] MergeInto(byte[] stored, int securityMasks)
        {
            SecurityDescriptorForm result = stored == null ? new SecurityDescriptorForm() : SecurityDescriptorForm.FromBinary(stored);
            result.TakeFrom(Descriptor, securityMasks);
            return result.ToBinary();
        }

        public virtual AccessRule AccessRuleFactory(IdentityReference identityReference, int accessMask, bool isInherited,
            InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AccessControlType type, Guid objectType, Guid inheritedObjectType)
        {
            return new ActiveDirectoryAccessRule(identityReference, accessMask, type, objectType, isInherited, inheritanceFlags, propagationFlags, inheritedObjectType);
        }

        /// <summary>The allow and deny entries of the DACL as rules, their trustees given as targetType (SecurityIdentifier or NTAccount).</summary>
        public AuthorizationRuleCollection GetAccessRules(bool includeExplicit, bool includeInherited, Type targetType)
        {
            var rules = new AuthorizationRuleCollection();
            if (Descriptor.Dacl == null)
                return rules;
            foreach (Ace ace in Descriptor.Dacl)
            {
                if (!ace.IsAccess || (ace.IsInherited ? !includeInherited : !includeExplicit))
                    continue;
                var inheritance = ((ace.Flags & Ace.ContainerInherit) != 0 ? InheritanceFlags.ContainerInherit : InheritanceFlags.None) |
                                  ((ace.Flags & Ace.ObjectInherit) != 0 ? InheritanceFlags.ObjectInherit : InheritanceFlags.None);
                var propagation = ((ace.Flags & Ace.NoPropagate) != 0 ? PropagationFlags.NoPropagateInherit : PropagationFlags.None) |
                                  ((ace.Flags & Ace.InheritOnly) != 0 ? PropagationFlags.InheritOnly : PropagationFlags.None);
                rules.AddRule(AccessRuleFactory(ace.Sid.Translate(targetType), ace.Mask, ace.IsInherited, inheritance, propagation, ace.Qualifier,
                    ace.ObjectType, ace.InheritedObjectType));
            }
            return rules;
        }

        private static Ace ToAce(ObjectAccessRule rule)
        {
            var ace = new Ace
            {
                Sid = (SecurityIdentifier)rule.IdentityReference.Translate(typeof(SecurityIdentifier)),
                Mask = rule.AccessMask,
                ObjectFlags = rule.ObjectFlags,
                ObjectType = rule.ObjectType,
                InheritedObjectType = rule.InheritedObjectType,
            };
            bool deny = rule.AccessControlType == AccessControlType.Deny;
            ace.Type = ace.ObjectFlags == ObjectAceFlags.None ? (deny ? Ace.Denied : Ace.Allowed) : (deny ? Ace.DeniedObject : Ace.AllowedObject);
            if ((rule.InheritanceFlags & InheritanceFlags.ContainerInherit) != 0)
                ace.Flags |= Ace.ContainerInherit;
            if ((rule.InheritanceFlags & InheritanceFlags.ObjectInherit) != 0)
                ace.Flags |= Ace.ObjectInherit;
            if ((rule.PropagationFlags & PropagationFlags.NoPropagateInherit) != 0)
                ace.Flags |= Ace.NoPropagate;
            if ((rule.PropagationFlags & PropagationFlags.InheritOnly) != 0)
                ace.Flags |= Ace.InheritOnly;
            return ace;
        }

        /// <summary>Adds the rule as an explicit entry: merged into an explicit entry that differs only in its rights, else put in canonical place.</summary>
        public void AddAccessRule(ActiveDirectoryAccessRule rule)
        {
            if (rule == null)
                throw new ArgumentNullException(nameof(rule));
            Ace ace = ToAce(rule);
            List<Ace> dacl = Descriptor.Dacl ?? (Descriptor.Dacl = new List<Ace>());
            Ace same = dacl.Find(a => !a.IsInherited && a.SameButMask(ace));
            if (same != null)
                same.Mask |= ace.Mask;
            else if (ace.Qualifier == AccessControlType.Deny)
                dacl.Insert(dacl.FindIndex(a => a.IsInherited || a.Qualifier != AccessControlType.Deny) is int i && i >= 0 ? i : dacl.Count, ace);
            else
                dacl.Insert(dacl.FindIndex(a => a.IsInherited) is int j && j >= 0 ? j : dacl.Count, ace);
            AccessRulesModified = true;
        }

        /// <summary>Takes the rule's rights away from the explicit entries with its trustee, kind, inheritance and object types; drops entries left with none.</summary>
        public bool RemoveAccessRule(ActiveDirectoryAccessRule rule)
        {
            if (rule == null)
                throw new ArgumentNullException(nameof(rule));
            if (Descriptor.Dacl == null)
                return false;
            Ace ace = ToAce(rule);
            bool removed = false;
            foreach (Ace entry in Descriptor.Dacl)
            {
                if (!entry.IsInherited && entry.SameButMask(ace) && (entry.Mask & ace.Mask) != 0)
                {
                    entry.Mask &= ~ace.Mask;
                    removed = true;
                }
            }
            Descriptor.Dacl.RemoveAll(entry => entry.Opaque == null && entry.Mask == 0);
            AccessRulesModified |= removed;
            return removed;
        }
    }
}
