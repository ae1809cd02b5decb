using System;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Utility;


namespace SybeTix.ArsPowerShellSnapIn.UI
{
	/// <summary>
	/// Provides access to information about remotely managed objects in Active Directory
	/// that have at least one structural object class derived from <c>top</c>
	/// but not from <c>securityPrincipal</c>.
	/// </summary>
	public class GenericDirectoryObject : DirectoryObjectBase, IGenericDirectoryObject
	{
		protected IClassFactory ClassFactory
		{
			get { return _classFactory; }
		}


		protected ITopClass Top
		{
			get { return _top; }
		}


		protected ISecurityPrincipalClass SecurityPrincipal
		{
			get { return _securityPrincipal; }
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="GenericDirectoryObject"/> class.
		/// </summary>
		/// <param name="objectInfo">The <see cref="IObjectCache"/> object that provides access to the <see cref="IGenericDirectoryObject"/> properties and methods.</param>
		/// <param name="classFactory">An implementation of <see cref="IClassFactory"/> required to create class objects for the object.</param>
		/// <param name="objectBuilder">An implementation of <see cref="IOutputObjectBuilder"/> required to create user output.</param>
		public GenericDirectoryObject(IObjectCache objectInfo, IClassFactory classFactory, IOutputObjectBuilder objectBuilder)
			: base(objectInfo, objectBuilder)
		{
			_classFactory = classFactory;
			// Both class views are built once here from the same cache, and the properties below
			// read through them.
			_top = classFactory.GetTop(objectInfo);
			_securityPrincipal = classFactory.GetSecurityPrincipal(objectInfo);
		}


		/// <summary>
		/// Gets the object's full path.
		/// </summary>
		public string Path
		{
			get { return Cache.Path.ToString(); }
		}


		/// <summary>
		/// Gets the object's distinguished name (DN).
		/// </summary>
		public string DN
		{
			get { return Cache.Path.DN.ToString(); }
		}


		/// <summary>
		/// Gets the object's canonical name.
		/// </summary>
		public string CanonicalName
		{
			get { return Cache.Path.DN.CanonicalName; }
		}


		/// <summary>
		/// Gets the object creation date.
		/// </summary>
		public DateTime CreationDate
		{
			get { return Top.CreatedAt; }
		}


		/// <summary>
		/// Gets the date when the information of the object was changed last time.
		/// </summary>
		public DateTime ModificationDate
		{
			get { return Top.ChangedAt; }
		}


		/// <summary>
		/// Gets the object's parent container canonical name.
		/// </summary>
		public string ParentContainer
		{
			// Builds a DistinguishedName from the parent DN only in order to get its canonical
			// form.
			get { return new DistinguishedName(Cache.Path.DN.ParentDN).CanonicalName; }
		}


		/// <summary>
		/// Gets the object's parent container distinguished name (DN).
		/// </summary>
		public string ParentContainerDN
		{
			get { return Cache.Path.DN.ParentDN; }
		}


		/// <summary>
		/// Gets the object name, typically the relative distinguished name (RDN).
		/// </summary>
		public virtual string Name
		{
			get { return Cache.Path.DN.Name; }
		}


		/// <summary>
		/// Gets the object's most derived class.
		/// </summary>
		public string ClassName
		{
			get { return Top.ObjectClass; }
		}


		/// <summary>
		/// Gets a value identifying the object type.
		/// </summary>
		public string Type
		{
			// Same value as ClassName.
			get { return ClassName; }
		}


		/// <summary>
		/// Gets the object's global unique identifier (GUID).
		/// </summary>
		public Guid Guid
		{
			get { return Top.Guid; }
		}


		/// <summary>
		/// Gets the security identifier (SID) of the object.
		/// </summary>
		public SecurityIdentifier Sid
		{
			// Taken from the security principal view even for objects that do not derive from
			// securityPrincipal.
			get { return SecurityPrincipal.Sid; }
		}


		/// <summary>
		/// Gets the object's description.
		/// </summary>
		public string Description
		{
			get { return Top.Description; }
		}


		/// <summary>
		/// Gets the object's display name.
		/// </summary>
		public string DisplayName
		{
			get { return Top.DisplayName; }
		}


		/// <summary>
		/// Gets the GUID assigned to management operation in which the object was modified.
		/// </summary>
		public string OperationID
		{
			get { return Top.OperationID; }
		}


		/// <summary>
		/// Gets the status of management operation in which the object was modified.
		/// </summary>
		public BusinessLogic.ManagementHistory.Operations.OperationStatus OperationStatus
		{
			get { return Top.OperationStatus; }
		}


		/// <summary>
		/// Returns the instance DN as a string.
		/// </summary>
		public override string ToString()
		{
			return DN;
		}




		#region Non-public members

		private readonly IClassFactory _classFactory;
		private readonly ITopClass _top;
		private readonly ISecurityPrincipalClass _securityPrincipal;

		#endregion
	}
}
