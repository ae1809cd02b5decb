/*
 * Turns one requested attribute change into calls on the object cache. Appends and deletes go
 * value by value, a clear sets the attribute to null, and an update replaces the whole value.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// Queues one attribute change on the cached object; nothing is sent until the cache is saved.
    /// </summary>
    internal sealed class ModificationWriter : IModificationWriter
    {
        public void ApplyModification(IObjectCache cache, IAttributeModification modification)
        {
            // A type not listed below matches no case and changes nothing.
            switch (modification.Type)
            {
                case ModificationType.Append:
                    // Each value gets its own call, so two values give two AddAttributeValue calls
                    // on the same attribute name.
                    foreach (object value in modification.Values)
                    {
                        cache.AddAttributeValue(modification.Name, value);
                    }
                    break;
                case ModificationType.Delete:
                    foreach (object value in modification.Values)
                    {
                        cache.DeleteAttributeValue(modification.Name, value);
                    }
                    break;
                case ModificationType.Clear:
                    // Null stands for the attribute having no value at all.
                    cache.SetAttributeValue(modification.Name, null);
                    break;
                case ModificationType.Update:
                    object[] values = modification.Values;
                    // A single value goes in unwrapped, so {"x"} is stored as "x", while {"a","b"}
                    // or an empty array goes in as the array itself.
                    cache.SetAttributeValue(modification.Name, values.Length == 1 ? values[0] : values);
                    break;
            }
        }
    }
}
