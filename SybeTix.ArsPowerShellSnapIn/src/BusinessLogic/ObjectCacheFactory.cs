/*
 * Creates ObjectCache instances for a DN, all sharing the directory given at construction.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic
{
	public class ObjectCacheFactory : IObjectCacheFactory
	{
		private readonly IDirectory _directory;


		public ObjectCacheFactory(IDirectory directory)
		{
			_directory = directory;
		}


		public IObjectCache Create(string dn)
		{
			return new ObjectCache(_directory, dn);
		}
	}
}
