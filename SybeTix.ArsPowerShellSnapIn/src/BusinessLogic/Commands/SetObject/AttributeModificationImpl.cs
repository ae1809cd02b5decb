namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// One pending change to a single attribute: its name, the kind of change and the values.
    /// </summary>
    internal sealed class AttributeModificationImpl : IAttributeModification
    {
        public AttributeModificationImpl(string name, ModificationType type, object[] values)
        {
            Name = name;
            Type = type;
            Values = values;
        }

        public string Name { get; private set; }

        public ModificationType Type { get; private set; }

        public object[] Values { get; private set; }
    }
}
