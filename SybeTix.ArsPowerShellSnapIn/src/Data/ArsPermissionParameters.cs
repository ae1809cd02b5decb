/*
 * Holds the parameters of a directory permission: rights, allow or deny, scope, accounts and the
 * object types the permission refers to. Setting ApplyTo also derives InheritanceFlags and
 * PropagationFlags, which have no setters of their own. RightsList splits Rights into groups that
 * each concern one kind of target: child objects, properties, extended rights, validated writes,
 * and the rest. That list is computed on first read and then cached. The Is... helpers test single
 * right bits and drive the split.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.AccessControl;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsPermissionParameters
    {
        /// <summary>
        /// GenericAll sets every bit the Is... helpers test, so an untouched instance splits into
        /// five groups in RightsList.
        /// </summary>
        private ActiveDirectoryRights _rights = ActiveDirectoryRights.GenericAll;
        private IEnumerable<ActiveDirectoryRights> _rightsList = null;
        /// <summary>
        /// Starts as Allow, the zero member of AccessControlType.
        /// </summary>
        private AccessControlType _type;
        private ArsSecurityInheritance _applyTo = ArsSecurityInheritance.All;
        /// <summary>
        /// These initial flags, with _propagationFlags at None, equal what the ApplyTo setter
        /// derives for All.
        /// </summary>
        private InheritanceFlags _inheritanceFlags = InheritanceFlags.ContainerInherit;
        private PropagationFlags _propagationFlags;
        private List<ArsSecurityPrincipalObject> _accounts;
        private List<ArsPropertyObject> _properties;
        private List<ArsExtendedRightObject> _propertySets;
        private List<ArsExtendedRightObject> _extendedRights;
        private List<ArsExtendedRightObject> _validatedWrites;
        private List<ArsClassObject> _childTypes;
        private List<ArsClassObject> _applyToTypes;

        public ArsPermissionParameters()
        {
        }

        public bool IsPropertyRelated()
        {
            // Either property bit is enough; a value holding only WriteProperty still counts.
            return ((_rights & ActiveDirectoryRights.WriteProperty) == ActiveDirectoryRights.WriteProperty ||
                (_rights & ActiveDirectoryRights.ReadProperty) == ActiveDirectoryRights.ReadProperty);
        }

        public bool IsChildRelated()
        {
            return ((_rights & ActiveDirectoryRights.CreateChild) == ActiveDirectoryRights.CreateChild ||
                (_rights & ActiveDirectoryRights.DeleteChild) == ActiveDirectoryRights.DeleteChild);
        }

        public bool IsExtendedRight()
        {
            return (_rights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight;
        }

        public bool IsValidatedWrite()
        {
            return (_rights & ActiveDirectoryRights.Self) == ActiveDirectoryRights.Self;
        }

        public ActiveDirectoryRights Rights
        {
            get { return _rights; }
            set { _rights = value; }
        }

        public IEnumerable<ActiveDirectoryRights> RightsList
        {
            get
            {
                // Computed once on first read. Later changes to Rights leave the cached list as it
                // was, so set Rights before reading this.
                if (_rightsList == null)
                {
                    _rightsList = _SplitAccessRights();
                }
                return _rightsList;
            }
        }

        public AccessControlType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public ArsSecurityInheritance ApplyTo
        {
            get { return _applyTo; }
            set {
                    _applyTo = value;
                    // InheritOnly keeps the entry off the object itself and NoPropagateInherit
                    // stops inheritance after one level. ContainerInherit is the only inheritance
                    // flag used here, and object-only scope sets both flags to None.
                    switch (_applyTo)
                    {
                        case ArsSecurityInheritance.ImmediateChildObjectsOnly: // means "this and all immediate child objects" in ADUC
                            _inheritanceFlags = InheritanceFlags.ContainerInherit;
                            _propagationFlags = PropagationFlags.NoPropagateInherit | PropagationFlags.InheritOnly;
                            break;
                        case ArsSecurityInheritance.ChildObjects:
                            _inheritanceFlags = InheritanceFlags.ContainerInherit;
                            _propagationFlags = PropagationFlags.InheritOnly;
                            break;
                        case ArsSecurityInheritance.ThisObjectOnly:
                            _inheritanceFlags = InheritanceFlags.None;
                            _propagationFlags = PropagationFlags.None;
                            break;
                        case ArsSecurityInheritance.ThisObjectAndImmediateChildObjects:
                            _inheritanceFlags = InheritanceFlags.ContainerInherit;
                            _propagationFlags = PropagationFlags.NoPropagateInherit;
                            break;
                        case ArsSecurityInheritance.All:
                            _inheritanceFlags = InheritanceFlags.ContainerInherit;
                            _propagationFlags = PropagationFlags.None;
                            break;
                        // Any other value keeps the previously derived flags.
                        default:
                            break;
                    }
                }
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

        public List<ArsExtendedRightObject> ExtendedRights
        {
            get { return _extendedRights; }
            set { _extendedRights = value; }
        }

        public List<ArsExtendedRightObject> ValidatedWrites
        {
            get { return _validatedWrites; }
            set { _validatedWrites = value; }
        }

        public List<ArsClassObject> ChildTypes
        {
            get { return _childTypes; }
            set { _childTypes = value; }
        }

        public List<ArsClassObject> ApplyToTypes
        {
            get { return _applyToTypes; }
            set { _applyToTypes = value; }
        }

        public InheritanceFlags InheritanceFlags
        {
            get { return _inheritanceFlags; }
        }

        public PropagationFlags PropagationFlags
        {
            get { return _propagationFlags; }
        }

        /// <summary>
        /// Example: ReadProperty | WriteProperty | Delete yields [ReadProperty | WriteProperty,
        /// Delete], and ExtendedRight | Self yields [ExtendedRight, Self]. The order is child,
        /// property, extended right, validated write, then the rest, and no bit appears in two
        /// entries.
        /// </summary>
        private IEnumerable<ActiveDirectoryRights> _SplitAccessRights()
        {
            // Don't mix rights pertaining to different object types
            List<ActiveDirectoryRights> splitList = new List<ActiveDirectoryRights>();
            
            ActiveDirectoryRights remaining = Rights;
            if (IsChildRelated())
            {
                // Only the child bits actually present are kept, so CreateChild alone gives an
                // entry of just CreateChild.
                splitList.Add(remaining & (ActiveDirectoryRights.CreateChild | ActiveDirectoryRights.DeleteChild));
                remaining &= ~(ActiveDirectoryRights.CreateChild | ActiveDirectoryRights.DeleteChild);
            }

            if (IsPropertyRelated())
            {
                splitList.Add(remaining & (ActiveDirectoryRights.ReadProperty | ActiveDirectoryRights.WriteProperty));
                remaining &= ~(ActiveDirectoryRights.ReadProperty | ActiveDirectoryRights.WriteProperty);
            }

            if (IsExtendedRight())
            {
                splitList.Add(ActiveDirectoryRights.ExtendedRight);
                remaining &= ~ActiveDirectoryRights.ExtendedRight;
            }

            if (IsValidatedWrite())
            {
                splitList.Add(ActiveDirectoryRights.Self);
                remaining &= ~ActiveDirectoryRights.Self;
            }

            // Whatever remains should be added as a distinct entity
            if (remaining != 0)
                splitList.Add(remaining);


            // Rights of zero yields an empty list.
            return splitList;
        }
    }
}
