/*
 * Registers the set-object command named "Object.Set" and the services it uses. These validate and
 * convert parameters, resolve the target, read, filter and serialize attributes, build and write
 * modifications, and write the result. A second chain adds password processing: a factory, and a
 * registration for IPasswordProcessor that asks that factory to create a processor for the
 * container's IDirectory.
 */
using Microsoft.Practices.Unity;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.Configuration.Commands
{
    internal static class SetObjectConfiguration
    {
        public static IUnityContainer Configure(IUnityContainer container, bool enableInterception)
        {
            // Each interface here gets one implementation, and each passes enableInterception
            // through unchanged.
            container
                .RegisterSingleton<IParametersValidator, ParametersValidator>(enableInterception)
                .RegisterSingleton<ISetObjectPreProcessor, SetObjectPreProcessor>(enableInterception)
                .RegisterSingleton<IUpdateParameterConverter, UpdateParameterConverter>(enableInterception)
                .RegisterSingleton<ITargetResolver, TargetResolver>(enableInterception)
                .RegisterSingleton<IObjectUpdater, ObjectUpdater>(enableInterception)
                .RegisterSingleton<ISetObjectWriter, SetObjectWriter>(enableInterception)
                .RegisterSingleton<IParameterTransformations, ParameterTransformations>(enableInterception)
                .RegisterSingleton<ISetObjectConfigBuilder, SetObjectConfigBuilder>(enableInterception)
                .RegisterSingleton<IObjectAttributesHandler, ObjectAttributesHandler>(enableInterception)
                .RegisterSingleton<IParametersHandler, ParametersHandler>(enableInterception)
                .RegisterSingleton<IAttributeSerializer, AttributeSerializer>(enableInterception)
                .RegisterSingleton<IAttributeFilter, AttributeFilter>(enableInterception)
                .RegisterSingleton<IModificationBuilder, ModificationBuilder>(enableInterception)
                .RegisterSingleton<IModificationWriter, ModificationWriter>(enableInterception)
                .RegisterSingleton<IObjectAttributesReader, ObjectAttributesReader>(enableInterception)
                .RegisterSingleton<ICommand, SetObjectCommand>("Object.Set", enableInterception);

            // IPasswordProcessor is built by a delegate that passes the resolved IDirectory into
            // the factory's Create. When it runs, both IPasswordProcessorFactory and
            // SybeTix.ArsPowerShellSnapIn.DirectoryAccess.IDirectory must be resolvable, or the
            // resolve fails.
            container
                .RegisterSingleton<IPasswordProcessorFactory, PasswordProcessorFactory>(enableInterception)
                .RegisterFactory<IPasswordProcessor>(c =>
                    c.Resolve<IPasswordProcessorFactory>().Create(c.Resolve<SybeTix.ArsPowerShellSnapIn.DirectoryAccess.IDirectory>()));

            // The same container is returned so configuration calls can be chained.
            return container;
        }
    }
}
