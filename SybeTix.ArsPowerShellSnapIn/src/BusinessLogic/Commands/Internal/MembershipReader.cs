/*
 * Chooses how group members are read for the connected directory. Create reads the Nested switch
 * and returns the reader matching environment.Directory.ServerType. Each reader stores the
 * environment, the search services and the nested flag, and its Read builds a fresh enumerator for
 * the given group DN with the shared searcher and the configured page size. Neither Create nor
 * Read touches the directory; queries start only when the returned sequence is enumerated.
 */
using System;
using System.Management.Automation;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
   public abstract class MembershipReader
   {
      /// <summary>
      /// Returns a lazy sequence over the group's members. GetGroupMemberCommand disposes it after
      /// writing it out.
      /// </summary>
      public abstract IObjectSequence Read(string groupDN);


      public static MembershipReader Create(IEnvironment environment, ISearchServices searchServices, IParameterCollection parameters)
      {
         ParameterValue nestedParam = parameters.Get(ParameterId.Nested);
         // An absent Nested parameter means false. When present, the SwitchParameter's value is
         // used, so -Nested:$false also gives false.
         bool nested = !nestedParam.IsEmpty && (bool) (SwitchParameter) nestedParam.Value;

         switch (environment.Directory.ServerType)
         {
            case ServerType.Ars:
               return new ArsMembershipReader(environment, searchServices, nested);
            case ServerType.ActiveDirectory:
               return new AdMembershipReader(environment, searchServices, nested);
            case ServerType.Adam:
               return new AdamMembershipReader(environment, searchServices, nested);
            // Any other ServerType value throws here, when the command is constructed, before any
            // record is processed.
            default:
               throw new Exception("Unknown directory type.");
         }
      }
   }


   public class AdMembershipReader : MembershipReader
   {
      private readonly IEnvironment _environment;
      private readonly ISearchServices _searchServices;
      private readonly bool _nested;


      public AdMembershipReader(IEnvironment environment, ISearchServices searchServices, bool nested)
      {
         _environment = environment;
         _searchServices = searchServices;
         _nested = nested;
      }


      public override IObjectSequence Read(string groupDN)
      {
         // Only the Active Directory reader also passes the cache builder and class factory, which
         // its enumerator needs for the primary-group pass.
         return new AdGroupMembersEnumerator(_environment.AttributeScopeQuery, _environment.ObjectCacheBuilder, _environment.ClassFactory,
            _searchServices.GetSearcher(), groupDN, _searchServices.SearchPreferences.PageSize, _nested);
      }
   }


   public class ArsMembershipReader : MembershipReader
   {
      private readonly IEnvironment _environment;
      private readonly ISearchServices _searchServices;
      private readonly bool _nested;


      public ArsMembershipReader(IEnvironment environment, ISearchServices searchServices, bool nested)
      {
         _environment = environment;
         _searchServices = searchServices;
         _nested = nested;
      }


      public override IObjectSequence Read(string groupDN)
      {
         // Page size and searcher are taken from the search services on each call, so they follow
         // the current search preferences.
         return new ArsGroupMembersEnumerator(_environment.AttributeScopeQuery, _searchServices.GetSearcher(), groupDN,
            _searchServices.SearchPreferences.PageSize, _nested);
      }
   }


   public class AdamMembershipReader : MembershipReader
   {
      private readonly IEnvironment _environment;
      private readonly ISearchServices _searchServices;
      private readonly bool _nested;


      public AdamMembershipReader(IEnvironment environment, ISearchServices searchServices, bool nested)
      {
         _environment = environment;
         _searchServices = searchServices;
         _nested = nested;
      }


      public override IObjectSequence Read(string groupDN)
      {
         // The ADAM enumerator needs only the attribute scoped query, the searcher, the DN, the
         // page size and the nested flag.
         return new AdamGroupMembersEnumerator(_environment.AttributeScopeQuery, _searchServices.GetSearcher(), groupDN,
            _searchServices.SearchPreferences.PageSize, _nested);
      }
   }
}
