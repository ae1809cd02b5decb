/*
 * Lists the members of an ADAM group through an attribute scoped query on its member attribute.
 * The query is recursive through SearchAll when nested is set, and one level through SearchDirect
 * otherwise. Unlike the Active Directory enumerator, it has no primary-group pass.
 */
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;

using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;
using SybeTix.ArsPowerShellSnapIn.Data;
using SybeTix.ArsPowerShellSnapIn.Utility;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.Internal
{
   public class AdamGroupMembersEnumerator : IObjectSequence
   {
      private readonly string _groupDN;
      private readonly IObjectSearcher _searcher;
      private readonly int _pageSize;

      private readonly IAttributeScopeQuery _asq;
      private readonly bool _nested;

      public AdamGroupMembersEnumerator(IAttributeScopeQuery asq, IObjectSearcher searcher, string groupDN, int pageSize, bool nested)
      {
         _groupDN = groupDN;
         _searcher = searcher;
         _pageSize = pageSize;
         _asq = asq;
         _nested = nested;
      }


      public IEnumerator<IObjectCache> GetEnumerator()
      {
         // The query starts only when enumeration begins, and runs again on each new enumeration.
         IEnumerable<IObjectCache> members = _nested
            ? _asq.SearchAll(_searcher, _groupDN, @"member", _pageSize)
            : _asq.SearchDirect(_searcher, _groupDN, @"member", _pageSize);

         foreach (IObjectCache member in members)
            yield return member;
      }


      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }


      /// <summary>
      /// Holds no resources; the query results are consumed inside the iterator.
      /// </summary>
      public void Dispose()
      {
      }
   }
}
