// Stand-in for System.DirectoryServices' DirectorySearcher and its results (Windows-only in .NET); searches the directory stand-in under the search root's ADSI object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using SybeTix.Stubs;

namespace System.DirectoryServices
{
    public enum SearchScope { Base = 0, OneLevel = 1, Subtree = 2 }

    public enum ReferralChasingOption { External = 64, All = 96 }

    public class DirectorySearcher : IDisposable
    {
        private string _filter = "(objectClass=*)";

        public DirectorySearcher(DirectoryEntry searchRoot) { SearchRoot = searchRoot; }

        /// <summary>Without one, the search starts at the default naming context.</summary>
        public DirectoryEntry SearchRoot { get; set; }

        public string Filter
        {
            get { return _filter; }
            set { _filter = string.IsNullOrEmpty(value) ? "(objectClass=*)" : value; }
        }

        public StringCollection PropertiesToLoad { get; } = new StringCollection();
        public SearchScope SearchScope { get; set; } = SearchScope.Subtree;
        /// <summary>
        /// PageSize, SecurityMasks, ReferralChasing, CacheResults and Asynchronous are only stored
        /// and never read by Find, whereas Windows applies them to the query.
        /// </summary>
        public int PageSize { get; set; }
        public int SizeLimit { get; set; }
        public bool Tombstone { get; set; }
        public string AttributeScopeQuery { get; set; } = string.Empty;
        public SecurityMasks SecurityMasks { get; set; }
        public ReferralChasingOption ReferralChasing { get; set; } = ReferralChasingOption.External;
        public bool CacheResults { get; set; } = true;
        public bool Asynchronous { get; set; }

        public SearchResult FindOne()
        {
            foreach (SearchResult result in Find(1))
                return result;
            return null;
        }

        public SearchResultCollection FindAll() => Find(SizeLimit);

        private SearchResultCollection Find(int sizeLimit)
        {
            DirectoryEntry root = SearchRoot;
            if (root == null)
            {
                var rootDse = new DirectoryEntry("LDAP://RootDSE");
                root = new DirectoryEntry("LDAP://" + rootDse.InvokeGet("defaultNamingContext"));
            }
            var attributes = new string[PropertiesToLoad.Count];
            PropertiesToLoad.CopyTo(attributes, 0);
            var hits = ((IStandInObject)root.NativeObject).Search(Filter, (int)SearchScope, attributes, sizeLimit, Tombstone,
                string.IsNullOrEmpty(AttributeScopeQuery) ? null : AttributeScopeQuery);
            var results = new List<SearchResult>();
            foreach (var hit in hits)
                results.Add(new SearchResult(hit.Key, hit.Value));
            return new SearchResultCollection(results);
        }

        public void Dispose() { }
    }

    public class SearchResult
    {
        internal SearchResult(string path, IDictionary<string, object[]> values)
        {
            Path = path;
            Properties = new ResultPropertyCollection();
            foreach (var pair in values)
                Properties.Add(pair.Key, new ResultPropertyValueCollection(pair.Value));
            if (!Properties.Contains("adspath"))
                Properties.Add("adspath", new ResultPropertyValueCollection(new object[] { path }));
        }

        public string Path { get; }

        public ResultPropertyCollection Properties { get; }
    }

    public class SearchResultCollection : MarshalByRefObject, ICollection, IDisposable
    {
        private readonly List<SearchResult> _results;

        internal SearchResultCollection(List<SearchResult> results) { _results = results; }

        public int Count => _results.Count;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)_results).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
        public IEnumerator GetEnumerator() => _results.GetEnumerator();
        public void Dispose() { }
    }

    /// <summary>Attribute names are kept lowercase and looked up case-insensitively, as on Windows.</summary>
    public class ResultPropertyCollection : DictionaryBase
    {
        internal ResultPropertyCollection() { }

        public ResultPropertyValueCollection this[string name]
        {
            get { return (ResultPropertyValueCollection)Dictionary[name.ToLowerInvariant()] ?? new ResultPropertyValueCollection(new object[0]); }
        }

        public ICollection PropertyNames => Dictionary.Keys;

        public bool Contains(string propertyName) => Dictionary.Contains(propertyName.ToLowerInvariant());

        internal void Add(string name, ResultPropertyValueCollection values) => Dictionary[name.ToLowerInvariant()] = values;
    }

    public class ResultPropertyValueCollection : ReadOnlyCollectionBase
    {
        internal ResultPropertyValueCollection(object[] values) { InnerList.AddRange(values); }

        public object this[int index] => InnerList[index];
    }
}
