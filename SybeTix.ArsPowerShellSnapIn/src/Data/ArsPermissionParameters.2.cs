/*
 * Holds the settings for one directory permission entry: a rights mask, an allow or deny type, the
 * accounts it applies to, and lists of properties, property sets, extended rights, validated
 * writes and object classes. Setting ApplyTo derives the inheritance and propagation flags, which
 * are exposed read-only. RightsList splits the rights mask into groups: child, property, extended
 * right, validated write and remainder. The predicates test the stored mask as a whole, not any
 * split part.
 */
using System;
using System.DirectoryServices;
using System.Security.AccessControl;

namespace SybeTix.ArsPowerShellSnapIn.Data
{

	public class ArsPermissionParameters
	{
		/// <summary>
		/// Starts as GenericAll, which contains every bit the four predicates test, so a fresh
		/// instance answers true to all of them.
		/// </summary>
		private ActiveDirectoryRights _rights = ActiveDirectoryRights.GenericAll;
		private System.Collections.Generic.IEnumerable<ActiveDirectoryRights> _rightsList = null;
		/// <summary>
		/// Left at the enum default value, which is Allow.
		/// </summary>
		private AccessControlType _type;
        private ArsSecurityInheritance _applyTo = ArsSecurityInheritance.All;
        /// <summary>
        /// These defaults match what ApplyTo sets for All: ContainerInherit here, and None for the
        /// propagation field below, which is its enum default.
        /// </summary>
        private InheritanceFlags _inheritanceFlags = InheritanceFlags.ContainerInherit;
        private PropagationFlags _propagationFlags;

        private System.Collections.Generic.List<ArsSecurityPrincipalObject> _accounts;
		private System.Collections.Generic.List<ArsPropertyObject> _properties;
		private System.Collections.Generic.List<ArsExtendedRightObject> _propertySets;
		private System.Collections.Generic.List<ArsExtendedRightObject> _extendedRights;
		private System.Collections.Generic.List<ArsExtendedRightObject> _validatedWrites;
		private System.Collections.Generic.List<ArsClassObject> _childTypes;
		private System.Collections.Generic.List<ArsClassObject> _applyToTypes;

		public bool IsPropertyRelated()
		{
			// True when either property bit is present, so a mask holding only ReadProperty counts
			// as property-related.
			return ( (_rights & ActiveDirectoryRights.WriteProperty) == ActiveDirectoryRights.WriteProperty ||
                     (_rights & ActiveDirectoryRights.ReadProperty) == ActiveDirectoryRights.ReadProperty );
		}

		public bool IsChildRelated()
		{
			return ( (_rights & ActiveDirectoryRights.CreateChild) == ActiveDirectoryRights.CreateChild ||
                     (_rights & ActiveDirectoryRights.DeleteChild) == ActiveDirectoryRights.DeleteChild );
		}

