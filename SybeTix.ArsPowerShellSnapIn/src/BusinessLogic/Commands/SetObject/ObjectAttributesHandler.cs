namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// Writes each -ObjectAttributes entry that passes the filter, deserialized when asked, as one
    /// modification. A new object has nothing to clear, so clearing changes are skipped on creation.
    /// </summary>
    internal sealed class ObjectAttributesHandler : IObjectAttributesHandler
    {
        private readonly IAttributeFilter filter;
        private readonly IAttributeSerializer serializer;
        private readonly IModificationBuilder builder;
        private readonly IModificationWriter writer;

        public ObjectAttributesHandler(IAttributeFilter filter, IAttributeSerializer serializer, IModificationBuilder builder, IModificationWriter writer)
        {
            this.filter = filter;
            this.serializer = serializer;
            this.builder = builder;
            this.writer = writer;
        }

        public void UpdateAttributes(IObjectCache cache, ISetObjectConfig config)
        {
            foreach (IAttribute attribute in config.ObjectAttributes)
            {
                if (!filter.Matches(config, attribute))
                {
                    continue;
                }

                IAttributeModification modification = builder.GetModification(serializer.Deserialize(config, attribute));
                if (config.IsCreation && modification.Type == ModificationType.Clear)
                {
                    continue;
                }
                writer.ApplyModification(cache, modification);
            }
        }
    }
}
