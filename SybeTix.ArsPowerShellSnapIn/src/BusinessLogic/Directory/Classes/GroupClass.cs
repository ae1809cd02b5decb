/*
 * Wraps a cached directory group object and exposes its attributes as typed properties.
 * Single-valued attributes such as primaryGroupToken, groupType, mail and mailNickname come from
 * the shared Cache inherited from CommonProperties. Multi-valued lists (proxyAddresses and the
 * three member views) are read through the injected reader, keyed by the group's DN. GroupType and
 * GroupScope both read and write the single groupType integer, each touching different bits of it.
 * The virtual approval and ownership properties return fixed defaults here, which subclasses can
 * override.
 */
using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
  public class GroupClass : CommonProperties, IGroupClass
  {
    /// <summary>
    /// Kept separately from the base class so the multi-valued list properties below can call
    /// ReadDirect, ReadNested and ReadAll.
    /// </summary>
    private readonly IMultiValueAttributeReader reader;

    public GroupClass(IObjectCache cache, IMultiValueAttributeReader reader)
      : base(cache, reader)

    {
        this.reader = reader;
    }    

    public int PrimaryGroupToken
    {
      get
      {
        // A missing attribute comes back as null and is reported as 0; any other value is unboxed
        // straight to int.
        object rawValue = Cache.GetAttributeValue("primaryGroupToken");
        if (rawValue == null)
        {
          return 0;
        }
        return (int)rawValue;
      }
    }

    public IEnumerable<string> ProxyAddresses
    {
      get
      {
        // The call passes the group's DN as text, the attribute name, and 100.
        using (IValueEnumerator enumerator = reader.ReadDirect(Cache.Path.DN.ToString(), "proxyAddresses", 100))
        { 
          // ToList forces every value to be read before the using block disposes the enumerator; a
          // lazy query returned from here would run against a disposed enumerator. Values that are
          // not strings become null entries.
          return enumerator.Cast<object>().Select(value => value as string).ToList();
        }
      }
    }

    public virtual bool Published
    {
      get { return false; }
    }

    public virtual bool RequireManagerApproval
    {
      get { return false; }
    }

    public virtual bool RequireSecondaryOwnerApproval
    {
      get { return false; }
    }

    public virtual IEnumerable<string> SecondaryOwners
    {
      get
      {
        return new string[0];
      }

    }

    public virtual bool SecondaryOwnerCanUpdateMembershipList
    {
      get
      {
        return false;
      }
    }

    public GroupType GroupType
    {
      get
      {
        // 0x80000000 does not fit in a signed int, so the cast needs unchecked; the result is the
        // sign bit, so any negative groupType reads as Security.
        const int UniversalBit = unchecked((int)0x80000000);
        // Unlike PrimaryGroupToken, there is no null fallback: this unboxing expects groupType to
        // be present in the cache.
        var groupType = (int)Cache.GetAttributeValue("groupType");
        return (groupType & UniversalBit) != 0 ? GroupType.Security : GroupType.Distribution;
      }

      set
      {
        const int UniversalBit = unchecked((int)0x80000000);
        int groupType = (int)Cache.GetAttributeValue("groupType");
        // The cache is written only when the bit must actually change, so setting the current type
        // leaves the attribute untouched.
        if (value == GroupType.Security && (groupType & UniversalBit) == 0)
        {
          Cache.SetAttributeValue("groupType", groupType | UniversalBit);
        }
        if (value == GroupType.Distribution && (groupType & UniversalBit) != 0)
        {
          // Masking with 0x7FFFFFFF clears only the sign bit and keeps the scope bits, for example
          // 0x80000004 becomes 0x00000004.
          Cache.SetAttributeValue("groupType", groupType & 0x7FFFFFFF);
        }
      }
    }

    public GroupScope GroupScope
    {
      get
      {
        // These local constants are the low scope bits and are unrelated to the sign-bit constant
        // used by GroupType.
        const int GlobalBit = 0x00000002;
        const int DomainLocalBit = 0x00000004;
        const int UniversalBit = 0x00000008;
        var groupType = (int)Cache.GetAttributeValue("groupType");
        // The checks run in a fixed order, so if several bits are set, DomainLocal wins over
        // Global, which wins over Universal; for example 0x0A (Global plus Universal) reads as
        // Global.
        if ((groupType & DomainLocalBit) != 0)
        {
          return GroupScope.DomainLocal;
        }
        if ((groupType & GlobalBit) != 0)
        {
          return GroupScope.Global;
        }
        if ((groupType & UniversalBit) != 0)
        {
          return GroupScope.Universal;
        }
        return GroupScope.Undefined;
      }

      set
      {
        const int GlobalBit = 0x00000002;
        const int DomainLocalBit = 0x00000004;
        const int UniversalBit = 0x00000008;
        int groupType = (int)Cache.GetAttributeValue("groupType");
        // All changes are built up in a copy and written once after the switch, so a thrown
        // exception leaves the cached value unchanged.
        int newGroupType = groupType;
        switch (value)
        {
          // Moving from Universal clears that bit first, for example 0x8 becomes 0x4. A group with
          // the Global bit set cannot become DomainLocal and throws instead.
          case GroupScope.DomainLocal:
            if ((groupType & UniversalBit) != 0)
            {
              newGroupType &= ~UniversalBit;
            }
            if ((groupType & GlobalBit) != 0)
            {
              throw new ConstraintViolationException(
                StringTable.E_CANNOT_CHANGE_GROUP_SCOPE_FROM_DOMAIN_LOCAL_TO_GLOBAL);
            }
            newGroupType |= DomainLocalBit;
            break;
          // Mirror of the DomainLocal case: Universal is cleared, so 0x8 becomes 0x2, and the
          // DomainLocal bit blocks the change with an exception.
          case GroupScope.Global:
            if ((groupType & UniversalBit) != 0)
            {
              newGroupType &= ~UniversalBit;
            }              
            if ((groupType & DomainLocalBit) != 0)
            {
              throw new ConstraintViolationException(
                StringTable.E_CANNOT_CHANGE_GROUP_SCOPE_FROM_GLOBAL_TO_DOMAIN_LOCAL);
            }
            newGroupType |= GlobalBit;
            break;
          // Universal is always reachable, because both other scope bits are cleared, so 0x2
          // becomes 0x8 and 0x4 becomes 0x8.
          case GroupScope.Universal:
            if ((groupType & DomainLocalBit) != 0)
            {
              newGroupType &= ~DomainLocalBit;
            }              
            if ((groupType & GlobalBit) != 0)
            {
              newGroupType &= ~GlobalBit;
            }
            newGroupType |= UniversalBit;            
            break;
        }
        // Undefined, or any value without a case, leaves newGroupType equal to groupType, so
        // nothing is written.
        if (newGroupType != groupType)
        {
          Cache.SetAttributeValue("groupType", newGroupType);
        }
      }
    }    

    public string Mail
    {
      // The direct cast returns null when the attribute is absent.
      get { return (string)Cache.GetAttributeValue("mail"); }
    }

    public string MailNickname
    {
      get { return (string)Cache.GetAttributeValue("mailNickname"); }
    }

    public virtual IEnumerable<string> Members
    {
      get
      {
        using (IValueEnumerator enumerator = reader.ReadDirect(Cache.Path.DN.ToString(), "member", 100))
        {
          return enumerator.Cast<object>().Select(value => value as string).ToList();
        }
      }
    }

    public virtual bool ManagerCanUpdateMembershipList
    {
      get { return false; }
    }

    public virtual IEnumerable<string> NestedMembers
    {
      get
      {
        // Same materialize-before-dispose pattern as Members, but the values come from the
        // reader's ReadNested.
        using (IValueEnumerator enumerator = reader.ReadNested(Cache.Path.DN.ToString(), "member", 100))
        {
          return enumerator.Cast<object>().Select(value => value as string).ToList();
        }
      }
    }

    public virtual IEnumerable<string> AllMembers
    {
      get
      {
        // Uses the reader's ReadAll, with the same 100 argument and immediate ToList.
        using (IValueEnumerator enumerator = reader.ReadAll(Cache.Path.DN.ToString(), "member", 100))
        {
          return enumerator.Cast<object>().Select(value => value as string).ToList();
        }
      }
    }
  }
}
