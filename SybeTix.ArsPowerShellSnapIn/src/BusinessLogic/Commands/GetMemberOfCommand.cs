/*
 * Lists the groups an object belongs to, for a cmdlet. Search services are built with an empty
 * LDAP filter and an empty client-side filter, and a MemberOfReader is created from the same
 * parameters. In ReturnPropertyNamesOnly mode, BeginProcessing writes property names once and
 * ProcessRecord does nothing. Otherwise each record's mandatory identity is resolved to a DN, and
 * that object's groups are limited in size and written out.
 */
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands
{
   public class GetMemberOfCommand
   {
      private readonly IEnvironment _environment;
      private readonly SearchServices _searchServices;
      private readonly MemberOfReader _memberOfReader;


      public GetMemberOfCommand(IEnvironment environment, IParameterCollection parameters)
      {
         _environment = environment;

         _searchServices = new SearchServices(environment, parameters, new ConditionCollection(), ClientSideFilter.Empty,
            LdapFilter.Empty);

         _memberOfReader = MemberOfReader.Create(_environment, _searchServices, parameters);
      }


      public void BeginProcessing()
      {
         if (_searchServices.SearchPreferences.ReturnPropertyNamesOnly)
            _searchServices.GetWriter().WritePropertyNames();
      }


      public void ProcessRecord(IParameterCollection record)
      {
         if (_searchServices.SearchPreferences.ReturnPropertyNamesOnly)
            return;

         ParameterValue identityParam = record.Get(ParameterId.Identity);
         if (identityParam.IsEmpty)
            throw new IdentityException(@"Identity parameter is mandatory.");

         var identityParameter = (IIdentityParameter) identityParam.Value;
         IObjectIdentity identity = identityParameter.Identity;
         // Unlike the group member command, no class hint is passed, so the identity is resolved
         // without naming an object class.
         string dn = _environment.DNResolver.GetDN(identity);
         if (dn == null)
            throw new IdentityException(ErrorMessage.CannotResolveObjectForIdentity(identity.Value));

         // Reading happens lazily as the writer enumerates the limited sequence. Both sequences
         // are disposed afterwards, even if writing throws.
         using (IObjectSequence memberOf = _memberOfReader.Read(dn))
         using (IObjectSequence limitedMemberOf = _searchServices.GetSizeLimiter().Limit(memberOf))
            _searchServices.GetWriter().WriteObjects(limitedMemberOf);
      }
   }
}
