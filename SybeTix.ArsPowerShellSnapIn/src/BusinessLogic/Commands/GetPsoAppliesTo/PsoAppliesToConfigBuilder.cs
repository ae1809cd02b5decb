/*
 * Resolves the TargetIdentity parameter to the DN of a password settings object and wraps it in a
 * config. The identity is resolved with msDS-PasswordSettings as the class hint, then the object
 * is loaded and its class checked strictly. A failure at either step raises
 * ObjectNotFoundException.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetPsoAppliesTo
{
    using Data;
    using DirectoryAccess;
    using Parameters;

    internal class PsoAppliesToConfigBuilder : IPsoAppliesToConfigBuilder
    {
        private readonly IIdentityDNResolver resolver;
        private readonly IObjectCacheBuilder cacheBuilder;
        private readonly Directory.Classes.IClassFactory classFactory;

        public PsoAppliesToConfigBuilder(IIdentityDNResolver resolver, IObjectCacheBuilder cacheBuilder, Directory.Classes.IClassFactory classFactory)
        {
            this.resolver = resolver;
            this.cacheBuilder = cacheBuilder;
            this.classFactory = classFactory;
        }

        public IPsoAppliesToConfig Create(IParameterCollection parameters)
        {
            return new PsoAppliesToConfig
            {
                PsoDN = ResolveTargetDN(parameters),
            };
        }

        private string ResolveTargetDN(IParameterCollection parameters)
        {
            var value = parameters.Get(ParameterId.TargetIdentity);
            // The cast assumes TargetIdentity is present and holds an IIdentityParameter; no empty
            // check is made here.
            var parameter = (IIdentityParameter)value.Value;
            var identity = parameter.Identity;

            string dn = resolver.GetDN(identity, "msDS-PasswordSettings");
            if (dn == null)
            {
                throw new ObjectNotFoundException(string.Format(StringTable.E_CANT_RESOLVE_OBJECT, identity.Value));
            }

            IObjectCache cache = cacheBuilder.FromDN(dn);
            var targetObject = classFactory.GetTop(cache);
            // This check rejects an object of any other class that the resolver returned, with a
            // message naming its actual class.
            if (!targetObject.StrictCheckObjectClass("msDS-PasswordSettings"))
            {
                throw new ObjectNotFoundException(string.Format(StringTable.E_INVALID_TARGET_OBJECT_CLASS, targetObject.ObjectClass, "msDS-PasswordSettings"));
            }

            return dn;
        }
    }
}
