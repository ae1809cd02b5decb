using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// Reads the name and value pairs of -ObjectAttributes: the entries of a hashtable, or the
    /// properties of any other object. Values keep their raw form, so a one-entry hashtable such
    /// as @{Append='x'} still names its operation.
    /// </summary>
    internal sealed class ObjectAttributesReader : IObjectAttributesReader
    {
        public IEnumerable<IAttribute> Read(IObjectAttributesParameter objectAttributes)
        {
            if (objectAttributes.Type == ObjectAttributesType.Hashtable)
            {
                return objectAttributes.AsHashtable.Cast<DictionaryEntry>()
                    .Select(e => (IAttribute)new ObjectAttribute(e.Key.ToString(), e.Value))
                    .ToList();
            }

            return objectAttributes.AsPSObject.Properties
                .Select(p => (IAttribute)new ObjectAttribute(p.Name, p.Value))
                .ToList();
        }
    }

    /// <summary>
    /// An attribute name with its value as given, not yet converted.
    /// </summary>
    internal sealed class ObjectAttribute : IAttribute
    {
        public ObjectAttribute(string name, object value)
        {
            Name = name;
            Value = value is PSObject ? ((PSObject)value).BaseObject : value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
