/*
 * Drives the module's cmdlets through a ModuleHost as typed scripts. It covers membership edited
 * from the member's side, restores of deleted trees, user settings, lockout, group writes,
 * ownership searches, service sessions, and certificate and CRL handling. Helpers build script
 * text, create uniquely named users and groups under the domain root, and read results back as
 * strings. Several facts run twice, once directly and once with -Proxy, so both connection paths
 * must give the same results. Directory facts remove what they create in finally blocks, and
 * certificate facts that need no directory skip Connect entirely.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>
    /// Membership from the member's side, session, lockout, group, ownership and certificate/CRL publication cmdlets as a
    /// user types them; each test removes what it adds to the directory stand-in and the local stores.
    /// </summary>
    public class MoreCmdletTests
    {
        /// <summary>
        /// The value is already single-quoted, so it can be pasted into scripts as one PowerShell
        /// argument.
        /// </summary>
        private const string Domain = "'DC=sybetix,DC=test'";

        /// <summary>
        /// Each call makes a fresh host. -Proxy routes later cmdlets through the administration
        /// service, and Out-Null drops the connection object so it never reaches a caller's output.
        /// Callers dispose the host with using.
        /// </summary>
        private static ModuleHost Connected(bool proxy = false)
        {
            var host = new ModuleHost();
            host.Run("Connect-MELLEZOService -Service localhost" + (proxy ? " -Proxy" : "") + " | Out-Null");
            return host;
        }

        /// <summary>
        /// The first eight hex digits of a new GUID keep names unique across runs; for example,
        /// Unique("ou") yields ou followed by eight hex characters.
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Flattens pipeline output to text through each object's BaseObject, so DNs and names
        /// compare as plain strings.
        /// </summary>
        private static string[] Strings(ModuleHost host, string script) => host.Run(script).Select(o => o.BaseObject.ToString()).ToArray();

        private static string New(ModuleHost host, string type, string extra = "")
        {
            // The first two letters of the type prefix the name, so User gives Us plus eight hex
            // digits. The same value serves as both Name and SamAccountName. Single() fails the
            // test unless exactly one DN comes back.
            string name = Unique(type.Substring(0, 2));
            return Strings(host, $"(New-MELLEZO{type} -Name '{name}' -SamAccountName '{name}' -ParentContainer {Domain} {extra}).DN").Single();
        }

        private static void Remove(ModuleHost host, params string[] dns)
        {
            // Each DN is removed separately with -Force and confirmation off, so a finally block
            // can pass every object its fact created.
            foreach (string dn in dns)
                host.Run($"Remove-MELLEZOObject '{dn}' -Force -Confirm:$false | Out-Null");
        }

        /// <summary>The certificate as the module imports it, from its bytes (a PFX keeps the private key).</summary>
        private static string Imported(X509Certificate2 cert, X509ContentType type = X509ContentType.Cert) =>
            $"(Import-MELLEZOCertificate -RawData ([Convert]::FromBase64String('{Convert.ToBase64String(cert.Export(type))}')))";

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MemberOfAddsTheObjectToGroupsAndRemovesItFromOneOrAll(bool proxy)
        {
            // Runs once directly and once through the service, and both paths must change
            // membership the same way.
            using var host = Connected(proxy);
            string user = New(host, "User");
            try
            {
                // A single call adds the user to two groups at once.
                host.Run($"Add-MELLEZOMemberOf '{user}' -Group 'Sales Team','Engineers' | Out-Null");
                Assert.Contains(user, Strings(host, "Get-MELLEZOGroupMember 'Sales Team' | % DN"));
                Assert.Contains(user, Strings(host, "Get-MELLEZOGroupMember 'Engineers' | % DN"));

                // Removing one group must leave the other membership in place.
                host.Run($"Remove-MELLEZOMemberOf '{user}' -Group 'Sales Team' -Confirm:$false | Out-Null");
                Assert.DoesNotContain(user, Strings(host, "Get-MELLEZOGroupMember 'Sales Team' | % DN"));
                Assert.Contains(user, Strings(host, "Get-MELLEZOGroupMember 'Engineers' | % DN"));

                // -Replace drops every existing membership, so afterwards memberOf holds only All
                // Staff, which lives under OU=Engineering.
                host.Run($"Add-MELLEZOMemberOf '{user}' -Group 'All Staff' -Replace -Confirm:$false | Out-Null");
                Assert.Equal(new[] { "CN=All Staff,OU=Engineering,DC=sybetix,DC=test" }, Strings(host, $"(Get-MELLEZOUser '{user}' -IncludedProperties memberOf).memberOf"));

                // -RemoveAll clears the remaining membership, leaving memberOf empty.
                host.Run($"Remove-MELLEZOMemberOf '{user}' -RemoveAll -Confirm:$false | Out-Null");
                Assert.Empty(Strings(host, $"(Get-MELLEZOUser '{user}' -IncludedProperties memberOf).memberOf"));
            }
            finally { Remove(host, user); }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ChildDeletedBeforeItsContainerIsRestoredWithIt(bool proxy)
        {
            using var host = Connected(proxy);
            string name = Unique("ou");
            string ou = Strings(host, $"(New-MELLEZOObject -Type organizationalUnit -Name '{name}' -ParentContainer {Domain}).DN").Single();
            // The contact is deleted on its own before the tree, so it is already a tombstone when
            // its OU goes.
            string contact = Strings(host, $"(New-MELLEZOObject -Type contact -Name 'Early' -ParentContainer '{ou}').DN").Single();
            Remove(host, contact);
            host.Run($"Remove-MELLEZOObject '{ou}' -DeleteTree -Force -Confirm:$false | Out-Null");

            // The trailing * finds the OU's tombstone by its unique name. -RestoreChildren must
            // also bring back the contact that was deleted earlier, directly under the restored
            // OU.
            host.Run($"Get-MELLEZOObject -Tombstone -Name '{name}*' | Restore-MELLEZODeletedObject -RestoreChildren | Out-Null");
            Assert.Equal(contact, Strings(host, $"Get-MELLEZOObject -SearchRoot '{ou}' -SearchScope OneLevel | % DN").Single(), ignoreCase: true);
            host.Run($"Remove-MELLEZOObject '{ou}' -DeleteTree -Force -Confirm:$false | Out-Null");
        }

        [Fact]
        public void NewUserNeverExpiresAndPasswordSetAsNowReadsBack()
        {
            using var host = Connected();
            string user = New(host, "User");
            try
            {
                // A freshly created user must already match -AccountNeverExpires.
                Assert.Contains(user, Strings(host, $"Get-MELLEZOUser -SearchRoot {Domain} -AccountNeverExpires | % DN"));

                // Turning UserMustChangePassword off must leave PasswordLastSet at the current
                // time.
                host.Run($"Set-MELLEZOUser '{user}' -UserMustChangePassword $false | Out-Null");
                var set = (DateTime)host.Run($"(Get-MELLEZOUser '{user}').PasswordLastSet").Single().BaseObject;
                // The value is converted to UTC before comparing. The window reaches five minutes
                // back and one minute forward.
                Assert.InRange(set.ToUniversalTime(), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(1));
            }
            finally { Remove(host, user); }
        }

        [Fact]
        public void SamAccountNameInUseIsRefusedOnModify()
        {
            using var host = Connected();
            string first = New(host, "User"), second = New(host, "User");
            try
            {
                string taken = Strings(host, $"(Get-MELLEZOUser '{first}').SamAccountName").Single();
                // host.Run surfaces a failing cmdlet as an InvalidOperationException, and the
                // message must say the name already exists.
                var error = Assert.Throws<InvalidOperationException>(() => host.Run($"Set-MELLEZOUser '{second}' -SamAccountName '{taken}'"));
                Assert.Contains("already exists", error.Message);
                // The refused change writes nothing, so the name still belongs to the first user
                // only.
                Assert.Equal(new[] { first }, Strings(host, $"Get-MELLEZOUser -SamAccountName '{taken}' | % DN"));
            }
            finally { Remove(host, first, second); }
        }

        [Fact]
        public void RemoteDesktopSettingsReadBack()
        {
            using var host = Connected();
            string user = New(host, "User");
            try
            {
                // The doubled backslashes in the C# string reach PowerShell as \\srv\p, an
                // unquoted UNC argument. 00:30:00 must read back as thirty minutes.
                host.Run($"Set-MELLEZOUser '{user}' -TsProfilePath \\\\srv\\p -TsHomeDirectory \\\\srv\\h -TsHomeDrive H: -TsMaxIdleTime 00:30:00 | Out-Null");

                var read = host.Run($"Get-MELLEZOUser '{user}'").Single();
                Assert.Equal(@"\\srv\p", read.Properties["TsProfilePath"].Value);
                Assert.Equal(@"\\srv\h", read.Properties["TsHomeDirectory"].Value);
                Assert.Equal("H:", read.Properties["TsHomeDrive"].Value);
                Assert.Equal(TimeSpan.FromMinutes(30), read.Properties["TsMaxIdleTime"].Value);
            }
            finally { Remove(host, user); }
        }

        [Fact]
        public void DisconnectedSessionNoLongerGoesThroughTheService()
        {
            using var host = Connected(proxy: true);
            // After disconnecting, the session variable must be null. A service-only cmdlet must
            // then fail with a message naming the administration service.
            host.Run("Disconnect-MELLEZOService");

            Assert.Equal(true, host.Run("$null -eq $MELLEZOConnection").Single().BaseObject);
            var error = Assert.Throws<InvalidOperationException>(() => host.Run("Publish-QARSGroup 'Sales Team' -Confirm:$false"));
            Assert.Contains("administration service", error.Message);
        }

        [Fact]
        public void UnlockedUserIsNoLongerLockedOut()
        {
            using var host = Connected();
            string user = New(host, "User");
            try
            {
                // The doubled braces yield a PowerShell hashtable. Writing lockoutTime as the
                // current FILETIME puts the account into the locked-out state.
                host.Run($"Set-MELLEZOUser '{user}' -ObjectAttributes @{{lockoutTime=[DateTime]::UtcNow.ToFileTimeUtc()}} | Out-Null");
                Assert.Equal(true, host.Run($"(Get-MELLEZOUser '{user}').AccountIsLockedOut").Single().BaseObject);

                // Unlocking must clear the flag and also reset lockoutTime to FILETIME zero, which
                // reads back as DateTime.FromFileTimeUtc(0).
                host.Run($"Unlock-MELLEZOUser '{user}' -Confirm:$false | Out-Null");
                Assert.Equal(false, host.Run($"(Get-MELLEZOUser '{user}').AccountIsLockedOut").Single().BaseObject);
                Assert.Equal(DateTime.FromFileTimeUtc(0), ((DateTime)host.Run($"(Get-MELLEZOUser '{user}' -IncludedProperties lockoutTime).lockoutTime").Single().BaseObject).ToUniversalTime());
            }
            finally { Remove(host, user); }
        }

        [Fact]
        public void SetGroupWritesItsAttributesAndAppendsMembers()
        {
            using var host = Connected();
            string group = New(host, "Group"), user = New(host, "User");
            try
            {
                // One call writes the notes as info, the mail, the manager resolved from a display
                // name, and the scope. It also appends the user without replacing existing
                // members.
                host.Run($"Set-MELLEZOGroup '{group}' -Notes 'a note' -Email 'g@sybetix.test' -ManagedBy 'John Doe' -GroupScope Universal -Member @{{Append=@('{user}')}} | Out-Null");

                var read = host.Run($"Get-MELLEZOGroup '{group}' -IncludedProperties info,mail,managedBy,member").Single();
                Assert.Equal("a note", read.Properties["info"].Value);
                Assert.Equal("g@sybetix.test", read.Properties["mail"].Value);
                // ManagedBy given as John Doe reads back as that account's full DN.
                Assert.Equal("CN=John Doe,OU=Sales,DC=sybetix,DC=test", read.Properties["ManagedBy"].Value);
                Assert.Equal("Universal", read.Properties["GroupScope"].Value.ToString());
                // The group is new, so after the append the user is its only member.
                Assert.Equal(new[] { user }, Strings(host, $"Get-MELLEZOGroupMember '{group}' | % DN"));
            }
            finally { Remove(host, group, user); }
        }

        [Fact]
        public void ManagedObjectsThroughTheServiceWidenToSecondaryAndInheritedOwnership()
        {
            using var host = Connected(proxy: true);
            const string alice = "'Alice Smith'";
            // The first group is managed by John Doe directly and the third by Sales Team. The
            // second gets Alice as secondary owner below.
            string managed = New(host, "Group", "-ManagedBy 'John Doe'");
            string secondary = New(host, "Group"), byTeam = New(host, "Group", "-ManagedBy 'Sales Team'");
            try
            {
                host.Run($"Set-MELLEZOGroup '{secondary}' -SecondaryOwner @{{Append=@({alice})}} | Out-Null");

                Assert.Contains(managed, Strings(host, "Get-MELLEZOManagedObject 'John Doe' | % DN"));
                // Plain ownership finds nothing for Alice. Each switch widens the search only in
                // its own way: -ConsiderSecondaryOwnership returns just the secondary-owned group,
                // and -ConsiderInheritedOwnership returns just the group managed by Sales Team.
                Assert.Empty(Strings(host, $"Get-MELLEZOManagedObject {alice} | % DN"));
                Assert.Equal(new[] { secondary }, Strings(host, $"Get-MELLEZOManagedObject {alice} -ConsiderSecondaryOwnership | % DN"));
                Assert.Equal(new[] { byTeam }, Strings(host, $"Get-MELLEZOManagedObject {alice} -ConsiderInheritedOwnership | % DN"));
            }
            finally { Remove(host, managed, secondary, byTeam); }
        }

        [Fact]
        public void NestedMembershipThroughTheServiceMatchesTheDirectOne()
        {
            // Sorting makes the comparison independent of the order in which each path returns
            // groups.
            const string script = "Get-MELLEZOMemberOf 'John Doe' -Indirect | % DN | Sort-Object";
            using var direct = Connected();
            using var proxy = Connected(proxy: true);

            // All Staff must be among John Doe's groups found with -Indirect, and the proxy path
            // must return exactly the same list.
            Assert.Contains("CN=All Staff,OU=Engineering,DC=sybetix,DC=test", Strings(direct, script));
            Assert.Equal(Strings(direct, script), Strings(proxy, script));
        }

        [Fact]
        public void GroupUnpublishedThroughTheServiceIsNoLongerPublished()
        {
            using var host = Connected(proxy: true);
            string group = New(host, "Group");
            try
            {
                // The group is published first, so the unpublish has something to undo. Afterwards
                // the Published property and a -Published $true search must agree.
                host.Run($"Publish-QARSGroup '{group}' -Confirm:$false | Out-Null");
                host.Run($"Unpublish-QARSGroup '{group}' -Confirm:$false | Out-Null");

                Assert.Equal(false, host.Run($"(Get-MELLEZOGroup '{group}').Published").Single().BaseObject);
                Assert.DoesNotContain(group, Strings(host, $"Get-MELLEZOGroup -SearchRoot {Domain} -Published $true | % DN"));
            }
            finally { Remove(host, group); }
        }

        [Fact]
        public void ShowWritesTheCertificateAsTextAndEditPassesItOn()
        {
            // No Connect is needed, because these cmdlets work on the certificate bytes alone.
            using var cert = PkiTests.SelfSigned("CN=Shown " + Unique(""));
            using var host = new ModuleHost();

            // Show writes the certificate as a single text block that holds its thumbprint and
            // subject. Edit passes the same certificate on down the pipeline.
            string shown = Strings(host, "Show-MELLEZOCertificate " + Imported(cert)).Single();
            Assert.Contains(cert.Thumbprint, shown);
            Assert.Contains(cert.Subject, shown);
            Assert.Equal(cert.Thumbprint, host.Run(Imported(cert) + " | Edit-MELLEZOCertificate").Single().Properties["Thumbprint"].Value);
        }

        [Fact]
        public void PrivateKeyAndThenCertificateAreRemovedFromALocalStore()
        {
            string id = Unique("");
            using var cert = PkiTests.SelfSigned("CN=Keyed " + id);
            using var host = new ModuleHost();
            // $s lives in the host's session state, so later Run calls reuse it. The store name
            // carries the unique id, so runs do not collide.
            host.Run("$s = New-MELLEZOLocalCertificateStore -StoreName More" + id);
            try
            {
                // Importing the PKCS #12 export keeps the private key, so HasPrivateKey starts out
                // true.
                host.Run(Imported(cert, X509ContentType.Pkcs12) + " | Add-MELLEZOCertificate -Store $s | Out-Null");
                Assert.Equal(true, host.Run("(Get-MELLEZOCertificate -Store $s).HasPrivateKey").Single().BaseObject);

                // Removing the private key must keep the certificate itself, with the same
                // thumbprint and no key.
                host.Run("Remove-MELLEZOPrivateKey -Store $s -Confirm:$false | Out-Null");
                var kept = host.Run("Get-MELLEZOCertificate -Store $s").Single();
                Assert.Equal(cert.Thumbprint, kept.Properties["Thumbprint"].Value);
                Assert.Equal(false, kept.Properties["HasPrivateKey"].Value);

                // The certificate is then removed by thumbprint, which must leave the store empty.
                host.Run("Remove-MELLEZOCertificate -Store $s -Thumbprint " + cert.Thumbprint + " -Confirm:$false | Out-Null");
                Assert.Empty(host.Run("Get-MELLEZOCertificate -Store $s"));
            }
            finally { host.Run("Remove-MELLEZOLocalCertificateStore -Store $s -Confirm:$false | Out-Null"); }
            // Once the store is removed, looking it up by name must return nothing.
            Assert.Empty(host.Run("Get-MELLEZOLocalCertificateStore More" + id));
        }

        [Fact]
        public void CertificateRemovedFromAUserIsGoneFromIt()
        {
            using var cert = PkiTests.SelfSigned("CN=User Cert " + Unique(""));
            using var host = Connected();
            string user = New(host, "User");
            try
            {
                // The user object is piped in, so the certificate goes onto that user's directory
                // entry.
                host.Run($"Get-MELLEZOUser '{user}' | Add-MELLEZOCertificate -Certificate {Imported(cert)} | Out-Null");
                Assert.Single(host.Run($"Get-MELLEZOUser '{user}' | Get-MELLEZOCertificate"));

                // Given only -DirObj, the cmdlet removes the user's certificate, leaving none.
                host.Run($"Remove-MELLEZOCertificate -DirObj (Get-MELLEZOUser '{user}') -Confirm:$false | Out-Null");
                Assert.Empty(host.Run($"Get-MELLEZOUser '{user}' | Get-MELLEZOCertificate"));
            }
            finally { Remove(host, user); }
        }

        [Fact]
        public void PublishedAuthorityCertificateIsListedAsAPkiObjectUntilUnpublished()
        {
            string name = "Published CA " + Unique("");
            using var cert = PkiTests.SelfSigned("CN=" + name);
            using var host = Connected();
            const string containers = "RootCA,NTAuthCA,SubCA";

            // Publishing to RootCA and NTAuthCA must yield an entry under Certification
            // Authorities, one under AIA, and the NTAuthCertificates object. Every object in the
            // three containers must then hold this certificate's thumbprint.
            host.Run($"Publish-MELLEZOCertificate -Container RootCA,NTAuthCA -Certificate {Imported(cert)} -Confirm:$false | Out-Null");
            // SubCA (the AIA container) comes with any publication.
            var objects = Strings(host, $"Get-QADPKIObject -Container {containers} | % DN");
            Assert.Contains(objects, dn => dn.StartsWith("CN=" + name + ",CN=Certification Authorities,"));
            Assert.Contains(objects, dn => dn.StartsWith("CN=" + name + ",CN=AIA,"));
            Assert.Contains(objects, dn => dn.StartsWith("CN=NTAuthCertificates,"));
            Assert.All(host.Run($"Get-QADPKIObject -Container {containers} | Get-MELLEZOCertificate"), c => Assert.Equal(cert.Thumbprint, c.Properties["Thumbprint"].Value));

            // Unpublishing from all three containers with -Force must leave nothing listed in any
            // of them.
            host.Run($"Unpublish-MELLEZOCertificate -Container {containers} -Certificate {Imported(cert)} -Force -Confirm:$false | Out-Null");
            Assert.Empty(host.Run($"Get-QADPKIObject -Container {containers}"));
        }

        [Fact]
        public void PublishedRevocationListStandsInItsDistributionPointUntilUnpublished()
        {
            string ca = "Crl CA " + Unique("");
            using var issuer = PkiTests.SelfSigned("CN=" + ca);
            // 3 is the CRL number, which is read back below as Number.
            byte[] raw = PkiTests.Crl(issuer, 3);
            using var host = Connected();
            host.Run($"$crl = Import-MELLEZOCertificateRevocationList -RawData ([Convert]::FromBase64String('{Convert.ToBase64String(raw)}'))");

            // The CRL goes under CDP into a container named after the CA, which holds an object of
            // the same name. That is why CN={ca} appears twice in the DN.
            host.Run($"Publish-MELLEZOCertificateRevocationList -CAName '{ca}' -CRL $crl -Confirm:$false | Out-Null");
            var point = host.Run("Get-QADPKIObject -Container CDP").Single();
            Assert.StartsWith($"CN={ca},CN={ca},CN=CDP,", (string)point.Properties["DN"].Value);
            Assert.Equal(3, host.Run("Get-QADPKIObject -Container CDP | Get-MELLEZOCertificateRevocationList").Single().Properties["Number"].Value);

            // Unpublishing removes both the object and its per-CA container, so only the CDP
            // container itself remains under its own search root.
            host.Run($"Unpublish-MELLEZOCertificateRevocationList -CAName '{ca}' -CRL $crl -Force -Confirm:$false | Out-Null");
            Assert.Empty(host.Run("Get-QADPKIObject -Container CDP"));
            Assert.Equal(new[] { "CN=CDP,CN=Public Key Services,CN=Services,CN=Configuration,DC=sybetix,DC=test" },
                Strings(host, "Get-MELLEZOObject -SearchRoot 'CN=CDP,CN=Public Key Services,CN=Services,CN=Configuration,DC=sybetix,DC=test' | % DN"));
        }

        [Fact]
        public void RevocationListIsExportedAsBytesOrAsPemToAFile()
        {
            using var issuer = PkiTests.SelfSigned("CN=Export CA");
            byte[] raw = PkiTests.Crl(issuer, 4);
            // A temporary file receives the PEM. It is read and deleted before the assertions run.
            string file = Path.GetTempFileName();
            using var host = new ModuleHost();
            host.Run($"$crl = Import-MELLEZOCertificateRevocationList -RawData ([Convert]::FromBase64String('{Convert.ToBase64String(raw)}'))");

            // -Encoding Byte must return the CRL bytes unchanged.
            Assert.Equal(raw, (byte[])host.Run("Export-MELLEZOCertificateRevocationList -CRL $crl -Encoding Byte").Single().BaseObject);
            host.Run($"Export-MELLEZOCertificateRevocationList -CRL $crl -File '{file}'");
            string pem = File.ReadAllText(file);
            File.Delete(file);
            Assert.StartsWith("-----BEGIN X509 CRL-----", pem);
            // Stripping the PEM header and footer and decoding the base64 body must give back the
            // original bytes.
            Assert.Equal(raw, Convert.FromBase64String(pem.Replace("-----BEGIN X509 CRL-----", "").Replace("-----END X509 CRL-----", "").Trim()));
        }
    }
}
