namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// A change to one attribute: its name, the kind of change and the values it uses.
    /// </summary>
    public class AttributeModificationImpl : IAttributeModification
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
