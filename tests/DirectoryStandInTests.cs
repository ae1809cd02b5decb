using System;
using System.DirectoryServices;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Interop.ArsAdsi;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTixServer.Common.Services;
using SybeTixServer.XmlObjects;
using Xunit;
using Ldap = System.DirectoryServices.Protocols;

namespace SybeTix.Tests
{
    /// <summary>The search and change rules the cmdlets rest on, through System.DirectoryServices and .Protocols as the module calls them.</summary>
    public class DirectoryStandInTests
    {
        private const string Domain = "DC=sybetix,DC=test";

        private static string[] Names(DirectoryEntry root, string filter, SearchScope scope = SearchScope.Subtree, bool tombstone = false)
        {
            using var searcher = new DirectorySearcher(root, filter) { SearchScope = scope, Tombstone = tombstone };
            searcher.PropertiesToLoad.Add("name");
            return searcher.FindAll().Cast<SearchResult>().Select(r => (string)r.Properties["name"][0]).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void FiltersCombineAndNotSubstringsBitwiseAndScopes()
        {
            var domain = new DirectoryEntry("LDAP://localhost/" + Domain);
            Assert.Equal(new[] { "Bob White", "John Doe" },
                Names(domain, "(&(objectCategory=person)(objectClass=user)(!(userAccountControl:1.2.840.113556.1.4.803:=2))(|(sn=D*)(sn=Wh*)))"));
            Assert.Equal(new[] { "Sales News" }, Names(domain, "(&(objectClass=group)(!(groupType:1.2.840.113556.1.4.804:=2147483648)))"));
            Assert.Equal(new[] { "Alice Smith" }, Names(domain, "(anr=ali)"));
            Assert.Equal(new[] { "Alice Smith", "Bob White", "Carol Green", "John Doe" },
                Names(domain, "(&(objectCategory=person)(memberOf:1.2.840.113556.1.4.1941:=CN=All Staff,OU=Engineering," + Domain + "))"));

            var engineering = new DirectoryEntry("LDAP://localhost/OU=Engineering," + Domain);
            Assert.Equal(new[] { "Bob White" }, Names(engineering, "(objectCategory=person)", SearchScope.OneLevel));
            Assert.Equal(new[] { "Bob White", "Carol Green" }, Names(engineering, "(objectCategory=person)"));
            Assert.ThrowsAny<COMException>(() => Names(domain, "(&(sn=Doe)"));
        }

        [Fact]
        public void MembershipFollowsMoveAndDeleteLeavesATombstone()
        {
            var sales = new DirectoryEntry("LDAP://localhost/OU=Sales," + Domain);
            var group = sales.Children.Add("CN=Test Movers", "group");
            group.CommitChanges();
            var user = sales.Children.Add("CN=Mo Ver", "user");
            user.InvokeSet("sAMAccountName", "mover");
            user.CommitChanges();
            ((Interop.ActiveDs.IADsGroup)group.NativeObject).Add(user.Path);

            user.RefreshCache(new[] { "memberOf" });
            Assert.Equal("CN=Test Movers,OU=Sales," + Domain, (string)user.InvokeGet("memberOf"));

            user.MoveTo(new DirectoryEntry("LDAP://localhost/OU=Engineering," + Domain));
            group.RefreshCache();
            Assert.Equal("CN=Mo Ver,OU=Engineering," + Domain, (string)group.InvokeGet("member"));

            user.DeleteTree();
            group.RefreshCache();
            Assert.False(group.Properties.Contains("member"));
            var deleted = new DirectoryEntry("LDAP://localhost/CN=Deleted Objects," + Domain);
            Assert.Empty(Names(new DirectoryEntry("LDAP://localhost/" + Domain), "(sAMAccountName=mover)"));
            Assert.Contains(Names(deleted, "(sAMAccountName=mover)", tombstone: true), n => n.StartsWith("Mo Ver\nDEL:"));
            Assert.ThrowsAny<COMException>(() => new DirectoryEntry("LDAP://localhost/" + Domain).Children.Remove(sales));
        }

        [Fact]
        public void LdapPagesThroughResultsAndRestoresADeletedObject()
        {
            using var connection = new Ldap.LdapConnection(new Ldap.LdapDirectoryIdentifier("localhost", 389), null, Ldap.AuthType.Negotiate);
            connection.Bind();
            var request = new Ldap.SearchRequest(Domain, "(objectCategory=person)", Ldap.SearchScope.Subtree, "sAMAccountName");
            var page = new Ldap.PageResultRequestControl(2);
            request.Controls.Add(page);
            int total = 0, pages = 0;
            while (true)
            {
                var response = (Ldap.SearchResponse)connection.SendRequest(request);
                total += response.Entries.Count;
                pages++;
                var cookie = response.Controls.OfType<Ldap.PageResultResponseControl>().Single().Cookie;
                if (cookie.Length == 0) break;
                page.Cookie = cookie;
            }
            Assert.True(pages > 1);

            Ldap.SearchResultAttributeCollection Range(string range) => ((Ldap.SearchResponse)connection.SendRequest(
                new Ldap.SearchRequest("CN=Sales Team,OU=Sales," + Domain, "(objectClass=*)", Ldap.SearchScope.Base, "member;range=" + range))).Entries[0].Attributes;
            Assert.Single(Range("0-0")["member;range=0-0"]);
            Assert.Single(Range("1-1")["member;range=1-*"]);
            Assert.Equal(Names(new DirectoryEntry("LDAP://localhost/" + Domain), "(objectCategory=person)").Length, total);

            string dn = "CN=Re Store,OU=Sales," + Domain;
            connection.SendRequest(new Ldap.AddRequest(dn, new Ldap.DirectoryAttribute("objectClass", "user"), new Ldap.DirectoryAttribute("sAMAccountName", "restore")));
            connection.SendRequest(new Ldap.DeleteRequest(dn));
            var find = new Ldap.SearchRequest("CN=Deleted Objects," + Domain, "(sAMAccountName=restore)", Ldap.SearchScope.OneLevel);
            Assert.Throws<Ldap.DirectoryOperationException>(() => connection.SendRequest(find));
            find.Controls.Add(new Ldap.ShowDeletedControl());
            string deletedDN = ((Ldap.SearchResponse)connection.SendRequest(find)).Entries[0].DistinguishedName;
            var restore = new Ldap.ModifyRequest(deletedDN,
                new Ldap.DirectoryAttributeModification { Name = "isDeleted", Operation = Ldap.DirectoryAttributeOperation.Delete },
                new Ldap.DirectoryAttributeModification { Name = "distinguishedName", Operation = Ldap.DirectoryAttributeOperation.Replace });
            restore.Modifications[1].Add(dn);
            restore.Controls.Add(new Ldap.ShowDeletedControl());
            connection.SendRequest(restore);
            Assert.Equal(new[] { "Re Store" }, Names(new DirectoryEntry("LDAP://localhost/OU=Sales," + Domain), "(sAMAccountName=restore)"));
        }

        private static TResponse Ask<TRequest, TResponse>(TRequest request)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(TRequest)).Serialize(writer, request);
            var service = (IEDM)new DirectoryEntry("EDMS://localhost/RootDSE").NativeObject;
            return (TResponse)new XmlSerializer(typeof(TResponse)).Deserialize(new StringReader(service.ExecuteRequest(writer.ToString())));
        }

