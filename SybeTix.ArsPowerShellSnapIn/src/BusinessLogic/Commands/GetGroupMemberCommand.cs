/*
 * Lists the members of groups for a cmdlet. The constructor builds search services whose LDAP
 * filter GenericObjectQuery derives from the parameters, and it picks a MembershipReader for the
 * server type. BeginProcessing and ProcessRecord both check ReturnPropertyNamesOnly; in that mode
 * property names are written once and no record is processed. Otherwise each record's identity is
 * resolved to a group DN, and the group's members are streamed through the size limiter to the
 * writer.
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
   public class GetGroupMemberCommand
   {
      private readonly IEnvironment _environment;
      private readonly SearchServices _searchServices;
      private readonly MembershipReader _membershipReader;


      public GetGroupMemberCommand(IEnvironment environment, IParameterCollection parameters)
      {
         _environment = environment;

         // GenericObjectQuery turns the parameters into the LDAP filter handed to the search
         // services.
         var query = new GenericObjectQuery(parameters);

         _searchServices = new SearchServices(environment, parameters, new ConditionCollection(), ClientSideFilter.Empty,
            query.Filter);

         _membershipReader = MembershipReader.Create(environment, _searchServices, parameters);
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
         // Resolution is asked for with a "group" class hint. A null result becomes an
         // IdentityException naming the identity value.
         string dn = _environment.DNResolver.GetDN(identity, @"group");
         if (dn == null)
            throw new IdentityException(ErrorMessage.CannotResolveObjectForIdentity(identity.Value));

         // The limiter wraps the reader's lazy sequence, so directory queries run only as the
         // writer pulls objects. Both sequences are disposed once writing ends or throws.
         using (IObjectSequence groupMembers = _membershipReader.Read(dn))
         using (IObjectSequence limitedGroupMembers = _searchServices.GetSizeLimiter().Limit(groupMembers))
            _searchServices.GetWriter().WriteObjects(limitedGroupMembers);
      }
   }
}
