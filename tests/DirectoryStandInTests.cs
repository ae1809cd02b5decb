/*
 * Drives the connector and the cmdlets end to end against the directory on localhost, whose
 * existing objects under the sybetix.test domain supply the expected names. The first test
 * creates, moves, modifies and deletes one user. It switches from the LDAP connector to the ARS
 * service connector for the modify, so the service's operation history can then be searched for
 * it. The other tests run cmdlets through ModuleHost and check search scope, name matching, nested
 * membership, filter errors and paging. The user the first test adds is deleted before it ends, so
 * the data the other tests count on stays as it was.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using OperationSearchRequest = SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Requests.OperationSearchRequest;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTixServer.Common.Services;
using SybeTixServer.XmlObjects;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>The search and change rules the cmdlets rest on, through the module's connector and cmdlets, with the directory stand-in underneath.</summary>
    public class DirectoryStandInTests
    {
        private const string Domain = "DC=sybetix,DC=test";

        /// <summary>
        /// Binds the root, loads only the name attribute and returns the names sorted, so
        /// assertions do not depend on the order in which results arrive. The searcher is disposed
        /// once the array is built.
        /// </summary>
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
            // The two conditions together narrow the directory's people to the two in Sales.
            Assert.Equal(new[] { "Alice Smith", "John Doe" }, Find(directory, "OU=Sales," + Domain, "(&(objectCategory=person)(department=Sales))"));

            using (var sales = directory.BindToObject("OU=Sales," + Domain))
            using (var created = sales.AddChildObject("CN=Connie Nect", "user"))
            {
                // SetInfo commits the new object with its sAMAccountName, and the next search
                // finds it by that value.
                created.SetAttributeValue("sAMAccountName", "cnect");
                created.SetInfo();
            }
            Assert.Equal(new[] { "Connie Nect" }, Find(directory, Domain, "(sAMAccountName=cnect)"));
            string moved = "CN=Connie Nect,OU=Engineering," + Domain;
            // Move is called on the destination container with the source object's ADsPath. The
            // returned object is disposed at once because only the new DN is used afterwards.
            using (var engineering = directory.BindToObject("OU=Engineering," + Domain))
                engineering.Move(directory.GetAdsPath("CN=Connie Nect,OU=Sales," + Domain)).Dispose();

            // The modify goes through the ARS connector so that the service carries it out. Its
            // OperationStatus control then reports how the operation ended.
            var service = ConnectorFactory.Create("localhost", null, null, ConnectorType.ARS);
            using (var user = service.BindToObject(moved))
            {
                user.SetAttributeValue("title", "Tester");
                user.SetInfo();
                Assert.Equal("Completed", user.GetControl("OperationStatus"));
            }
            // Searching the operation history by the moved DN finds exactly one entry, the modify.
            // The response arrives as XML text and is deserialized into the response type.
            var search = new OperationSearchRequest(new XmlOperationSearchRequest
            {
                Filter = WorkflowObjectFilter.CreateComparison(OperationPropertyNames.TargetDN, WorkflowObjectFilterOperator.EqualityMatch, moved),
            });
            var response = (XmlOperationSearchResponse)new XmlSerializer(typeof(XmlOperationSearchResponse)).Deserialize(new StringReader(service.ExecuteRequest(search)));
            Assert.Equal("ModifyObject", Assert.Single(response.Operations).Type);

            // Deleting through the LDAP connector removes the user, and the search afterwards
            // confirms it is gone.
            using (var user = directory.BindToObject(moved))
                user.DeleteObject();
            Assert.Empty(Find(directory, Domain, "(sAMAccountName=cnect)"));
        }

        [Fact]
        public void UserSearchKeepsItsScopeNamesAndNestedMembershipAndRefusesABadFilter()
        {
            using var host = new ModuleHost();
            host.Run("Connect-MELLEZOService -Service localhost | Out-Null");
            string[] Names(string parameters) => host.Run("Get-MELLEZOUser " + parameters).Select(u => (string)u.Properties["Name"].Value).OrderBy(n => n).ToArray();

            // OneLevel returns only direct children of Engineering, while the default scope also
            // reaches Carol Green further down.
            Assert.Equal(new[] { "Bob White" }, Names($"-SearchRoot 'OU=Engineering,{Domain}' -SearchScope OneLevel"));
            Assert.Equal(new[] { "Bob White", "Carol Green" }, Names($"-SearchRoot 'OU=Engineering,{Domain}'"));
            // Anr matches on a prefix of the name. When several LastName patterns are given, a
            // user matching any one of them is returned.
            Assert.Equal(new[] { "Alice Smith" }, Names("-Anr ali"));
            Assert.Equal(new[] { "Bob White", "John Doe" }, Names("-LastName 'D*','Wh*'"));
            // IndirectMemberOf follows nested groups, so all four users are reached through All
            // Staff.
            Assert.Equal(new[] { "Alice Smith", "Bob White", "Carol Green", "John Doe" }, Names($"-IndirectMemberOf 'CN=All Staff,OU=Engineering,{Domain}'"));
            // An unbalanced LDAP filter surfaces as an InvalidOperationException whose message
            // says the filter is invalid.
            Assert.Contains("search filter is invalid", Assert.Throws<InvalidOperationException>(() => Names("-LdapFilter '(&(sn=Doe)'")).Message);
        }

        [Fact]
        public void SearchesAndMemberListsComeWholeAcrossPages()
        {
            using var host = new ModuleHost();
            host.Run("Connect-MELLEZOService -Service localhost | Out-Null");
            string[] DNs(string script) => host.Run(script).Select(o => (string)o.Properties["DN"].Value).OrderBy(n => n).ToArray();

            // Requiring more than two users ensures a page size of one really spans several pages.
            // The paged run must still return the same full list.
            var users = DNs($"Get-MELLEZOUser -SearchRoot '{Domain}'");
            Assert.True(users.Length > 2);
            Assert.Equal(users, DNs($"Get-MELLEZOUser -SearchRoot '{Domain}' -PageSize 1"));
            // Group membership is also read in pages, so two members at one per page must both
            // arrive.
            Assert.Equal(new[] { "CN=Alice Smith,OU=Sales," + Domain, "CN=John Doe,OU=Sales," + Domain },
                DNs($"Get-MELLEZOGroupMember 'CN=Sales Team,OU=Sales,{Domain}' -PageSize 1"));
        }
    }
}
