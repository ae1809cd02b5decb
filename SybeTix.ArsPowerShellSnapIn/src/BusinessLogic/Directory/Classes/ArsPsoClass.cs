/*
 * Replaces the base PsoClass AppliesTo, which reads through the reader, with values taken from the
 * cached msDS-PSOAppliesTo attribute. It reads lazily on enumeration, and an absent attribute
 * yields an empty sequence.
 */
using System.Collections.Generic;
using IMultiValueAttributeReader = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.IMultiValueAttributeReader;
using QConvert = SybeTix.ArsPowerShellSnapIn.Utility.QConvert;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class ArsPsoClass : PsoClass
    {
        public ArsPsoClass(IObjectCache cache, IMultiValueAttributeReader reader) : base(cache, reader) { }

        public override IEnumerable<string> AppliesTo
        {
            get
            {
                var rawValue = Cache.GetAttributeValue("msDS-PSOAppliesTo");
                if (rawValue != null)
                {
                    foreach (var val in QConvert.ToArray(rawValue))
                    {
                        // A non-string element is yielded as null.
                        yield return val as string;
                    }
                }
            }
        }
    }
}
