/*
 * Wraps one directory object's security descriptor so callers can list its access rules, build new
 * rules from permission parameters, and change its owner, rules or inheritance protection. The
 * constructor uses the object's cached nTSecurityDescriptor bytes when present and otherwise the
 * DirectoryEntry's ObjectSecurity. Every mutating member first calls _Bind, which switches the
 * working descriptor to the DirectoryEntry's copy, so the byte-built descriptor is only ever read.
 * GetPermissions marks explicit rules that match the object class's schema default descriptor, and
 * CreateAces only builds rules without touching the descriptor.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
	public class ArsObjectSecurity
	{
		/// <summary>
		/// Tracks edits to the descriptor and remembers whether that descriptor came from a
		/// DirectoryEntry.
		/// </summary>
		private struct SecurityChangedFlag
		{
			readonly Boolean _fromDirectoryEntry;
			Boolean _changed;

			public SecurityChangedFlag(Boolean fromDirectoryEntry)
			{
				_fromDirectoryEntry = fromDirectoryEntry;
				_changed = false;
			}

			public void SetChanged()
			{
				_changed = true;
			}

			/// <summary>
			/// True only when the flag was created with fromDirectoryEntry false and SetChanged has
			/// been called since then.
			/// </summary>
			public Boolean Value
			{
				get { return !_fromDirectoryEntry && _changed; }
			}
		}

		private readonly LegacyDirectoryObject _object;
		/// <summary>
		/// Working descriptor that all reads and edits use; _Bind may replace it.
		/// </summary>
		private ActiveDirectorySecurity _security;
		/// <summary>
		/// Lazily parsed schema default descriptor; see DefaultADSecurity.
		/// </summary>
		private ActiveDirectorySecurity _defaultADPermissions;
		/// <summary>
		/// Cached owner lookup, filled by the Owner getter or set by its setter.
		/// </summary>
		private ArsSecurityPrincipalObject _owner;
		private SecurityChangedFlag _changed;
		private Boolean _fromDirectoryEntry;
		private readonly IEnvironment _environment;

		/// <summary>
		/// Throws when the object has neither descriptor bytes in nTSecurityDescriptor nor a
		/// DirectoryEntry to read ObjectSecurity from; the message includes the canonical name.
		/// </summary>
		public ArsObjectSecurity(IEnvironment environment, LegacyDirectoryObject obj)
		{
			_object = obj;
			_environment = environment;
			var sd = obj.Properties["nTSecurityDescriptor"];
            if (sd is byte[])
			{
				_security = new ActiveDirectorySecurity();
				_security.SetSecurityDescriptorBinaryForm((byte[]) obj.Properties["nTSecurityDescriptor"]);
				_changed = new SecurityChangedFlag(false);
				_fromDirectoryEntry = false;
			}
			else
				if (obj.DirectoryEntry != null)
				{
					_security = obj.DirectoryEntry.ObjectSecurity;
					_changed = new SecurityChangedFlag(true);
					_fromDirectoryEntry = true;
				}
				else
				{
					throw new System.Exception(
						string.Format("Can't read objects security descriptor: '{0}'", obj.CanonicalName));
				}
		}

		/// <summary>
		/// Does nothing once bound. Otherwise it drops the byte-built descriptor, takes the
		/// DirectoryEntry's ObjectSecurity and starts a new flag for it.
		/// </summary>
		private void _Bind()
		{
			if (_fromDirectoryEntry) return;
			_security = _object.DirectoryEntry.ObjectSecurity;
			_changed = new SecurityChangedFlag(true);
			_fromDirectoryEntry = true;
		}

		/// <summary>
		/// With ApplyToTypes null the rights are expanded once with an empty inherited object type.
		/// Otherwise they are expanded once per listed class, using its Guid, so two classes
		/// produce two full sets of rules.
		/// </summary>
		private void _AddAces(
			ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account)
		{
			if (parameters.ApplyToTypes == null)
				_AddAces(aceList, parameters, account, System.Guid.Empty);
			else
				foreach (ArsClassObject type in parameters.ApplyToTypes)
					_AddAces(aceList, parameters, account, type.Guid);
		}

		/// <summary>
		/// Handles a rights value that contains CreateChild or DeleteChild. It makes one rule with
		/// an empty object type when ChildTypes is null, else one rule per child class. Returning
		/// true tells the caller to skip the remaining categories for this value.
		/// </summary>
		private Boolean _AddChildRelatedAces(
			ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account,
			System.Guid inheritedObjectType, ActiveDirectoryRights rights)
		{
			if ((rights & ActiveDirectoryRights.CreateChild) == ActiveDirectoryRights.CreateChild ||
				(rights & ActiveDirectoryRights.DeleteChild) == ActiveDirectoryRights.DeleteChild)
			{
				if (parameters.ChildTypes == null)
				{
					var ace = _CreateAce(account, parameters, rights, System.Guid.Empty, inheritedObjectType);
					aceList.Add(ace);
				}
				else
				{
					foreach (ArsClassObject type in parameters.ChildTypes)
					{
						var ace = _CreateAce(account, parameters, rights, type.Guid, inheritedObjectType);
						aceList.Add(ace);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles ReadProperty or WriteProperty. With no properties and no property sets it makes
		/// a single unrestricted rule. Otherwise both lists contribute, so two properties and one
		/// property set give three rules.
		/// </summary>
		private Boolean _AddPropertyRelatedAces(
			ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account,
			System.Guid inheritedObjectType, ActiveDirectoryRights rights)
		{
			if ((rights & ActiveDirectoryRights.ReadProperty) == ActiveDirectoryRights.ReadProperty ||
				(rights & ActiveDirectoryRights.WriteProperty) == ActiveDirectoryRights.WriteProperty)
			{
				if (parameters.Properties == null && parameters.PropertySets == null)
				{
					var ace = _CreateAce(account, parameters, rights, System.Guid.Empty, inheritedObjectType);
					aceList.Add(ace);
					return true;
				}
				if (parameters.Properties != null)
					foreach (var prop in parameters.Properties)
					{
						var ace = _CreateAce(account, parameters, rights, prop.Guid, inheritedObjectType);
						aceList.Add(ace);
					}
				if (parameters.PropertySets != null)
					foreach (var propset in parameters.PropertySets)
					{
						var ace = _CreateAce(account, parameters, rights, propset.Guid, inheritedObjectType);
						aceList.Add(ace);
					}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles ExtendedRight: one unrestricted rule when ExtendedRights is null, else one rule
		/// per listed right Guid.
		/// </summary>
		private Boolean _AddExtendedRightAces(
			ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account,
			System.Guid inheritedObjectType, ActiveDirectoryRights rights)
		{
			if ((rights & ActiveDirectoryRights.ExtendedRight) == ActiveDirectoryRights.ExtendedRight)
			{
				if (parameters.ExtendedRights == null)
				{
					var ace = _CreateAce(account, parameters, rights, System.Guid.Empty, inheritedObjectType);
					aceList.Add(ace);
				}
				else
				{
					foreach (var right in parameters.ExtendedRights)
					{
						var ace = _CreateAce(account, parameters, rights, right.Guid, inheritedObjectType);
						aceList.Add(ace);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles the Self right (validated writes): one unrestricted rule when ValidatedWrites is
		/// null, else one rule per listed write Guid.
		/// </summary>
		private Boolean _AddValidatedWriteAces(
			ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account,
			System.Guid inheritedObjectType, ActiveDirectoryRights rights)
		{
			if ((rights & ActiveDirectoryRights.Self) == ActiveDirectoryRights.Self)
			{
				if (parameters.ValidatedWrites == null)
				{
					var ace = _CreateAce(account, parameters, rights, System.Guid.Empty, inheritedObjectType);
					aceList.Add(ace);
				}
				else
				{
					foreach (var write in parameters.ValidatedWrites)
					{
						var ace = _CreateAce(account, parameters, rights, write.Guid, inheritedObjectType);
						aceList.Add(ace);
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// For each rights value the categories are tried in a fixed order: child, property,
		/// extended right, validated write. The first that matches wins. For example,
		/// WriteProperty|ExtendedRight is expanded only by property, and ExtendedRights is ignored.
		/// A value in none of these categories gives one rule with an empty object type.
		/// </summary>
		private void _AddAces(
			ICollection<ArsPermission> aceList, ArsPermissionParameters parameters, IGenericDirectoryObject account,
			System.Guid inheritedObjectType)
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

				var ace = _CreateAce(account, parameters, rights, System.Guid.Empty, inheritedObjectType);
				aceList.Add(ace);
			}
		}

		/// <summary>
		/// Builds an explicit rule (isInherited false) through the working descriptor's rule
		/// factory and wraps it for the object. It does not add the rule to the descriptor.
		/// </summary>
		private ArsPermission _CreateAce(
			IGenericDirectoryObject account, ArsPermissionParameters parameters, ActiveDirectoryRights rights,
			System.Guid objectGuid, System.Guid inheritedObjectGuid)
		{
			var ace = (ActiveDirectoryAccessRule)
				_security.AccessRuleFactory(account.Sid, (Int32)rights, false,
											parameters.InheritanceFlags, parameters.PropagationFlags,
											parameters.Type, objectGuid, inheritedObjectGuid);
			return new ArsPermission(_environment, _object, ace);
		}

		/// <summary>
		/// Parsed on first use from the object class's default SDDL and reused after that.
		/// </summary>
		protected ActiveDirectorySecurity DefaultADSecurity
		{
			get
			{
				if (_defaultADPermissions == null)
				{
					_defaultADPermissions = new ActiveDirectorySecurity();
					_defaultADPermissions.SetSecurityDescriptorSddlForm(_object.ClassObject.DefaultSecurityDescriptorSddl);
				}
				return _defaultADPermissions;
			}
		}

		public Boolean IsChanged
		{
			get { return _changed.Value; }
		}

		/// <summary>
		/// The getter resolves the owner SID through the object's connection and caches the result.
		/// The setter binds first, writes the SID and replaces the cache.
		/// </summary>
		public ArsSecurityPrincipalObject Owner
		{
			get
			{
				if (_owner == null)
				{
					var sid = (SecurityIdentifier) _security.GetOwner(typeof (SecurityIdentifier));
					var idParm = IdentityParameter.FromSid(sid);
					_owner = (ArsSecurityPrincipalObject) _object.Connection.LookupObject(idParm);
				}
				return _owner;
			}
			set
			{
				_Bind();
				_security.SetOwner(value.Sid);
				_owner = value;
				_changed.SetChanged();
			}
		}

		/// <summary>
		/// True when the descriptor blocks rules inherited from parents.
		/// </summary>
		public Boolean PermissionInheritanceLocked
		{
			get { return (_security.AreAccessRulesProtected); }
		}

		public String GetSecurityDescriptorSddlForm(AccessControlSections controlSections)
		{
			return _security.GetSecurityDescriptorSddlForm(controlSections);
		}

		public Byte[] GetSecurityDescriptorBinaryForm()
		{
			return _security.GetSecurityDescriptorBinaryForm();
		}

		/// <summary>
		/// An ACE counts as a schema default when its rights bits are a subset of the default's
		/// and every other field is equal. For example, 0x10 against 0x30 passes and
		/// 0x40 against 0x30 fails.
		/// </summary>
		private static Boolean _CompareAccessRules(ActiveDirectoryAccessRule objectAce, ActiveDirectoryAccessRule defaultAce)
		{

			// Compare active directory rights
			if ((objectAce.ActiveDirectoryRights & ~defaultAce.ActiveDirectoryRights) != 0)
				return false;

			// Compare access types
			if (objectAce.AccessControlType != defaultAce.AccessControlType)
				return false;

			// Compare inheritance flags
			if (objectAce.InheritanceFlags != defaultAce.InheritanceFlags)
				return false;

			// Compare inheritance types
			if (objectAce.InheritanceType != defaultAce.InheritanceType)
				return false;

			// Compare propagation flags
			if (objectAce.PropagationFlags != defaultAce.PropagationFlags)
				return false;

			// Compare object types
			if (objectAce.ObjectType != defaultAce.ObjectType)
				return false;

			// Compare inherited object types
			if (objectAce.InheritedObjectType != defaultAce.InheritedObjectType)
				return false;

			// Compare account identities
			if (!objectAce.IdentityReference.Equals(defaultAce.IdentityReference))
				return false;

			return true;
		}

		/// <summary>
		/// Explicit rules are read when either IncludeExplicit or IncludeSchemaDefault is set,
		/// because schema default rules sit among the explicit ones. Inherited rules are read only
		/// when the filter asks for them. Rules that are not directory access rules are skipped.
		/// The account match runs before the schema default check, and the final filter.Match sees
		/// the built permission together with its flag.
		/// </summary>
		public ArsPermissionCollection GetPermissions(ArsPermissionFilter filter)
		{
			var aceList = new ArsPermissionCollection();

			// Examine the allowed permissions in the security descriptor schema default ACL
			var defaultAllowAces = DefaultADSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));

			// Examine the allowed permissions in the object security descriptor
			AuthorizationRuleCollection aces;
			if (filter.IncludeExplicit || filter.IncludeSchemaDefault)
				aces = _security.GetAccessRules(true, filter.IncludeInherited, typeof(SecurityIdentifier));
			else
				aces = _security.GetAccessRules(false, filter.IncludeInherited, typeof(SecurityIdentifier));

			foreach (var permission in aces)
			{
				var ace = permission as ActiveDirectoryAccessRule;
				if (ace != null)
				{
					ArsSecurityPrincipalObject account;
					IGenericDirectoryObject baseAccount;

					if (filter.MatchAccount(ace, out account, out baseAccount))
					{
						// Inherited rules are never flagged. An explicit rule is flagged when any
						// default rule passes _CompareAccessRules against it.
						var flag = false;

						// If the matching ACE is in the schema default ACL, flag this permission to show that it's a schema default
						if (!ace.IsInherited)
							foreach (var defaultAce in defaultAllowAces)
								if (_CompareAccessRules(ace, (ActiveDirectoryAccessRule)defaultAce))
									flag = true;

						var p = new ArsPermission(
							_environment, _object, (ActiveDirectoryAccessRule)permission, account, baseAccount, flag);
						if (filter.Match(p))
							aceList.Add(p);
					}
				}
			}
			return aceList;

		}

		/// <summary>
		/// Produces one expansion for each account in parameters.Accounts. The descriptor is left
		/// unchanged; pass the results to AddPermission to apply them.
		/// </summary>
		public IEnumerable<ArsPermission> CreateAces(ArsPermissionParameters parameters)
		{
			var aceList = new List<ArsPermission>();

			foreach (var item in parameters.Accounts)
				_AddAces(aceList, parameters, item);

			return aceList;
		}

		/// <summary>
		/// Binds first so the rule is added to the DirectoryEntry's descriptor.
		/// </summary>
		public void AddPermission(ArsPermission ace)
		{
			_Bind();
			_security.AddAccessRule(ace.NativeAce);
			_changed.SetChanged();
		}

		public void RemovePermission(ArsPermission ace)
		{
			_Bind();
			_security.RemoveAccessRule(ace.NativeAce);
			_changed.SetChanged();
		}

		/// <summary>
		/// Binds, builds rules from the same parameters CreateAces uses, removes each one from the
		/// descriptor and returns the rules it built.
		/// </summary>
		public IEnumerable<ArsPermission> RemovePermissions(
			ArsSecurityPrincipalObject account, ArsPermissionParameters parameters)
		{
			_Bind();
			var aceList = CreateAces(parameters);
			foreach (var ace in aceList)
			{
				_security.RemoveAccessRule(ace.NativeAce);
				_changed.SetChanged();
			}
			return aceList;
		}

		/// <summary>
		/// Turns on protection. When removePermissions is true the inherited rules are dropped;
		/// otherwise they are kept as explicit copies.
		/// </summary>
		public void LockPermissionInheritance(Boolean removePermissions)
		{
			_Bind();
			_security.SetAccessRuleProtection(true, !removePermissions);
			_changed.SetChanged();
		}

		/// <summary>
		/// Turns protection off so rules inherited from parents apply again.
		/// </summary>
		public void UnlockPermissionInheritance()
		{
			_Bind();
			_security.SetAccessRuleProtection(false, false);
			_changed.SetChanged();
		}

	}
}
