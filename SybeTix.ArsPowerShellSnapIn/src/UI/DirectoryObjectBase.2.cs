using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;


namespace SybeTix.ArsPowerShellSnapIn.UI
{
	/// <summary>
	/// Provides common properties and methods of remotely managed objects in Active Directory.
	/// </summary>
	public class DirectoryObjectBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryObjectBase"/> class.
		/// </summary>
		/// <param name="objectInfo">The <see cref="IObjectCache"/> object that provides access to the <see cref="DirectoryObjectBase"/> properties and methods.</param>
		/// <param name="objectBuilder">An implementation of <see cref="IOutputObjectBuilder"/> required to create user output.</param>
		public DirectoryObjectBase(IObjectCache objectInfo, IOutputObjectBuilder objectBuilder)
		{
			_objectBuilder = objectBuilder;
			_cache = objectInfo;
		}


		protected IOutputObjectBuilder ObjectBuilder
		{
			get { return _objectBuilder; }
		}

		/// <summary>
		/// Represents attribute values pulled from the directory and the methods to manage them.
		/// </summary>
		public IObjectCache Cache
		{
			get { return _cache; }
		}


		/// <summary>
		/// Gets the value of the specified single-valued attribute.
		/// </summary>
		public object this[string propertyName]
		{
			get { return _cache.GetAttributeValue(propertyName); }
		}


		/// <summary>
		/// Gets the connection used by the object.
		/// </summary>
		public ArsConnection Connection
		{
			// The directory's Cookie is assumed to hold an ArsConnection. The cast throws
			// otherwise.
			get { return (ArsConnection) Cache.Directory.Cookie; }
		}


		/// <summary>
		/// Updates the object in the directory with the values set in the object.
		/// </summary>
		public void CommitChanges()
		{
			// Writes the changes held in the cache. Until Save is called, nothing reaches the
			// directory.
			Cache.Save();
		}


		/// <summary>
		/// Gets the <see cref="System.DirectoryServices.DirectoryEntry"/> object of the ADSI object represented by the <see cref="DirectoryObjectBase"/>.
		/// </summary>
		public DirectoryEntry DirectoryEntry
		{
			// Fetches the directory object through the cache on every read.
			get { return Cache.GetDirectoryObject().DirectoryEntry; }
		}


		/// <summary>
		/// Returns the instance DN as string.
		/// </summary>
		public override string ToString()
		{
			return Cache.Path.DN.ToString();
		}


		private readonly IOutputObjectBuilder _objectBuilder;
		private readonly IObjectCache _cache;
	}
}
