/*
 * Lists the groups an Active Directory object belongs to, lazily, and handles the primary group
 * separately. The object is loaded and its PrimaryGroupSid read. If that SID is present, the
 * primary group itself is yielded by a base search; with nested set, the groups containing it are
 * yielded too and their DNs recorded. The object's memberOf is then queried, recursively or one
 * level, and any recorded DN is skipped. A group reached through both paths therefore appears
 * once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
   public class AdMemberOfEnumerator : IObjectSequence
   {
      private readonly string _objectDN;
      private readonly IObjectSearcher _searcher;
      private readonly IObjectCacheBuilder _cacheBuilder;
      private readonly IClassFactory _classFactory;
      private readonly int _pageSize;
      private readonly IAttributeScopeQuery _asq;
      private readonly bool _nested;

      public AdMemberOfEnumerator(IAttributeScopeQuery asq, IObjectCacheBuilder cacheBuilder, IClassFactory classFactory,
         IObjectSearcher searcher, string objectDN, int pageSize, bool nested)
      {
         _objectDN = objectDN;
         _searcher = searcher;
         _cacheBuilder = cacheBuilder;
         _classFactory = classFactory;
         _pageSize = pageSize;
         _asq = asq;
         _nested = nested;
      }


      public IEnumerator<IObjectCache> GetEnumerator()
      {
         // The comparison ignores case, so DNs that differ only in letter case count as the same
         // group.
         var primaryMemberOf = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

         IObjectCache objectCache = _cacheBuilder.Build(_objectDN);
         IUserClass user = _classFactory.GetUser(objectCache);
         SecurityIdentifier primaryGroupSid = user.PrimaryGroupSid;
         // An object with no primary group SID goes straight to its memberOf groups.
         if (primaryGroupSid != null)
         {
            IObjectCache primaryGroupCache = _cacheBuilder.Build(primaryGroupSid);
            foreach (IObjectCache group in BaseSearch(primaryGroupCache.Path.DN.ToString()))
               yield return group;

            if (_nested)
            {
               IEnumerable<IObjectCache> primaryNested = _asq.SearchAll(_searcher, primaryGroupCache.Path.DN.ToString(), @"memberOf",
                  _pageSize);

               foreach (IObjectCache groupCache in primaryNested)
               {
                  primaryMemberOf.Add(groupCache.Path.DN.ToString());
                  yield return groupCache;
               }
            }
         }

         IEnumerable<IObjectCache> memberOf = _nested
            ? _asq.SearchAll(_searcher, _objectDN, @"memberOf", _pageSize)
            : _asq.SearchDirect(_searcher, _objectDN, @"memberOf", _pageSize);

         foreach (IObjectCache groupCache in memberOf)
         {
            // For example, if the primary group is nested in G1 and the object also reaches G1
            // through another group, G1 was already yielded in the primary pass and is skipped
            // here. Without nested, the set stays empty and nothing is skipped.
            if (primaryMemberOf.Contains(groupCache.Path.DN.ToString()))
               continue;

            yield return groupCache;
         }
      }


      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }


      public void Dispose()
      {
      }


      private IObjectSequence BaseSearch(string searchRoot)
      {
         // Base scope with a page size of 1 and an empty filter reads only the entry at
         // searchRoot.
         var options = new SearchOptions(searchRoot, SearchScope.Base, 0, 1, null);
         return _searcher.Search(options, LdapFilter.Empty);
      }
   }
}
