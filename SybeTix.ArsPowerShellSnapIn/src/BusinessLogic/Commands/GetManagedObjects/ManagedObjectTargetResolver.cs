/*
 * Turns the TargetIdentity parameter into a distinguished name through the injected DN resolver.
 * It throws a not-found error when the resolver returns no DN.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    internal class ManagedObjectTargetResolver : IGetManagedObjectTargetResolver
    {
        private readonly IIdentityDNResolver dnResolver;

        public ManagedObjectTargetResolver(IIdentityDNResolver dnResolver)
        {
            this.dnResolver = dnResolver;
        }

        public string GetTargetDN(IParameterCollection parameters)
        {
            // Expects TargetIdentity to hold an IIdentityParameter; a value of any other type
            // makes this cast throw InvalidCastException.
            var targetIdParam = (IIdentityParameter)parameters.Get(ParameterId.TargetIdentity).Value;
            var identity = targetIdParam.Identity;
            var targetDN = dnResolver.GetDN(identity);
            // A null DN means the identity matched nothing. The exception carries the raw identity
            // value and a formatted message built from it.
            if (targetDN == null)
                throw new DirectoryObjectNotFoundException(identity.Value, string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));
            return targetDN;
        }
    }
}