        private static XmlOperation[] OperationsOn(string dn) =>
            Ask<XmlOperationSearchRequest, XmlOperationSearchResponse>(new XmlOperationSearchRequest
            {
                IncludeTasks = true,
                Filter = WorkflowObjectFilter.CreateComparison(OperationPropertyNames.TargetDN, WorkflowObjectFilterOperator.EqualityMatch, dn),
            }).Operations;

        [Fact]
        public void ServiceHoldsAChangeItsApprovalRuleCoversUntilApproved()
        {
            string dn = "CN=Sales Printers,OU=Sales," + Domain;
            var printers = new DirectoryEntry("EDMS://localhost/" + dn);
            printers.DeleteTree();
            Assert.Equal("Pending", ((IEDM)printers.NativeObject).get_Control("OperationStatus", true));
            var pending = Assert.Single(OperationsOn(dn));
            Assert.Equal("Pending", pending.Status);
            var tasks = Ask<XmlTaskSearchRequest, XmlTaskSearchResponse>(new XmlTaskSearchRequest
            {
                Filter = WorkflowObjectFilter.CreateComparison(TaskPropertyNames.TaskID, WorkflowObjectFilterOperator.StartsWith, pending.ID + "-"),
            }).Tasks;
            var task = Assert.Single(tasks.OfType<XmlApprovalTask>());   // beside the workflow instance that holds it
            Assert.Equal("Active", task.Status);
            Assert.Single(Names(new DirectoryEntry("LDAP://localhost/" + Domain), "(name=Sales Printers)"));

            Ask<XmlExecuteTaskActionRequest, XmlExecuteTaskActionResponse>(new XmlExecuteTaskActionRequest { TaskID = task.ID, Action = "Approve" });
            Assert.Empty(Names(new DirectoryEntry("LDAP://localhost/" + Domain), "(name=Sales Printers)"));
            Assert.Equal("Completed", Assert.Single(OperationsOn(dn)).Status);
            Assert.ThrowsAny<COMException>(() => Ask<XmlExecuteTaskActionRequest, XmlExecuteTaskActionResponse>(new XmlExecuteTaskActionRequest { TaskID = task.ID, Action = "Reject" }));
        }

