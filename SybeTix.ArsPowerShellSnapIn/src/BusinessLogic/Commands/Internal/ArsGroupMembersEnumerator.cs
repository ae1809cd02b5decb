/*
 * Lists the members of a group on an ARS server from attributes the server computes, rather than
 * walking nesting on the client. Direct members come from edsaMember. When nested is set,
 * edsaMemberIndirect is read afterwards. Both reads are one-level attribute scoped queries, run
 * lazily as the caller enumerates.
 */
using System.Collections;
using System.Collections.Generic;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
   public class ArsGroupMembersEnumerator : IObjectSequence
   {
      private readonly IAttributeScopeQuery _asq;
      private readonly IObjectSearcher _searcher;
      private readonly string _groupDN;
      private readonly int _pageSize;
      private readonly bool _nested;


      public ArsGroupMembersEnumerator(IAttributeScopeQuery asq, IObjectSearcher searcher, string groupDN, int pageSize, bool nested)
      {
         _asq = asq;
         _searcher = searcher;
         _groupDN = groupDN;
         _pageSize = pageSize;
         _nested = nested;
      }


      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }


      public void Dispose()
      {
      }


      public IEnumerator<IObjectCache> GetEnumerator()
      {
         // ARS is supposed to do all the indirect membership calculations for us,
         // no need to get it on client-side here
         IEnumerable<IObjectCache> members = _asq.SearchDirect(_searcher, _groupDN, @"edsaMember", _pageSize);

         foreach (IObjectCache member in members)
            yield return member;

         // Without nested, enumeration ends after the direct members, and the indirect attribute
         // is never queried.
         if (!_nested)
            yield break;

         // This second one-level query runs only after all direct members have been yielded.
         IEnumerable<IObjectCache> nestedMembers = _asq.SearchDirect(_searcher, _groupDN, @"edsaMemberIndirect", _pageSize);

         foreach (IObjectCache member in nestedMembers)
            yield return member;
      }
   }
}
