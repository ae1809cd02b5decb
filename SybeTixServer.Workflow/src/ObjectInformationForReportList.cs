/*
 * Joins the ToString text of each element with ", " into a single line, and an empty list gives an
 * empty string.
 */
namespace SybeTixServer.Workflow
{
   using System.Collections.Generic;
   using System.Text;

   public class ObjectInformationForReportList : List<ObjectInformationForReport>
   {
      public override string ToString()
      {
         var sb = new StringBuilder();
         foreach (var objectInfo in this)
         {
            if (sb.Length > 0)
            {
               sb.Append(", ");
            }
            sb.Append(objectInfo.ToString());
         }
         return sb.ToString();
      }
   }
}
