/*
 * A plain holder that pairs an object's DN with its domain name and the directory used to reach
 * it.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.CrossDomain
{
	internal class ObjectInfo
	{
		public String DN;
		public String DomainName;
		public IDirectoryEx Directory;
	}
}
