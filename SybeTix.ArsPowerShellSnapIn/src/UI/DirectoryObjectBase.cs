/*
 * Wraps the cache of one directory object and exposes its attribute values, DN, DirectoryEntry and
 * the connection it was read through. Derived output classes build related objects through the
 * protected object builder. Reads and saves go through the cache.
 */
using System.DirectoryServices;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.UI
{
	public class DirectoryObjectBase
	{
		public DirectoryObjectBase(IObjectCache objectInfo, IOutputObjectBuilder objectBuilder)
		{
			_objectBuilder = objectBuilder;
			_cache = objectInfo;
		}

		protected IOutputObjectBuilder ObjectBuilder
		{
			get { return _objectBuilder; }
		}

		public IObjectCache Cache
		{
			get { return _cache; }
		}

		public object this[string propertyName]
		{
			// Attribute values are read from the cache by name and returned untyped.
			get { return _cache.GetAttributeValue(propertyName); }
		}

		public ArsConnection Connection
		{
			// The connection comes from the directory's Cookie. If that cookie is not an
			// ArsConnection, the cast throws InvalidCastException.
			get { return (ArsConnection)Cache.Directory.Cookie; }
		}

		public void CommitChanges()
		{
			// Changes are saved through the cache's Save, not through the DirectoryEntry property.
			Cache.Save();
		}

		public DirectoryEntry DirectoryEntry
		{
			get { return Cache.GetDirectoryObject().DirectoryEntry; }
		}

		public override string ToString()
		{
			return Cache.Path.DN.ToString();
		}

		private readonly IOutputObjectBuilder _objectBuilder;
		private readonly IObjectCache _cache;
	}
}
