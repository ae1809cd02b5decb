/*
 * Reads group membership and approval settings from the object's cached attribute values. Members
 * and NestedMembers turn a raw cached value into an array with QConvert.ToArray and yield its
 * elements one by one, and yield nothing when the attribute is absent. AllMembers chains those two
 * sequences. The boolean settings all go through GetBooleanAttributeValue, so an absent attribute
 * reads as false rather than throwing.
 */
using System.Collections.Generic;
using System.Linq;

using IMultiValueAttributeReader = SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.IMultiValueAttributeReader;
using QConvert = SybeTix.ArsPowerShellSnapIn.Utility.QConvert;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    public class ArsGroupClass : GroupClass
    {
        public ArsGroupClass(IObjectCache cache, IMultiValueAttributeReader reader) : base(cache, reader)
        {
        }

        public override IEnumerable<string> Members
        {
            get
            {
                // This getter is an iterator, so the cache is read only when enumeration starts,
                // and read again on every new enumeration.
                var rawValue = Cache.GetAttributeValue("edsaMember");
                if (rawValue != null)
                {
                    foreach (var val in QConvert.ToArray(rawValue))
                    {
                        // A non-string element comes back as null rather than throwing.
                        yield return val as string;
                    }
                }
            }
        }

        public override IEnumerable<string> NestedMembers
        {
            get
            {
                // Same lazy pattern as Members, applied to the indirect membership attribute.
                var rawValue = Cache.GetAttributeValue("edsaMemberIndirect");
                if (rawValue != null)
                {
                    foreach (var val in QConvert.ToArray(rawValue))
                    {
                        yield return val as string;
                    }
                }
            }
        }

        public override IEnumerable<string> AllMembers
        {
            get
            {
                // Direct members come first, then nested ones, with no de-duplication: a name
                // present in both lists is yielded twice.
                foreach (var member in Members)
                {
                    yield return member;
                }
                foreach (var member in NestedMembers)
                {
                    yield return member;
                }
            }
        }

        public override bool ManagerCanUpdateMembershipList
        {
            get
            {
                return GetBooleanAttributeValue("edsaManagerCanUpdateMembershipList");
            }
        }

        public override bool Published
        {
            get
            {
                return GetBooleanAttributeValue("edsvaPublished");
            }
        }

        public override bool RequireManagerApproval
        {
            get
            {
                return GetBooleanAttributeValue("edsvaApprovalByPrimaryOwnerRequired");
            }
        }

        public override bool RequireSecondaryOwnerApproval
        {
            get
            {
                return GetBooleanAttributeValue("edsvaApprovalBySecondaryOwnerRequired");
            }
        }

        public override bool SecondaryOwnerCanUpdateMembershipList
        {
            get
            {
                return GetBooleanAttributeValue("edsvaSecondaryOwnersCanUpdateMembershipList");
            }
        }

        public override IEnumerable<string> SecondaryOwners
        {
            get
            {
                var rawValue = Cache.GetAttributeValue("edsvaSecondaryOwners");
                if (rawValue != null)
                {
                    // Unlike Members, the cache is read as soon as the getter runs, and
                    // Cast<string> throws InvalidCastException on a non-string element when the
                    // sequence is enumerated.
                    return QConvert.ToArray(rawValue).Cast<string>();
                }
                // An absent attribute gives an empty sequence, never null.
                return Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Gets the value for <paramref name="attribute"/> when said value expected to be a Boolean.
        /// A missing value is treated as false.
        /// </summary>
        private bool GetBooleanAttributeValue(string attribute)
        {
            var rawValue = Cache.GetAttributeValue(attribute);
            // The null check comes first so a missing value returns false instead of unboxing
            // null; a value that is not a boxed bool still throws InvalidCastException.
            return ((rawValue != null) && ((bool)rawValue));
        }
    }
}
