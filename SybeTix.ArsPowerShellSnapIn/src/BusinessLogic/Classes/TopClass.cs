using System;
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   //****************************************************************************************************
   /// <summary>
   /// Represents the toplevel class of the schema.
   /// </summary>
   //****************************************************************************************************
   public class TopClass : CommonProperties, ITopClass
   {
      //****************************************************************************************************
      /// <summary>
      /// Initializes a new instance of <see cref="TopClass"/>.
      /// </summary>
      /// <param name="cache">
      /// An IObjectCache to be used by the <see cref="TopClass"/>.
      /// </param>
      /// <param name="reader">
      /// An IMultiValueAttributeReader to be used by the <see cref="TopClass"/>.
      /// </param>
      //****************************************************************************************************
      public TopClass(IObjectCache cache, IMultiValueAttributeReader reader)
         : base(cache, reader)
      {
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets a collection of DNs of the containers the object is a member of.
      /// </summary>
      //****************************************************************************************************
      public virtual IEnumerable<string> MemberOf
      {
         // The using block sits inside an iterator, so the enumerator is disposed when the caller
         // finishes or leaves a foreach early, not when the property is read.
         get
         {
            // Direct memberships only. NestedMemberOf and AllMemberOf repeat this pattern and
            // differ only in the reader method they call.
            using (IValueEnumerator enumerator = Reader.ReadDirect(this.Cache.Path.DN.ToString(), "memberOf", 100))
            {
               foreach (object value in enumerator)
               {
                  // A value that is not a string is yielded as null rather than raising an error.
                  yield return (value as string);
               }
            }
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets a collection of DNs of the containers the object is a indirect member of.
      /// </summary>
      //****************************************************************************************************
      public virtual IEnumerable<string> NestedMemberOf
      {
         get
         {
            // Only indirect memberships, reached through nested groups; direct ones are left to
            // MemberOf.
            using (IValueEnumerator enumerator = Reader.ReadNested(this.Cache.Path.DN.ToString(), "memberOf", 100))
            {
               foreach (object value in enumerator)
               {
                  yield return (value as string);
               }
            }
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets a collection of DNs of the containers the object is a direct or indirect member of.
      /// </summary>
      //****************************************************************************************************
      public virtual IEnumerable<string> AllMemberOf
      {
         get
         {
            // Direct and nested memberships come back from one reader call; ArsTopClass overrides
            // this by joining its own two lists.
            using (IValueEnumerator enumerator = Reader.ReadAll(this.Cache.Path.DN.ToString(), "memberOf", 100))
            {
               foreach (object value in enumerator)
               {
                  yield return (value as string);
               }
            }
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets the date and time, in the local time zone, that the object was created.
      /// </summary>
      //****************************************************************************************************
      public DateTime CreatedAt
      {
         get
         {
            // An absent whenCreated is reported as DateTime.MinValue, not null and not an
            // exception, so callers must test for that value.
            object value = this.Cache.GetAttributeValue("whenCreated");
            if (value == null)
            {
               return DateTime.MinValue;
            }
            else
            {
               // The unboxing cast throws if the cache holds anything but a DateTime. ToLocalTime
               // treats a value whose Kind is Unspecified as UTC and returns a Local value
               // unchanged.
               DateTime result = (DateTime)value;
               return result.ToLocalTime();
            }
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets the date and time, in the local time zone, that the object was last modified.
      /// </summary>
      //****************************************************************************************************
      public DateTime ChangedAt
      {
         get
         {
            // Same rule as CreatedAt: a missing whenChanged gives DateTime.MinValue.
            object value = this.Cache.GetAttributeValue("whenChanged");
            if (value == null)
            {
               return DateTime.MinValue;
            }
            else
            {
               DateTime result = (DateTime)value;
               return result.ToLocalTime();
            }
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets the description of the object.
      /// </summary>
      //****************************************************************************************************
      public string Description
      {
         get
         {
            // Null when the attribute is absent or not a string.
            return this.Cache.GetAttributeValue("description") as string;
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets the display name of the object.
      /// </summary>
      //****************************************************************************************************
      public string DisplayName
      {
         get
         {
            return this.Cache.GetAttributeValue("displayName") as string;
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets the parent object of a deleted object.
      /// </summary>
      //****************************************************************************************************
      public string LastKnownParent
      {
         get
         {
            // Null when the attribute is absent, which is the usual case for an object that is not
            // deleted.
            return this.Cache.GetAttributeValue("lastKnownParent") as string;
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets or sets the HTTP or HTTPS URL of the web site associated with the user.
      /// </summary>
      //****************************************************************************************************
      public string WebPage
      {
         get
         {
            return this.Cache.GetAttributeValue("wWWHomePage") as string;
         }
         set
         {
            // The value goes to the cache as given; null and malformed URLs are not filtered here.
            this.Cache.SetAttributeValue("wWWHomePage", value);
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets a value indicating whether the object is deleted.
      /// </summary>
      //****************************************************************************************************
      public bool IsDeleted
      {
         get
         {
            // A missing isDeleted means not deleted. A present value must be a boxed bool, or the
            // cast throws.
            object value = this.Cache.GetAttributeValue("isDeleted");
            if (value == null)
            {
               return false;
            }
            else
            {
               return (bool)value;
            }
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets the DN of the user who is assigned to manage the object.
      /// </summary>
      //****************************************************************************************************
      public string ManagedBy
      {
         get
         {
            // This is a direct cast, unlike the "as" reads above: an absent value gives null, but
            // a non-string value throws InvalidCastException.
            return (string)this.Cache.GetAttributeValue("managedBy");
         }
      }
   }
}
