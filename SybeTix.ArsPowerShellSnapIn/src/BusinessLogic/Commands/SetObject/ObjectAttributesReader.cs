using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// Reads the name and value pairs of -ObjectAttributes: the entries of a hashtable, or the
    /// properties of any other object, less those that bind by name to one of the cmdlet's own
    /// parameters (a piped row's ParentContainer). Values keep their raw form, so a one-entry
    /// hashtable such as @{Append='x'} still names its operation.
    /// </summary>
    internal sealed class ObjectAttributesReader : IObjectAttributesReader
    {
        private readonly InvocationInfo invocation;

        public ObjectAttributesReader(InvocationInfo invocation)
        {
            this.invocation = invocation;
        }

        private bool BindsToParameter(string name)
        {
            return invocation.MyCommand.Parameters.Values.Any(p =>
                (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) || p.Aliases.Contains(name, StringComparer.OrdinalIgnoreCase))
                && p.ParameterSets.Values.Any(s => s.ValueFromPipelineByPropertyName));
        }

        public IEnumerable<IAttribute> Read(IObjectAttributesParameter objectAttributes)
        {
            if (objectAttributes.Type == ObjectAttributesType.Hashtable)
            {
                return objectAttributes.AsHashtable.Cast<DictionaryEntry>()
                    .Select(e => (IAttribute)new ObjectAttribute(e.Key.ToString(), e.Value))
                    .ToList();
            }

            return objectAttributes.AsPSObject.Properties
                .Where(p => !BindsToParameter(p.Name))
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
