using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes
{
   //****************************************************************************************************
   /// <summary>
   /// Represents the toplevel class of the schema with extensions specific for ArmsSchema.
   /// </summary>
   //****************************************************************************************************
   public class ArsTopClass : TopClass
   {
      //****************************************************************************************************
      /// <summary>
      /// Initializes a new instance of <see cref="ArsTopClass"/>.
      /// </summary>
      /// <param name="cache">
      /// An IObjectCache to be used by the <see cref="ArsTopClass"/>.
      /// </param>
      /// <param name="reader">
      /// An IMultiValueAttributeReader to be used by the <see cref="ArsTopClass"/>.
      /// </param>
      //****************************************************************************************************
      public ArsTopClass(IObjectCache cache, IMultiValueAttributeReader reader)
         : base(cache, reader)
      {
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets a collection of DNs of the containers the object is a direct or indirect member of.
      /// </summary>
      //****************************************************************************************************
      public override IEnumerable<string> AllMemberOf
      {
         // Direct groups come first, then indirect ones. Nothing removes duplicates, so a group
         // found in both lists is yielded twice.
         get
         {
            // These calls are virtual, so this override uses the cached edsa attributes below
            // rather than the base class reader queries.
            foreach (string member in this.MemberOf)
               yield return member;
            foreach (string member in this.NestedMemberOf)
               yield return member;
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets the list of groups the object is a member of.
      /// </summary>
      //****************************************************************************************************
      public override IEnumerable<string> MemberOf
      {
         // Unlike the base, this reads a cached attribute and never calls the multi-value reader.
         get
         {
            // A null value means the attribute is unset and yields an empty sequence; elements
            // that are not strings come back as null.
            object members = Cache.GetAttributeValue("edsaMemberOf");
            if (members != null)
            {
               foreach (object member in QConvert.ToArray(members))
               {
                  yield return (member as string);
               }
            }
         }
      }

      //****************************************************************************************************
      /// <summary>
      /// Gets the list of groups the object is an indirect member of.
      /// </summary>
      //****************************************************************************************************
      public override IEnumerable<string> NestedMemberOf
      {
         get
         {
            // Null yields an empty sequence; this list holds only indirect memberships, so
            // AllMemberOf does not repeat the direct ones from it.
            object indirectMembers = Cache.GetAttributeValue("edsaMemberOfIndirect");
            if (indirectMembers != null)
            {
               foreach (object indirectMember in QConvert.ToArray(indirectMembers))
               {
                  yield return (indirectMember as string);
               }
            }
         }
      }
   }
}
