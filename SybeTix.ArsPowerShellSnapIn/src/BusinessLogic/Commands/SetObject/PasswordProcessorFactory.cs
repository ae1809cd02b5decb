/*
 * Chooses the password processor for a directory. An Ars server gets the processor that sets the
 * password directly. Every other server type gets the AD processor, which saves a new object
 * first. Both get the same class factory.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
	internal class PasswordProcessorFactory : IPasswordProcessorFactory
	{
		private readonly IClassFactory classFactory;
		public PasswordProcessorFactory(IClassFactory classFactory)
		{
			this.classFactory = classFactory;
		}

		public IPasswordProcessor Create(IDirectory directory)
		{
			if (directory.ServerType == ServerType.Ars)
			{
				return new ArsPasswordProcessor(classFactory);
			}
			else
				return new AdPasswordProcessor(classFactory);
		}
	}
}
