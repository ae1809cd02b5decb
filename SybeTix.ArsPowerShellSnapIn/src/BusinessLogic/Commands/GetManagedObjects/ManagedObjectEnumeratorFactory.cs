/*
 * Picks the managed-object enumerator that matches the connected server. ARS gets the variant that
 * sends ownership controls, and every other server type gets the plain AD variant. Each enumerator
 * it creates shares the same injected searcher, and the ARS variant also shares the control
 * builder.
 */
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    internal class ManagedObjectEnumeratorFactory : IManagedObjectEnumeratorFactory
    {
        private readonly IDirectory directory;
        private readonly IAttributeScopeQuery2 asqSearcher;
        private readonly IGetManagedObjectControlBuilder controlBuilder;
        public ManagedObjectEnumeratorFactory(
            IDirectory directory,
            IAttributeScopeQuery2 asqSearcher,
            IGetManagedObjectControlBuilder controlBuilder)
        {
            this.directory = directory;
            this.asqSearcher = asqSearcher;
            this.controlBuilder = controlBuilder;
        }

        public IManagedObjectEnumerator CreateEnumerator()
        {
            // ServerType is read on every call, so the choice follows the directory's value at
            // call time rather than at construction.
            if (directory.ServerType == ServerType.ARS)
                return new ArsManagedObjectEnumerator(asqSearcher, controlBuilder);
            return new AdManagedObjectEnumerator(asqSearcher);
        }
    }
}
