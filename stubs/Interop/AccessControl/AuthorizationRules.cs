// Stand-in for the rule classes of System.Security.AccessControl and System.DirectoryServices' ActiveDirectoryAccessRule (Windows only in .NET).
using System;
using System.Collections;
using System.DirectoryServices;
using System.Security.Principal;

namespace System.Security.AccessControl
{
    public abstract class AuthorizationRule
    {
        private readonly IdentityReference _identity;
        private readonly int _accessMask;
        private readonly bool _isInherited;
        private readonly InheritanceFlags _inheritanceFlags;
        private readonly PropagationFlags _propagationFlags;

        protected internal AuthorizationRule(IdentityReference identity, int accessMask, bool isInherited, InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags)
        {
            if (identity == null)
                throw new ArgumentNullException(nameof(identity));
            if (accessMask == 0)
                throw new ArgumentException("The access mask must not be zero.", nameof(accessMask));
            // Only a null identity and a zero mask are rejected here; .NET also throws for
            // inheritance or propagation flags outside their defined bits, and for an identity
            // that cannot be translated to a SecurityIdentifier.
            _identity = identity;
            _accessMask = accessMask;
            _isInherited = isInherited;
            _inheritanceFlags = inheritanceFlags;
            _propagationFlags = inheritanceFlags == InheritanceFlags.None ? PropagationFlags.None : propagationFlags;
        }

        public IdentityReference IdentityReference
        {
            get { return _identity; }
        }

        protected internal int AccessMask
        {
            get { return _accessMask; }
        }

        public bool IsInherited
        {
            get { return _isInherited; }
        }

        public InheritanceFlags InheritanceFlags
        {
            get { return _inheritanceFlags; }
        }

        public PropagationFlags PropagationFlags
        {
            get { return _propagationFlags; }
        }
    }

    public abstract class AccessRule : AuthorizationRule
    {
        private readonly AccessControlType _type;

        protected AccessRule(IdentityReference identity, int accessMask, bool isInherited, InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, AccessControlType type)
            : base(identity, accessMask, isInherited, inheritanceFlags, propagationFlags)
        {
            // .NET's AccessRule throws ArgumentOutOfRangeException for a type other than Allow or
            // Deny; this stub keeps any value it is given.
            _type = type;
        }

        public AccessControlType AccessControlType
        {
            get { return _type; }
        }
    }

    public abstract class ObjectAccessRule : AccessRule
    {
        private readonly Guid _objectType;
        private readonly Guid _inheritedObjectType;

        protected ObjectAccessRule(IdentityReference identity, int accessMask, bool isInherited, InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags,
            Guid objectType, Guid inheritedObjectType, AccessControlType type)
            : base(identity, accessMask, isInherited, inheritanceFlags, propagationFlags, type)
        {
            // Both GUIDs are kept as given here, whereas .NET empties the object type when the
            // mask has no right that takes one, and empties the inherited object type when the
            // inheritance flags lack ContainerInherit. So ObjectFlags can differ from .NET's for
            // the same arguments.
            _objectType = objectType;
            _inheritedObjectType = inheritedObjectType;
        }

        public Guid ObjectType
        {
            get { return _objectType; }
        }

        public Guid InheritedObjectType
        {
            get { return _inheritedObjectType; }
        }

        /// <summary>Which of the two object types the rule names (an empty GUID names none).</summary>
        public ObjectAceFlags ObjectFlags
        {
            get
            {
                return (_objectType != Guid.Empty ? ObjectAceFlags.ObjectAceTypePresent : ObjectAceFlags.None) |
                       (_inheritedObjectType != Guid.Empty ? ObjectAceFlags.InheritedObjectAceTypePresent : ObjectAceFlags.None);
            }
        }
    }

    public sealed class AuthorizationRuleCollection : ReadOnlyCollectionBase
    {
        public AuthorizationRuleCollection()
        {
        }

        public void AddRule(AuthorizationRule rule)
        {
            InnerList.Add(rule);
        }
    }
}

namespace System.DirectoryServices
{
    using System.Security.AccessControl;

    public class ActiveDirectoryAccessRule : ObjectAccessRule
    {
        internal ActiveDirectoryAccessRule(IdentityReference identity, int accessMask, AccessControlType type, Guid objectType, bool isInherited,
            InheritanceFlags inheritanceFlags, PropagationFlags propagationFlags, Guid inheritedObjectType)
            : base(identity, accessMask, isInherited, inheritanceFlags, propagationFlags, objectType, inheritedObjectType, type)
        {
        }

        public ActiveDirectoryRights ActiveDirectoryRights
        {
            get { return (ActiveDirectoryRights)AccessMask; }
        }

        /// <summary>The inheritance the flags describe: none, all, descendents (inherit only), self and children (no propagation), or children.</summary>
        public ActiveDirectorySecurityInheritance InheritanceType
        {
            get
            {
                if ((InheritanceFlags & InheritanceFlags.ContainerInherit) == 0)
                    return ActiveDirectorySecurityInheritance.None;
                bool noPropagate = (PropagationFlags & PropagationFlags.NoPropagateInherit) != 0;
                bool inheritOnly = (PropagationFlags & PropagationFlags.InheritOnly) != 0;
                if (noPropagate)
                    return inheritOnly ? ActiveDirectorySecurityInheritance.Children : ActiveDirectorySecurityInheritance.SelfAndChildren;
                return inheritOnly ? ActiveDirectorySecurityInheritance.Descendents : ActiveDirectorySecurityInheritance.All;
            }
        }
    }
}
