// Stand-in for the domain controller's LDAP service as System.DirectoryServices.Protocols reaches it: search (with paging, show-deleted and attribute-scoped query), modify (restore of a deleted object included), and delete.
using System;
using System.Collections.Generic;
using System.DirectoryServices.Protocols;
using System.Linq;

namespace SybeTix.Stubs.Directory
{
    public static class LdapServer
    {
        private const string ShowDeletedOid = "1.2.840.113556.1.4.417";
        private const string ShowRecycledOid = "1.2.840.113556.1.4.2064";
        private const string TreeDeleteOid = "1.2.840.113556.1.4.805";

        public static DirectoryResponse Handle(DirectoryStore store, DirectoryRequest request)
        {
            bool showDeleted = request.Controls.Cast<DirectoryControl>().Any(c => c.Type == ShowDeletedOid || c.Type == ShowRecycledOid);
            try
            {
                switch (request)
                {
                    case SearchRequest search: return Search(store, search, showDeleted);
                    case ModifyRequest modify:
                        Modify(store, modify, showDeleted);
                        return new ModifyResponse(modify.DistinguishedName, null, ResultCode.Success, null);
                    case DeleteRequest delete:
                        var target = store.Require(delete.DistinguishedName, showDeleted);
                        if (target.IsDeleted) store.Purge(target);
                        else store.Delete(target, request.Controls.Cast<DirectoryControl>().Any(c => c.Type == TreeDeleteOid));
                        return new DeleteResponse(delete.DistinguishedName, null, ResultCode.Success, null);
                }
                // A domain controller also answers add, compare, modify-DN and extended requests,
                // but this stub throws NotSupportedException for them, and that exception is not
                // turned into an error response.
                throw new NotSupportedException("The directory stand-in does not answer " + request.GetType().Name + ".");
            }
            catch (DirectoryError e)
            {
                string dn = (request as SearchRequest)?.DistinguishedName ?? (request as ModifyRequest)?.DistinguishedName
                    ?? (request as DeleteRequest)?.DistinguishedName;
                return request switch
                {
                    SearchRequest => new SearchResponse(dn, null, e.Code, e.Message, null),
                    DeleteRequest => new DeleteResponse(dn, null, e.Code, e.Message),
                    _ => new ModifyResponse(dn, null, e.Code, e.Message),
                };
            }
        }

        private static List<object> Values(DirectoryStore store, DirectoryAttribute attribute) =>
            attribute.Cast<object>().Select(v => store.Wire(attribute.Name, v)).ToList();

        /// <summary>A modify that deletes isDeleted and replaces distinguishedName restores a deleted object there; any other applies its changes in turn.</summary>
        private static void Modify(DirectoryStore store, ModifyRequest modify, bool showDeleted)
        {
            var entry = store.Require(modify.DistinguishedName, showDeleted);
            var mods = modify.Modifications.Cast<DirectoryAttributeModification>().ToList();
            var newDN = mods.FirstOrDefault(m => m.Name.Equals("distinguishedName", StringComparison.OrdinalIgnoreCase) && m.Operation == DirectoryAttributeOperation.Replace);
            if (entry.IsDeleted && newDN != null && mods.Any(m => m.Name.Equals("isDeleted", StringComparison.OrdinalIgnoreCase) && m.Operation == DirectoryAttributeOperation.Delete))
            {
                store.Restore(entry, (string)newDN[0]);
                mods.RemoveAll(m => m.Name.Equals("distinguishedName", StringComparison.OrdinalIgnoreCase) || m.Name.Equals("isDeleted", StringComparison.OrdinalIgnoreCase));
                if (mods.Count == 0) return;
            }
            store.Modify(entry, mods.Select(m =>
            {
                var values = Values(store, m);
                int op = m.Operation == DirectoryAttributeOperation.Add ? 3 : m.Operation == DirectoryAttributeOperation.Delete ? (values.Count == 0 ? 1 : 4) : (values.Count == 0 ? 1 : 2);
                return (op, m.Name, values);
            }).ToList());
        }

        /// <summary>A search; rootDSE for a base search of the empty DN. A page control pages through the results, its cookie holding the offset.</summary>
        private static SearchResponse Search(DirectoryStore store, SearchRequest search, bool showDeleted)
        {
            var controls = search.Controls.Cast<DirectoryControl>().ToList();
            string filter = search.Filter as string ?? "(objectClass=*)";
            string[] attributes = search.Attributes.Cast<string>().ToArray();
            List<Entry> found;
            if (string.IsNullOrEmpty(search.DistinguishedName) && search.Scope == SearchScope.Base)
                found = new List<Entry> { store.RootDse(false) };
            else if (controls.OfType<AsqRequestControl>().FirstOrDefault() is AsqRequestControl asq)
            {
                var f = Filter.Parse(filter);
                found = (store.Values(store.Require(search.DistinguishedName, showDeleted), asq.AttributeName) ?? new List<object>())
                    .Select(v => store.Find((string)v)).Where(e => e != null && (showDeleted || !e.IsDeleted) && store.Matches(e, f)).ToList();
            }
            else
                found = store.Search(search.DistinguishedName, (int)search.Scope, filter, showDeleted, 0);

            var result = ResultCode.Success;
            var responseControls = new List<DirectoryControl>();
            if (controls.OfType<PageResultRequestControl>().FirstOrDefault() is PageResultRequestControl page)
            {
                // Under RFC 2696 the paging cookie is an opaque server token, but here it is only
                // the start offset. Any 4-byte cookie is taken as a position, and a cookie of any
                // other length starts again at the first entry.
                int offset = page.Cookie != null && page.Cookie.Length == 4 ? BitConverter.ToInt32(page.Cookie, 0) : 0;
                // Under RFC 2696 a page size of 0 abandons the paged search. This stub instead
                // reads it as a page of one entry.
                int next = offset + Math.Max(1, page.PageSize);
                responseControls.Add(new PageResultResponseControl(next < found.Count ? BitConverter.GetBytes(next) : new byte[0], found.Count));
                found = found.Skip(offset).Take(Math.Max(1, page.PageSize)).ToList();
            }
            if (search.SizeLimit > 0 && found.Count > search.SizeLimit)
            {
                found = found.Take(search.SizeLimit).ToList();
                result = ResultCode.SizeLimitExceeded;
            }
            var entries = new SearchResultEntryCollection();
            foreach (var e in found)
            {
                var collection = new SearchResultAttributeCollection();
                foreach (var pair in DirectoryServer.Read(store, e, attributes, v => v.value))
                    collection.Add(pair.Key, new DirectoryAttribute(pair.Key, pair.Value));
                entries.Add(new SearchResultEntry(e.DN, collection));
            }
            return new SearchResponse(search.DistinguishedName, responseControls.ToArray(), result, null, entries);
        }
    }
}
