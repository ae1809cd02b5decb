/*
 * Emulates an attribute scope query in two steps. The injected reader first lists the DN values of
 * an attribute on one object. Each DN is then fetched by its own base-scope search, and the
 * resulting objects are yielded lazily. SearchDirect and SearchAll differ only in whether the
 * reader's ReadDirect or ReadAll supplies the values.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.ASQ
{
    using System.Collections.Generic;
    using Data;
    using Search;

    public class AdAttributeScopeQuery : IAttributeScopeQuery
    {
        private readonly IMultiValueAttributeReader _attributeReader;

        public AdAttributeScopeQuery(IMultiValueAttributeReader attributeReader)
        {
            _attributeReader = attributeReader;
        }

        public IEnumerable<IObjectCache> SearchDirect(IObjectSearcher searcher, string objectDN, string attributeName, int pageSize)
        {
            IValueEnumerator members = _attributeReader.ReadDirect(objectDN, attributeName, pageSize);

            foreach (string member in members)
            {
                // Each member's sequence is disposed once its objects are yielded. If the caller
                // stops enumerating early, disposing the iterator still disposes the current
                // sequence.
                using (var objects = BaseSearch(searcher, member))
                {
                    foreach (IObjectCache objectCache in objects)
                    {
                        yield return objectCache;
                    }
                }
            }
        }

        public IEnumerable<IObjectCache> SearchAll(IObjectSearcher searcher, string objectDN, string attributeName, int pageSize)
        {
            IValueEnumerator members = _attributeReader.ReadAll(objectDN, attributeName, pageSize);

            foreach (string member in members)
            {
                using (var objects = BaseSearch(searcher, member))
                {
                    foreach (IObjectCache objectCache in objects)
                    {
                        yield return objectCache;
                    }
                }
            }
        }

        private static IObjectSequence BaseSearch(IObjectSearcher searcher, string objectDN)
        {
            // Base scope fetches only the object named by the DN, with no ASQ attribute and zero
            // size limit and page size.
            var options = new SearchOptions(
                objectDN,
                System.DirectoryServices.SearchScope.Base,
                0,
                0,
                null);

            return searcher.Search(options, LdapFilter.Empty);
        }
    }
}
