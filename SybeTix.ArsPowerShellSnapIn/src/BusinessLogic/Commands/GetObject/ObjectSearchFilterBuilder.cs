/*
 * Builds the base search filter from the optional custom LDAP filter and ANR parameters. A missing
 * parameter contributes LdapFilter.Empty.
 */
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject
{
   internal class ObjectSearchFilterBuilder : IObjectSearchFilterBuilder
   {
      LdapFilter IObjectSearchFilterBuilder.GetLdapFilter( IParameterCollection parameters )
      {
         var customFilterValue = parameters.Get( ParameterId.LdapFilter );
         var customFilter = customFilterValue.IsEmpty ? LdapFilter.Empty : LdapFilter.String( (string) customFilterValue.Value );

         var anrValue = parameters.Get( ParameterId.Anr );
         // The ANR value becomes an equality test on the anr attribute. For example, Anr "smith"
         // yields anr=smith.
         var anrFilter = anrValue.IsEmpty ? LdapFilter.Empty : LdapFilter.AttributeEqual( @"anr", (string) anrValue.Value );

         // The ANR part is joined with the custom filter string.
         return LdapFilter.And( anrFilter, customFilter );
      }
   }
}