        /// <summary>A request of the service's own XML types, as the module's requests serialize theirs.</summary>
        private sealed class XmlRequest : IRequest
        {
            private readonly object request;

            public XmlRequest(object request) { this.request = request; }

            public string Cookie { get; set; }

            public string Serialize()
            {
                var writer = new StringWriter();
                new XmlSerializer(request.GetType()).Serialize(writer, request);
                return writer.ToString();
            }
        }

                private static string[] Find(IDirectory directory, string root, string filter)
        {
            using var searcher = directory.BindToObject(root).GetSearcher();
            searcher.Filter = filter;
            searcher.AddAttributeToLoad("name");
            return searcher.FindAll().Select(r => (string)r.GetAttributeValue("name")).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ModuleConnectorBindsSearchesChangesAndTheServiceRecordsItsChange()
        {
            var directory = ConnectorFactory.Create("localhost", null, null, ConnectorType.LDAP);
            using (var rootDse = directory.BindToObject("rootDSE"))
            {
                rootDse.GetInfo();
                Assert.Equal(Domain, rootDse.GetAttributeValue("defaultNamingContext"));
            }
            Assert.Equal(new[] { "Alice Smith", "John Doe" }, Find(directory, "OU=Sales," + Domain, "(&(objectCategory=person)(department=Sales))"));

            using (var sales = directory.BindToObject("OU=Sales," + Domain))
            using (var created = sales.AddChildObject("CN=Connie Nect", "user"))
            {
                created.SetAttributeValue("sAMAccountName", "cnect");
                created.SetInfo();
            }
            Assert.Equal(new[] { "Connie Nect" }, Find(directory, Domain, "(sAMAccountName=cnect)"));
            using (var engineering = directory.BindToObject("OU=Engineering," + Domain))
            using (var moved = engineering.Move(directory.GetAdsPath("CN=Connie Nect,OU=Sales," + Domain)))
                moved.DeleteObject();
            Assert.Empty(Find(directory, Domain, "(sAMAccountName=cnect)"));

            var service = ConnectorFactory.Create("localhost", null, null, ConnectorType.ARS);
            using (var bob = service.BindToObject("CN=Bob White,OU=Engineering," + Domain))
            {
                bob.SetAttributeValue("title", "Lead Engineer");
                bob.SetInfo();
                Assert.Equal("Completed", bob.GetControl("OperationStatus"));
            }
            var search = new XmlOperationSearchRequest
            {
                Filter = WorkflowObjectFilter.CreateComparison(OperationPropertyNames.TargetDN, WorkflowObjectFilterOperator.EqualityMatch, "CN=Bob White,OU=Engineering," + Domain),
            };
            var response = (XmlOperationSearchResponse)new XmlSerializer(typeof(XmlOperationSearchResponse)).Deserialize(new StringReader(service.ExecuteRequest(new XmlRequest(search))));
            Assert.Equal("ModifyObject", Assert.Single(response.Operations).Type);
        }
    }
}
