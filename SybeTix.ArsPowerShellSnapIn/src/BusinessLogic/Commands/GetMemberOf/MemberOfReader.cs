/*
 * Chooses how group memberships are read, based on the connected server type. ARS gets the
 * control-based enumerator, and every other type gets the AD enumerator, which resolves primary
 * groups itself. Read only constructs the sequence, so no directory query runs until the returned
 * sequence is enumerated.
 */
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetMemberOf
{
    internal class MemberOfReader : IMemberOfReader
    {
        private readonly IDirectory directory;
        private readonly IDirectoryObjectSearcher searcher;
        private readonly IDirectorySearchConfigBuilder configBuilder;
        private readonly IObjectCacheBuilder cacheBuilder;
        private readonly IClassFactory classFactory;
        private readonly IAttributeScopeQuery2 asq;
        public MemberOfReader(IDirectory directory, 
            IDirectoryObjectSearcher searcher, 
            IDirectorySearchConfigBuilder configBuilder, 
            IObjectCacheBuilder cacheBuilder, 
            IClassFactory classFactory, 
            IAttributeScopeQuery2 asq)
        {
            this.directory = directory;
            this.searcher = searcher;
            this.configBuilder = configBuilder;
            this.cacheBuilder = cacheBuilder;
            this.classFactory = classFactory;
            this.asq = asq;
        }

        public IObjectSequence Read(IDirectorySearchConfig searchConfig, IMemberOfConfig memberOfConfig)
        {
            // ARS needs only the attribute-scope searcher. The object searcher, config builder,
            // cache builder and class factory are passed only to the AD variant.
            if (directory.ServerType == ServerType.ARS)
                return new ArsMemberOfEnumerator(asq, searchConfig, memberOfConfig);
            return new AdMemberOfEnumerator(searcher, configBuilder, cacheBuilder, classFactory, asq, searchConfig, memberOfConfig);
        }
    }
}
