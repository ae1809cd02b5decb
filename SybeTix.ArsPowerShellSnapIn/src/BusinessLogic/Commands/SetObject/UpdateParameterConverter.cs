using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.SetObject
{
    /// <summary>
    /// Turns the entries of a multi-valued parameter such as -Member into one change: plain values
    /// (or update entries holding them) replace the attribute, while update entries holding
    /// @{Append=...}, @{Delete=...} or @{Clear=...} name the operation. The attribute name is left
    /// empty; the parameters handler supplies it.
    /// </summary>
    internal sealed class UpdateParameterConverter : IUpdateParameterConverter
    {
        private readonly IParameterTransformations transform;

        public UpdateParameterConverter(IParameterTransformations transform)
        {
            this.transform = transform;
        }

        public IAttributeModification GenericUpdateToModification(object update)
        {
            return ToModification(update, values => values);
        }

        /// <summary>
        /// Each value names a directory object and is resolved to its DN.
        /// </summary>
        public IAttributeModification IdentityUpdateToModification(object update)
        {
            return ToModification(update, values => values
                .Select(v => v is IIdentityParameter ? transform.IdentityToDN((IIdentityParameter)v, null) : transform.StringsToDN(new[] { v.ToString() }, null)[0])
                .ToArray());
        }

        private static IAttributeModification ToModification(object update, Func<object[], object[]> convert)
        {
            ModificationType type = ModificationType.Update;
            var values = new List<object>();
            foreach (object entry in ToSequence(update))
            {
                object value = entry is IUpdateParameter ? ((IUpdateParameter)entry).Value : entry;
                Hashtable table = value as Hashtable;
                if (table == null)
                {
                    values.Add(value);
                    continue;
                }
                foreach (DictionaryEntry operation in table)
                {
                    type = (ModificationType)Enum.Parse(typeof(ModificationType), operation.Key.ToString(), true);
                    values.AddRange(ToSequence(operation.Value).Where(v => v != null));
                }
            }
            return new AttributeModificationImpl(null, type, values.Count == 0 ? new object[0] : convert(values.ToArray()));
        }

        private static IEnumerable<object> ToSequence(object value)
        {
            value = value is PSObject ? ((PSObject)value).BaseObject : value;
            if (value == null)
            {
                return Enumerable.Empty<object>();
            }
            if (value is string || !(value is IEnumerable))
            {
                return new[] { value };
            }
            return ((IEnumerable)value).Cast<object>().Select(v => v is PSObject ? ((PSObject)v).BaseObject : v);
        }
    }
}
