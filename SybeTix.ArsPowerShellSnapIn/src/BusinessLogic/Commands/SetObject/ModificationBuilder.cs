using System;
using System.Collections;
using System.Linq;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// A value can carry its own operation, as a one-entry hashtable such as @{Append='x'} or as a
    /// DictionaryEntry whose key names a ModificationType; otherwise it replaces the current
    /// value. A null or empty value clears the attribute.
    /// </summary>
    internal sealed class ModificationBuilder : IModificationBuilder
    {
        public IAttributeModification GetModification(IAttribute attribute)
        {
            ModificationType type = ModificationType.Update;
            object value = Unwrap(attribute.Value);

            Hashtable table = value as Hashtable;
            if (table != null && table.Count == 1)
            {
                DictionaryEntry entry = table.Cast<DictionaryEntry>().First();
                type = GetModificationType(entry.Key);
                value = Unwrap(entry.Value);
            }
            else if (value is DictionaryEntry)
            {
                DictionaryEntry entry = (DictionaryEntry)value;
                type = GetModificationType(entry.Key);
                value = Unwrap(entry.Value);
            }

            if (value == null || string.Empty == value as string)
            {
                return new AttributeModificationImpl(attribute.Name, ModificationType.Clear, new object[0]);
            }

            return new AttributeModificationImpl(attribute.Name, type, ToValues(value));
        }

        /// <summary>
        /// Takes a ModificationType, its name in any case, or its number.
        /// </summary>
        private static ModificationType GetModificationType(object key)
        {
            string name = Unwrap(key) as string;
            return name != null
                ? (ModificationType)Enum.Parse(typeof(ModificationType), name, true)
                : (ModificationType)Convert.ToInt32(Unwrap(key));
        }

        private static object[] ToValues(object value)
        {
            // A string, a byte array or a hashtable is one value; any other collection gives one value per item.
            if (value is string || value is byte[] || value is IDictionary || !(value is IEnumerable))
            {
                return new[] { value };
            }
            return ((IEnumerable)value).Cast<object>().Select(Unwrap).ToArray();
        }

        private static object Unwrap(object value)
        {
            PSObject psObject = value as PSObject;
            return psObject != null ? psObject.BaseObject : value;
        }
    }
}
