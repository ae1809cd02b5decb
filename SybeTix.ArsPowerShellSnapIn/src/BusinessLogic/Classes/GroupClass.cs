/*
 * Wraps a group object so callers can read its membership, mail addresses, RID and its
 * groupType-derived type and scope, and can change the type and scope. Single values come from the
 * object cache held by the base class. Multi-valued lists stream lazily from the attribute reader,
 * which the constructor also keeps in its own field. Writes go back through the cache only when
 * the computed groupType differs from the stored one. ArsGroupClass keeps the same members but
 * takes membership from two cached attributes instead of the reader.
 */
using ActiveDs;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Utility;
using System.Collections.Generic;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
    public class GroupClass : CommonProperties, IGroupClass
    {
        public GroupClass(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {
            _reader = reader;
        }

        /// <summary>
        ///     group RID, or 0 if not set.
        /// </summary>
        public int PrimaryGroupToken
        {
            get
            {
                object value = Cache.GetAttributeValue("primaryGroupToken");
                // Returns 0 when the attribute is absent, so this property never fails on a null
                // value the way the groupType casts below do.
                return value == null ? 0 : (int) value;
            }
        }

        /// <summary>
        ///     The list of the email addresses that are associated with recipient group.
        /// </summary>
        public IEnumerable<string> ProxyAddresses
        {
            get
            {
                // As an iterator, nothing is read until the caller enumerates. The using block
                // disposes the enumerator when enumeration ends or the caller stops early. Values
                // that are not strings come out as null.
                using (IValueEnumerator enumerator = _reader.ReadDirect(Cache.Path.DN.ToString(), "proxyAddresses", 100))
                    foreach (object value in enumerator)
                        yield return value as string;
            }
        }

        /// <summary>
        ///     Group type.
        /// </summary>
        public GroupType GroupType
        {
            get
            {
                // A clear SECURITY_ENABLED bit means Distribution and a set one means Security. A
                // missing groupType throws when unboxed.
                var groupTypeInt = (int) Cache.GetAttributeValue("groupType");
                return (groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_SECURITY_ENABLED) == 0
                    ? GroupType.Distribution
                    : GroupType.Security;
            }
            set
            {
                var groupTypeInt = (int) Cache.GetAttributeValue("groupType");
                // The top bit is set only when the group is not already security-enabled, so
                // assigning the current type writes nothing. int | uint widens to long and the
                // cast back wraps: for example, 2 becomes 0x80000002, which is negative as an int.
                if (value == GroupType.Security && (groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_SECURITY_ENABLED) == 0)
                    Cache.SetAttributeValue("groupType", (int) (groupTypeInt | 0x80000000));
                // Masking with 0x7FFFFFFF clears only the top bit and keeps the scope bits. For
                // example, 0x80000004 becomes 4.
                if (value == GroupType.Distribution && (groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_SECURITY_ENABLED) != 0)
                    Cache.SetAttributeValue("groupType", groupTypeInt & 0x7FFFFFFF);
            }
        }

        /// <summary>
        ///     Group scope.
        /// </summary>
        public GroupScope GroupScope
        {
            get
            {
                var groupTypeInt = (int) Cache.GetAttributeValue("groupType");
                // Flags are tested in the order domain local, global, universal, so the first one
                // that is set wins. If none is set, the result is Undefined.
                if ((groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP) != 0)
                    return GroupScope.DomainLocal;
                if ((groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_GLOBAL_GROUP) != 0)
                    return GroupScope.Global;
                if ((groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_UNIVERSAL_GROUP) != 0)
                    return GroupScope.Universal;
                return GroupScope.Undefined;
            }
            set
            {
                var groupTypeInt = (int) Cache.GetAttributeValue("groupType");
                int groupTypeIntNew = groupTypeInt;
                // Only a move out of universal, or into universal, rewrites the scope bits, and
                // every other bit, including the security flag, is kept. Requesting the current
                // scope or Undefined leaves groupTypeIntNew equal to groupTypeInt, so nothing is
                // written.
                switch (value)
                {
                    case GroupScope.DomainLocal:
                        if ((groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_UNIVERSAL_GROUP) != 0)
                        {
                            groupTypeIntNew &= unchecked((int) ~ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_UNIVERSAL_GROUP);
                            groupTypeIntNew |= (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP;
                        }
                        // This test reads the original value, and the exception is raised before
                        // any write, so a global group is left unchanged.
                        if ((groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_GLOBAL_GROUP) != 0)
                            throw new ConstraintViolationException(StringTable.E_CANNOT_CHANGE_GROUP_SCOPE_FROM_DOMAIN_LOCAL_TO_GLOBAL);
                        break;
                    case GroupScope.Global:
                        if ((groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_UNIVERSAL_GROUP) != 0)
                        {
                            // For a security universal group this clears UNIVERSAL and sets
                            // GLOBAL, leaving the security bit in place.
                            groupTypeIntNew &= unchecked((int) ~ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_UNIVERSAL_GROUP);
                            groupTypeIntNew |= (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_GLOBAL_GROUP;
                        }
                        // A domain-local group is rejected here, again before anything is written.
                        if ((groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP) != 0)
                            throw new ConstraintViolationException(StringTable.E_CANNOT_CHANGE_GROUP_SCOPE_FROM_GLOBAL_TO_DOMAIN_LOCAL);
                        break;
                    case GroupScope.Universal:
                        if ((groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP) != 0)
                        {
                            groupTypeIntNew &= unchecked((int) ~ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_DOMAIN_LOCAL_GROUP);
                            groupTypeIntNew |= (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_UNIVERSAL_GROUP;
                        }
                        // The two checks are independent and both read the original value. Either
                        // source scope is therefore swapped for universal.
                        if ((groupTypeInt & (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_GLOBAL_GROUP) != 0)
                        {
                            groupTypeIntNew &= unchecked((int) ~ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_GLOBAL_GROUP);
                            groupTypeIntNew |= (int) ADS_GROUP_TYPE_ENUM.ADS_GROUP_TYPE_UNIVERSAL_GROUP;
                        }
                        break;
                }
                // The cache is touched only when the scope bits actually changed.
                if (groupTypeIntNew != groupTypeInt)
                    Cache.SetAttributeValue("groupType", groupTypeIntNew);
            }
        }

        /// <summary>
        ///     The mail address of the recipient group.
        /// </summary>
        public string Mail
        {
            get { return (string) Cache.GetAttributeValue("mail"); }
        }

        /// <summary>
        ///     Alias for email on the recipient group.
        /// </summary>
        public string MailNickname
        {
            get { return (string) Cache.GetAttributeValue("mailNickname"); }
        }

        /// <summary>
        ///     A list of group's direct members.
        /// </summary>
        public virtual IEnumerable<string> Members
        {
            get
            {
                // Streams the direct values of the member attribute through the reader.
                // NestedMembers and AllMembers differ only in calling ReadNested and ReadAll.
                using (IValueEnumerator enumerator = _reader.ReadDirect(Cache.Path.DN.ToString(), "member", 100))
                    foreach (object value in enumerator)
                        yield return value as string;
            }
        }

        public virtual IEnumerable<string> NestedMembers
        {
            get
            {
                using (IValueEnumerator enumerator = _reader.ReadNested(Cache.Path.DN.ToString(), "member", 100))
                    foreach (object value in enumerator)
                        yield return value as string;
            }
        }

        public virtual IEnumerable<string> AllMembers
        {
            get
            {
                using (IValueEnumerator enumerator = _reader.ReadAll(Cache.Path.DN.ToString(), "member", 100))
                    foreach (object value in enumerator)
                        yield return value as string;
            }
        }

        /// <summary>
        /// Holds the same reader instance passed to the base constructor, and serves every streamed
        /// multi-valued read in this class.
        /// </summary>
        private readonly IMultiValueAttributeReader _reader;
    }

    /// <summary>
    /// Overrides the three membership lists so they come from the cached edsaMember and
    /// edsaMemberIndirect values rather than the reader. ProxyAddresses still streams through the
    /// reader.
    /// </summary>
    public class ArsGroupClass : GroupClass
    {
        public ArsGroupClass(IObjectCache cache, IMultiValueAttributeReader reader)
            : base(cache, reader)
        {
        }

        public override IEnumerable<string> AllMembers
        {
            get
            {
                // Calls the overridden Members and NestedMembers, so the combined list is direct
                // members followed by indirect ones. Duplicates are not removed.
                foreach (string directMember in Members)
                    yield return directMember;
                foreach (string nestedMember in NestedMembers)
                    yield return nestedMember;
            }
        }

        public override IEnumerable<string> Members
        {
            get
            {
                object memberList = Cache.GetAttributeValue("edsaMember");
                // An absent attribute yields an empty sequence rather than an error. Otherwise the
                // cached value goes through QConvert.ToArray, and each element is cast with as, so
                // non-strings become null.
                if (memberList != null)
                    foreach (object member in QConvert.ToArray(memberList))
                        yield return member as string;
            }
        }

        public override IEnumerable<string> NestedMembers
        {
            get
            {
                object memberList = Cache.GetAttributeValue("edsaMemberIndirect");
                if (memberList != null)
                    foreach (object member in QConvert.ToArray(memberList))
                        yield return member as string;
            }
        }
    }
}