		public bool IsExtendedRight()
		{
			return ( (_rights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight );
		}

		public bool IsValidatedWrite()
		{
			// Self is the rights bit that stands for validated writes, matching the
			// ValidatedWrites list.
			return ( (_rights & ActiveDirectoryRights.Self) == ActiveDirectoryRights.Self );
		}

		public ActiveDirectoryRights Rights
		{
			set
			{
				_rights = value;
			}
			get
			{
				return _rights;
			}
		}

		public System.Collections.Generic.IEnumerable<ActiveDirectoryRights> RightsList
		{
			get
			{
				// The split is built on the first read, and that same list is returned on every
				// later read.
				if ( _rightsList == null ) {
					_rightsList = _SplitAccessRights();
				}
				return _rightsList;
			}
		}

		public AccessControlType Type
		{
			set
			{
				_type = value;
			}
			get
			{
				return _type;
			}
		}

		public ArsSecurityInheritance ApplyTo
		{
			set
			{
				_applyTo = value;
				// Each case sets both flags together. InheritOnly keeps the entry off this object
				// and applies it to children. NoPropagateInherit stops inheritance after one
				// level. An unlisted value still stores _applyTo but keeps the previous flags.
				switch ( value ) {
					case ArsSecurityInheritance.All:
						_inheritanceFlags = InheritanceFlags.ContainerInherit;
						_propagationFlags = PropagationFlags.None;
						break;
					case ArsSecurityInheritance.ImmediateChildObjectsOnly:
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
					default:
						break;
				}
			}
			get
			{
				return _applyTo;
			}
		}

		public System.Collections.Generic.List<ArsSecurityPrincipalObject> Accounts
		{
			set
			{
				_accounts = value;
			}
			get
			{
				return _accounts;
			}
		}

		public System.Collections.Generic.List<ArsPropertyObject> Properties
		{
			set
			{
				_properties = value;
			}
			get
			{
				return _properties;
			}
		}

		public System.Collections.Generic.List<ArsExtendedRightObject> PropertySets
		{
			set
			{
				_propertySets = value;
			}
			get
			{
				return _propertySets;
			}
		}

		public System.Collections.Generic.List<ArsExtendedRightObject> ExtendedRights
		{
			set
			{
				_extendedRights = value;
			}
			get
			{
				return _extendedRights;
			}
		}

		public System.Collections.Generic.List<ArsExtendedRightObject> ValidatedWrites
		{
			set
			{
				_validatedWrites = value;
			}
			get
			{
				return _validatedWrites;
			}
		}

		public System.Collections.Generic.List<ArsClassObject> ChildTypes
		{
			set
			{
				_childTypes = value;
			}
			get
			{
				return _childTypes;
			}
		}

		public System.Collections.Generic.List<ArsClassObject> ApplyToTypes
		{
			set
			{
				_applyToTypes = value;
			}
			get
			{
				return _applyToTypes;
			}
		}

		/// <summary>
		/// Read-only here; only the ApplyTo setter changes this value and PropagationFlags.
		/// </summary>
		public InheritanceFlags InheritanceFlags
		{
			get
			{
				return _inheritanceFlags;
			}
		}

		public PropagationFlags PropagationFlags
		{
			get
			{
				return _propagationFlags;
			}
		}

		/// <summary>
		/// Splits the Rights field into a chain of access rights: child-related rights, property-related rights,
		/// extended right and validated write each become a separate entry, and any remaining rights form a last entry.
		/// </summary>
		/// <returns>Chain of ActiveDirectoryRights</returns>
		private System.Collections.Generic.IEnumerable<ActiveDirectoryRights> _SplitAccessRights()
		{
			// Groups are added in a fixed order: child, property, extended right, validated write,
			// then leftover bits.
			var results = new System.Collections.Generic.List<ActiveDirectoryRights>();
			var r = Rights;
			// The predicates read the field _rights, not the local r. Each group then removes its
			// own bits from r, so no bit lands in two entries.
			if ( IsChildRelated() ) {
				// Only the bits actually present are kept, so a mask with CreateChild alone yields
				// an entry of CreateChild, not both child bits.
				results.Add( r & (ActiveDirectoryRights.CreateChild | ActiveDirectoryRights.DeleteChild) );
				r &= ~(ActiveDirectoryRights.CreateChild | ActiveDirectoryRights.DeleteChild);
			}
			if ( IsPropertyRelated() ) {
				results.Add( r & (ActiveDirectoryRights.ReadProperty | ActiveDirectoryRights.WriteProperty) );
				r &= ~(ActiveDirectoryRights.ReadProperty | ActiveDirectoryRights.WriteProperty);
			}
			if ( IsExtendedRight() ) {
				results.Add( ActiveDirectoryRights.ExtendedRight );
				r &= ~(ActiveDirectoryRights.ExtendedRight);
			}
			if ( IsValidatedWrite() ) {
				results.Add( ActiveDirectoryRights.Self );
				r &= ~(ActiveDirectoryRights.Self);
			}
			// Any leftover bits form one last entry, and a zero mask gives an empty list. With the
			// default GenericAll the result is CreateChild|DeleteChild,
			// ReadProperty|WriteProperty, ExtendedRight, Self, then
			// ListChildren|DeleteTree|ListObject|Delete|ReadControl|WriteDacl|WriteOwner.
			if ( r != 0 ) {
				results.Add( r );
			}

			return results;
		}

	}

}
