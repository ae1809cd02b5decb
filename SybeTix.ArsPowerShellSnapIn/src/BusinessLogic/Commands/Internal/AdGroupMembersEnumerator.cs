/*
 * Lists the members of an Active Directory group lazily, in two passes. The first pass returns the
 * objects named in the group's member attribute, using an attribute scoped query that is recursive
 * when nested is set. The second returns objects that belong to the group as their primary group:
 * the group is loaded through the cache builder, its PrimaryGroupToken is read via the class
 * factory, and the domain is searched for objects whose primaryGroupId equals that token. Nothing
 * is queried until enumeration begins, and each new enumeration repeats both passes.
 */
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
   public class AdGroupMembersEnumerator : IObjectSequence
   {
      private readonly string _groupDN;
      private readonly IObjectSearcher _searcher;

      private readonly IObjectCacheBuilder _cacheBuilder;
      private readonly IClassFactory _classFactory;
      private readonly int _pageSize;

      private readonly IAttributeScopeQuery _asq;
      private readonly bool _nested;

      public AdGroupMembersEnumerator(IAttributeScopeQuery asq, IObjectCacheBuilder cacheBuilder, IClassFactory classFactory,
         IObjectSearcher searcher, string groupDN, int pageSize, bool nested)
      {
         _groupDN = groupDN;
         _searcher = searcher;
         _cacheBuilder = cacheBuilder;
         _classFactory = classFactory;
         _pageSize = pageSize;
         _asq = asq;
         _nested = nested;
      }


      public IEnumerator<IObjectCache> GetEnumerator()
      {
         // First return all members from the member attribute
         IEnumerable<IObjectCache> members = _nested
            ? _asq.SearchAll(_searcher, _groupDN, @"member", _pageSize)
            : _asq.SearchDirect(_searcher, _groupDN, @"member", _pageSize);

         foreach (IObjectCache member in members)
            yield return member;

         // Next return all members that are only in the primary group
         IObjectCache groupCache = _cacheBuilder.FromDN(_groupDN);
         IGroupClass group = _classFactory.GetGroup(groupCache);

         LdapFilter filter = LdapFilter.AttributeEqual(@"primaryGroupId", group.PrimaryGroupToken.ToString());

         // The search starts at the group's domain root, not its container, so matching objects
         // anywhere in that domain are found. The subtree sequence is disposed when enumeration
         // ends or the caller stops early.
         using (IObjectSequence objects = SubtreeSearch(groupCache.Path.DN.DomainDN, filter))
            foreach (IObjectCache member in objects)
               yield return member;
      }


      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }


      /// <summary>
      /// Holds nothing to release, because the subtree search is disposed inside the iterator.
      /// </summary>
      public void Dispose()
      {
      }


      private IObjectSequence SubtreeSearch(string searchRoot, LdapFilter filter)
      {
         var options = new SearchOptions(searchRoot, SearchScope.Subtree, 0, _pageSize, null);
         return _searcher.Search(options, filter);
      }
   }
}
