/*
 * Presents a generic directory object for output. Naming properties such as Path, DN,
 * CanonicalName, Name and the parent values are worked out from the cache's path on every read.
 * Timestamps, class, GUID, description and display name come from a "top" class view, and Sid
 * comes from a security-principal view. The class factory builds both views once, in the
 * constructor.
 */
using System;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
	public class GenericDirectoryObject : DirectoryObjectBase, IGenericDirectoryObject
	{
		public GenericDirectoryObject(IObjectCache objectInfo, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
			: base(objectInfo, objectBuilder)
		{
			_classFactory = classFactory;
			// Both views are built once here from the same cache, and every later property read
			// reuses them.
			_top = classFactory.GetTop(objectInfo);
			_securityPrincipal = classFactory.GetSecurityPrincipal(objectInfo);
		}

		protected IClassFactory ClassFactory
		{
			get
			{
				return _classFactory;
			}
		}

		protected ITopClass Top
		{
			get
			{
				return _top;
			}
		}

		protected ISecurityPrincipalClass SecurityPrincipal
		{
			get
			{
				return _securityPrincipal;
			}
		}

		public string Path
		{
			get { return Cache.Path.ToString(); }
		}

		public string DN
		{
			get { return Cache.Path.DN.ToString(); }
		}

		public string CanonicalName
		{
			get { return Cache.Path.DN.CanonicalName; }
		}

		public DateTime CreationDate
		{
			get
			{
				return Top.CreatedAt;
			}
		}

		public DateTime ModificationDate
		{
			get
			{
				return Top.ChangedAt;
			}
		}

		public string ParentContainer
		{
			get
			{
				// The parent DN string is wrapped in a new DistinguishedName to get its canonical
				// form. ParentContainerDN below returns the same parent as the raw DN string.
				return new DistinguishedName(Cache.Path.DN.ParentDN).CanonicalName;
			}
		}

		public string ParentContainerDN
		{
			get
			{
				return Cache.Path.DN.ParentDN;
			}
		}

		/// <summary>
		/// Name is virtual so derived classes can supply a different name. By default it is the
		/// name part of the cached DN.
		/// </summary>
		public virtual string Name
		{
			get
			{
				return Cache.Path.DN.Name;
			}
		}

		public string ClassName
		{
			get
			{
				return Top.ObjectClass;
			}
		}

		public string Type
		{
			// Type is an alias of ClassName and returns the same object class.
			get { return ClassName; }
		}

		public Guid Guid
		{
			get
			{
				return Top.Guid;
			}
		}

		public SecurityIdentifier Sid
		{
			get
			{
				return SecurityPrincipal.Sid;
			}
		}

		public string Description
		{
			get
			{
				return Top.Description;
			}
		}

		public string DisplayName
		{
			get
			{
				return Top.DisplayName;
			}
		}

		public override string ToString()
		{
			// Returns the same DN text as the base ToString.
			return DN;
		}

		private readonly IClassFactory _classFactory;

		private readonly ITopClass _top;
		private readonly ISecurityPrincipalClass _securityPrincipal;
	}
}
