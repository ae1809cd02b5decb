using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// Applies a run's changes to one object: the creation defaults, the -ObjectAttributes
    /// entries, the named parameters and the password, then saves it with the run's controls.
    /// </summary>
    internal sealed class ObjectUpdater : IObjectUpdater
    {
        private readonly ISetObjectConfigBuilder configBuilder;
        private readonly IParametersHandler parametersHandler;
        private readonly IObjectAttributesHandler attributesHandler;
        private readonly IPasswordProcessor passwordProcessor;

        public ObjectUpdater(ISetObjectConfigBuilder configBuilder, IParametersHandler parametersHandler, IObjectAttributesHandler attributesHandler, IPasswordProcessor passwordProcessor)
        {
            this.configBuilder = configBuilder;
            this.parametersHandler = parametersHandler;
            this.attributesHandler = attributesHandler;
            this.passwordProcessor = passwordProcessor;
        }

        public IObjectCache Update(IObjectCache cache, IParameterCollection parameters)
        {
            ISetObjectConfig config = configBuilder.Create(parameters);
            if (config.IsCreation)
            {
                parametersHandler.UpdateCreation(cache, parameters);
            }

            // Named parameters come after -ObjectAttributes, so they win for the same attribute.
            attributesHandler.UpdateAttributes(cache, config);
            parametersHandler.Update(cache, parameters);
            passwordProcessor.SetPassword(config, parameters, cache);
            cache.Save(config.Controls);
            return cache;
        }
    }
}
