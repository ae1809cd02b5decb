/*
 * Lazily yields the groups an object belongs to, in two server-specific ways. The AD variant
 * builds the answer itself. It finds the object's primary group by SID and returns it, and in
 * nested mode also returns the groups that group belongs to. It then returns the object's own
 * memberOf results, skipping DNs already returned through the primary group's nesting. The ARS
 * variant sends one direct memberOf query with a primary-group control, plus an
 * indirect-membership control when nested. No query runs until the sequence is enumerated, and
 * each enumeration repeats every search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetMemberOf
{
    internal class AdMemberOfEnumerator : IObjectSequence
    {
        private readonly IDirectoryObjectSearcher searcher;
        private readonly IDirectorySearchConfigBuilder configBuilder;
        private readonly IObjectCacheBuilder cacheBuilder;
        private readonly IClassFactory classFactory;
        private readonly IAttributeScopeQuery2 asq;
        private readonly IDirectorySearchConfig searchConfig;
        private readonly IMemberOfConfig memberOfConfig;

        public AdMemberOfEnumerator(
            IDirectoryObjectSearcher searcher, 
            IDirectorySearchConfigBuilder configBuilder, 
            IObjectCacheBuilder cacheBuilder, 
            IClassFactory classFactory, 
            IAttributeScopeQuery2 asq,
            IDirectorySearchConfig searchConfig, IMemberOfConfig memberOfConfig)
        {
            this.searcher = searcher;
            this.configBuilder = configBuilder;
            this.cacheBuilder = cacheBuilder;
            this.classFactory = classFactory;
            this.asq = asq;
            this.searchConfig = searchConfig;
            this.memberOfConfig = memberOfConfig;
        }

        public IEnumerator<IObjectCache> GetEnumerator()
        {
            var objectDN = memberOfConfig.ObjectDN;
            var nested = memberOfConfig.Nested;
            // An empty control array, shared by every attribute-scope query below.
            IControl[] controls = new IControl[0];
            // Holds the DNs reached through the primary group's nesting, compared
            // case-insensitively. It is filled only when nested is true, so in direct mode nothing
            // is filtered out.
            var primaryMemberOf = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            var objectCache = cacheBuilder.FromDN(objectDN);
            // The object is read as a user to get its primary group SID. A null SID skips the
            // whole primary-group branch.
            var user = classFactory.GetUser(objectCache);
            var primaryGroupSid = user.PrimaryGroupSid;
            if (primaryGroupSid != null)
            {
                var primaryGroupCache = cacheBuilder.FromSID(primaryGroupSid);
                var primaryGroupDN = primaryGroupCache.Path.DN.ToString();
                // A search configuration derived from the caller's and aimed at the primary
                // group's DN, so that group comes back with the caller's attribute settings.
                var primarySearchConfig = configBuilder.CreateBaseSearchConfig(searchConfig, primaryGroupDN);
                
                foreach (var group in searcher.Search(primarySearchConfig))
                    yield return @group;

                if (nested)
                {
                    // Every memberOf result of the primary group is yielded, and its DN is
                    // remembered so the object's own results can skip it later.
                    var primaryNested = asq.SearchAll(searchConfig, primaryGroupDN, "memberOf", controls);
                    foreach (var groupCache in primaryNested)
                    {
                        primaryMemberOf.Add(groupCache.Path.DN.ToString());
                        yield return groupCache;
                    }
                }
            }

            // Nested mode uses SearchAll over memberOf, and direct mode uses SearchDirect; both
            // send the empty control array.
            var memberOf = nested ? asq.SearchAll(searchConfig, objectDN, "memberOf", controls) : asq.SearchDirect(searchConfig, objectDN, "memberOf", controls);
            foreach (var groupCache in memberOf)
            {
                // Example: if the primary group's nesting returned group B, and B's DN also
                // appears in the object's own results, B is yielded only once.
                if (!primaryMemberOf.Contains(groupCache.Path.DN.ToString()))
                    yield return groupCache;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Has nothing to release, so the using block in the command performs no cleanup for this
        /// sequence.
        /// </summary>
        public void Dispose()
        {
        }
    }
    internal class ArsMemberOfEnumerator : IObjectSequence
    {
        private readonly IAttributeScopeQuery2 asq;
        private readonly IDirectorySearchConfig searchConfig;
        private readonly IMemberOfConfig memberOfConfig;

        public ArsMemberOfEnumerator(IAttributeScopeQuery2 asq, IDirectorySearchConfig searchConfig, IMemberOfConfig memberOfConfig)
        {
            this.asq = asq;
            this.searchConfig = searchConfig;
            this.memberOfConfig = memberOfConfig;
        }

        public IEnumerator<IObjectCache> GetEnumerator()
        {
            var objectDN = memberOfConfig.ObjectDN;
            var nested = memberOfConfig.Nested;
            ControlImpl[] controls;
            // The primary-group control is always sent; nested mode adds the indirect-membership
            // control.
            if(nested)
                controls = new[] { new ControlImpl { Name = "PrimaryGroup-GetData", Value = "1" }, new ControlImpl { Name = "IndirectMembership-GetData", Value = "1"} };
            else
                controls = new[] { new ControlImpl { Name = "PrimaryGroup-GetData", Value = "1" } };
            // Always a direct query; nesting is requested only through the controls built above.
            var memberOf = asq.SearchDirect(searchConfig, objectDN, "memberOf", controls);
            foreach (var groupCache in memberOf)
                yield return groupCache;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Has nothing to release, the same as the AD variant.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
