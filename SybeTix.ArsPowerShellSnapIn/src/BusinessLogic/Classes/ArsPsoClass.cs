using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess.AttributeProtection;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   //****************************************************************************************************
   /// <summary>
   /// Represents a password settings object.
   /// </summary>
   //****************************************************************************************************
   public class ArsPsoClass : PsoClass
   {
      //****************************************************************************************************
      /// <summary>
      /// Initializes a new instance of <see cref="ArsPsoClass"/>.
      /// </summary>
      /// <param name="cache">
      /// An IObjectCache to be used by the <see cref="ArsPsoClass"/>.
      /// </param>
      /// <param name="reader">
      /// An IMultiValueAttributeReader to be used by the <see cref="ArsPsoClass"/>.
      /// </param>
      //****************************************************************************************************
      public ArsPsoClass(IObjectCache cache, IMultiValueAttributeReader reader)
         : base(cache, reader)
      {
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets a collection of distinguished names of the groups and users
      /// to whom the password settings objects applies.
      /// </summary>
      //****************************************************************************************************
      public override IEnumerable<string> AppliesTo
      {
         // The getter is an iterator, so the cache is read only when the sequence is enumerated,
         // and read again on each new enumeration.
         get
         {
            // The DN list comes from the object cache, not from the multi-value reader. An unset
            // attribute gives null here, and the sequence is then empty.
            object members = Cache.GetAttributeValue("msDS-PSOAppliesTo");
            if (members != null)
            {
               // The cached value may hold one DN or several; QConvert.ToArray lets both be walked
               // the same way.
               foreach (object member in QConvert.ToArray(members))
               {
                  // An element that is not a string comes back as null instead of throwing.
                  yield return (member as string);
               }
            }
         }
      }
   }

}
