using System;
using System.Linq;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>
    /// Generic objects, permissions, password settings, access templates and e-mail addresses as a user types them,
    /// against the directory stand-in; each test works on objects of its own.
    /// </summary>
    public class ObjectCmdletTests
    {
        /// <summary>
        /// Carries its own single quotes so it can be pasted into a script as an argument;
        /// NewContact's parent has to be quoted the same way.
        /// </summary>
        private const string Domain = "'DC=sybetix,DC=test'";
        /// <summary>
        /// Unquoted, so every script that uses it wraps it in quotes itself.
        /// </summary>
        private const string John = "CN=John Doe,OU=Sales,DC=sybetix,DC=test";

        /// <summary>
        /// With proxy false the cmdlets talk to the directory directly; with true, -Proxy is added.
        /// The test AccessTemplateCmdletsRefuseADirectConnection shows that some cmdlets need the
        /// proxied connection.
        /// </summary>
        private static ModuleHost Connected(bool proxy = false)
        {
            var host = new ModuleHost();
            // Out-Null drops whatever the connect cmdlet writes, so nothing is left to reach the
            // caller.
            host.Run("Connect-MELLEZOService -Service localhost" + (proxy ? " -Proxy" : "") + " | Out-Null");
            return host;
        }

        /// <summary>
        /// Takes the first 8 hex digits of a new GUID in "N" form, so prefix "c" gives a
        /// 9-character name such as "c" followed by 8 hex digits.
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Single throws unless the script writes exactly one object, so every caller also asserts
        /// that there is exactly one result; a null BaseObject gives null.
        /// </summary>
        private static string Value(ModuleHost host, string script) => host.Run(script).Single().BaseObject?.ToString();

        /// <summary>
        /// The parent is script text and must arrive already quoted, as Domain is.
        /// </summary>
        private static string NewContact(ModuleHost host, string parent = Domain) =>
            Value(host, $"(New-MELLEZOObject -Name '{Unique("c")}' -Type contact -ParentContainer {parent}).DN");

        [Fact]
        public void NewObjectCarriesTheAttributesGivenAndSetObjectChangesThem()
        {
            using var host = Connected();
            string dn = Value(host, $"(New-MELLEZOObject -Name '{Unique("c")}' -Type contact -ParentContainer {Domain} -ObjectAttributes @{{mail='a@sybetix.test'}}).DN");

            host.Run($"Set-MELLEZOObject '{dn}' -Description 'changed' | Out-Null");
            var read = host.Run($"Get-MELLEZOObject '{dn}' -IncludeAllProperties").Single();
            Assert.Equal("a@sybetix.test", read.Properties["mail"].Value);
            Assert.Equal("changed", read.Properties["Description"].Value);
        }

        [Fact]
        public void LargeIntegerSearchedOnStaysANumberWhenAllPropertiesAreLoaded()
        {
            using var host = Connected();
            // The number is read first so the search below can use it as its filter value.
            object usn = host.Run($"(Get-MELLEZOObject '{John}' -IncludeAllProperties).uSNChanged").Single().BaseObject;
            var read = host.Run($"Get-MELLEZOObject -SearchRoot '{John}' -SearchScope Base -SearchAttributes @{{uSNChanged={usn}}} -IncludeAllProperties -DontConvertValuesToFriendlyRepresentation").Single();
            // Assert.Equal on two objects compares them with Equals, so a string or an int that
            // comes back for a long would fail, not just a different number.
            Assert.Equal(usn, read.Properties["uSNChanged"].Value);
        }

        [Fact]
        public void RootDseThroughTheServiceReadsTheSessionAndTheTime()
        {
            using var host = Connected(proxy: true);
            var root = host.Run("Get-MELLEZORootDSE").Single();
            Assert.Equal("0b1c2d3e-0000-4000-8000-000000000001", root.Properties["ClientContextGUID"].Value.ToString());
            // The cast throws unless the value is a DateTime; the window allows one minute either
            // way of the local clock.
            Assert.InRange((DateTime)root.Properties["CurrentTime"].Value, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void SidBytesConvertToASecurityIdentifierNamedInFull()
        {
            using var host = Connected();
            string sid = Value(host, $"(Get-MELLEZOObject '{John}').Sid");
            // Converts the raw objectSid bytes from the underlying DirectoryEntry and expects the
            // same string that the Sid property gave.
            Assert.Equal(sid, Value(host,
                $"(Convert-MELLEZOAttributeValue -Input (Get-MELLEZOObject '{John}').DirectoryEntry.Properties['objectSid'].Value -to System.Security.Principal.SecurityIdentifier).Value"));
        }

        [Fact]
        public void ContainerWithChildrenIsRemovedOnlyAsATree()
        {
            using var host = Connected();
            string parent = Value(host, $"(New-MELLEZOObject -Name '{Unique("t")}' -Type container -ParentContainer {Domain}).DN");
            NewContact(host, $"'{parent}'");

            // Removing a container that still has a child fails without -DeleteTree.
            Assert.Throws<InvalidOperationException>(() => host.Run($"Remove-MELLEZOObject '{parent}' -Force -Confirm:$false"));
            host.Run($"Remove-MELLEZOObject '{parent}' -DeleteTree -Force -Confirm:$false");
            // A search on the parent's DN comes back empty, which shows that the whole tree is
            // gone.
            Assert.Empty(host.Run($"Get-MELLEZOObject -SearchRoot {Domain} -LdapFilter '(distinguishedName={parent})'"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void RestoreChildrenBringsBackTheDeletedTree(bool proxy)
        {
            using var host = Connected(proxy);
            string name = Unique("t");
            string parent = Value(host, $"(New-MELLEZOObject -Name '{name}' -Type container -ParentContainer {Domain}).DN");
            string child = NewContact(host, $"'{parent}'");
            // The tree is deleted so that the tombstone search below finds the parent.
            host.Run($"Remove-MELLEZOObject '{parent}' -DeleteTree -Force -Confirm:$false");

            // The '*' lets the name filter match any text that follows the unique name on the
            // deleted object.
            host.Run($"Get-MELLEZOObject -Tombstone -Name '{name}*' | Restore-MELLEZODeletedObject -RestoreChildren | Out-Null");
            // The DN is compared without regard to case, so only its spelling has to match.
            Assert.Equal(child, Value(host, $"(Get-MELLEZOObject '{child}').DN"), ignoreCase: true);
        }

        [Fact]
        public void RestoreChildrenSetToFalseRestoresOnlyTheObject()
        {
            using var host = Connected();
            string name = Unique("t");
            string parent = Value(host, $"(New-MELLEZOObject -Name '{name}' -Type container -ParentContainer {Domain}).DN");
            NewContact(host, $"'{parent}'");
            host.Run($"Remove-MELLEZOObject '{parent}' -DeleteTree -Force -Confirm:$false");

            // Single inside Value would throw if the child were written as well, so this also
            // checks that the restore writes the parent alone.
            Assert.Equal(parent, Value(host, $"Get-MELLEZOObject -Tombstone -Name '{name}*' | Restore-MELLEZODeletedObject -RestoreChildren:$false | % DN"), ignoreCase: true);
        }

        [Fact]
        public void DeletedObjectIsRestoredThroughTheService()
        {
            using var host = Connected(proxy: true);
            string name = Unique("r");
            string dn = Value(host, $"(New-MELLEZOObject -Name '{name}' -Type contact -ParentContainer {Domain}).DN");
            // A contact has no children, so it is removed without -DeleteTree.
            host.Run($"Remove-MELLEZOObject '{dn}' -Force -Confirm:$false");

            Assert.Equal(dn, Value(host, $"(Get-MELLEZOObject -Tombstone -Name '{name}*' | Restore-MELLEZODeletedObject).DN"), ignoreCase: true);
            // $QARSLastOperationID belongs to this host's session, so it must be read in the same
            // host right after the restore.
            Assert.Equal("Undelete", Value(host, "(Get-QARSOperation -OperationID $QARSLastOperationID).Type"));
        }

        [Fact]
        public void SchemaDefaultPermissionsAreTheClassDefaultsAndNoOthers()
        {
            using var host = Connected();
            string dn = NewContact(host);

            // Without -SchemaDefault a new contact lists no permissions at all.
            Assert.Empty(host.Run($"Get-MELLEZOPermission '{dn}'"));
            var accounts = host.Run($"Get-MELLEZOPermission '{dn}' -SchemaDefault | ForEach-Object {{ $_.Account.NTAccountName }}").Select(a => a.ToString());
            Assert.Contains(@"SYBETIX\Domain Admins", accounts);

            // Authenticated Users read by default; a write given to them instead is no default and is listed.
            host.Run($"Get-MELLEZOPermission '{dn}' -SchemaDefault -Account S-1-5-11 | Remove-MELLEZOPermission | Out-Null");
            host.Run($"Add-MELLEZOPermission '{dn}' -Account S-1-5-11 -Rights WriteProperty -ApplyTo ThisObjectOnly | Out-Null");
            // Through Value this also requires exactly one entry for the account, so the default
            // read removed above does not come back in the listing.
            Assert.Equal("WriteProperty", Value(host, $"(Get-MELLEZOPermission '{dn}' -Account S-1-5-11).Rights"));
        }

        [Fact]
        public void PermissionAddedForAnAccountIsListedAndRemovedThroughThePipeline()
        {
            using var host = Connected();
            string dn = NewContact(host);

            // The rights are limited to one property, and the test then expects exactly one entry
            // for the account.
            host.Run($"Add-MELLEZOPermission '{dn}' -Account '{John}' -Rights ReadProperty,WriteProperty -Property telephoneNumber | Out-Null");
            Assert.Single(host.Run($"Get-MELLEZOPermission '{dn}' -Account '{John}'"));
            host.Run($"Get-MELLEZOPermission '{dn}' -Account '{John}' | Remove-MELLEZOPermission | Out-Null");
            Assert.Empty(host.Run($"Get-MELLEZOPermission '{dn}' -Account '{John}'"));
        }

        [Fact]
        public void PermissionAddedWithDenyFalseAllows()
        {
            using var host = Connected();
            string dn = NewContact(host);

            // The switch is passed explicitly as false, which must give an Allow entry and not a
            // Deny.
            host.Run($"Add-MELLEZOPermission '{dn}' -Account '{John}' -Rights ReadProperty -Deny:$false | Out-Null");
            Assert.Equal("Allow", Value(host, $"(Get-MELLEZOPermission '{dn}' -Account '{John}').AccessControlType"));
        }

        [Fact]
        public void PermissionOfAGroupIsListedForItsMemberOnlyThroughTokenGroups()
        {
            using var host = Connected();
            string dn = NewContact(host);
            // The right is given to a group, not to John.
            host.Run($"Add-MELLEZOPermission '{dn}' -Account 'CN=Sales Team,OU=Sales,DC=sybetix,DC=test' -ValidatedWrite Self-Membership | Out-Null");

            Assert.Empty(host.Run($"Get-MELLEZOPermission '{dn}' -Account '{John}'"));
            // With -UseTokenGroups, John's group memberships are taken into account, and one entry
            // whose Rights read "Self" is expected.
            var viaGroup = host.Run($"Get-MELLEZOPermission '{dn}' -Account '{John}' -UseTokenGroups").Single();
            Assert.Equal("Self", viaGroup.Properties["Rights"].Value.ToString());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OwnerSetIsTheOwnerRead(bool proxy)
        {
            using var host = Connected(proxy);
            string dn = NewContact(host);

            // The owner is given as a DN and read back as a DN, both with and without the proxy.
            host.Run($"Set-MELLEZOObjectSecurity '{dn}' -Owner '{John}' | Out-Null");
            Assert.Equal(John, Value(host, $"(Get-MELLEZOObjectSecurity '{dn}' -Owner).DN"));

            // A principal name that no account has is not resolved, and the owner stays.
            var error = Assert.Throws<InvalidOperationException>(() => host.Run($"Set-MELLEZOObjectSecurity '{dn}' -Owner 'nobody@sybetix.test'"));
            Assert.Contains("Cannot resolve the identity", error.Message);
            // The owner set earlier is still in place after the failed call.
            Assert.Equal(John, Value(host, $"(Get-MELLEZOObjectSecurity '{dn}' -Owner).DN"));
        }

        [Fact]
        public void PermissionOfAContainerIsInheritedUntilInheritanceIsLocked()
        {
            using var host = Connected();
            string ou = Value(host, $"(New-MELLEZOObject -Name '{Unique("ou")}' -Type organizationalUnit -ParentContainer {Domain}).DN");
            string dn = NewContact(host, $"'{ou}'");
            // ApplyTo All lets the entry flow down to the contact inside the OU.
            host.Run($"Add-MELLEZOPermission '{ou}' -Account '{John}' -Rights ReadProperty -ApplyTo All | Out-Null");
            string inherited = $"Get-MELLEZOPermission '{dn}' -Account '{John}' -Inherited";

            Assert.Single(host.Run(inherited));
            // Locking with -Remove drops the inherited entries instead of copying them onto the
            // contact.
            host.Run($"Set-MELLEZOObjectSecurity '{dn}' -LockInheritance -Remove");
            // In SDDL, a "P" after "D:" marks the DACL as protected from inheritance.
            Assert.Contains("D:P", Value(host, $"Get-MELLEZOObjectSecurity '{dn}' -Sddl"));
            Assert.Empty(host.Run(inherited));
            // Unlocking brings the OU's entry back as inherited.
            host.Run($"Set-MELLEZOObjectSecurity '{dn}' -UnlockInheritance");
            Assert.Single(host.Run(inherited));
        }

        [Fact]
        public void PasswordSettingsAreFoundByTheirSettingsAndStopApplyingWhenRemoved()
        {
            using var host = Connected();
            // The length 31 is there so that the search by that setting below finds this object;
            // Value requires exactly one match.
            string pso = Value(host, $"(New-MELLEZOPasswordSettingsObject -Name '{Unique("pso")}' -Precedence 3 -MinimumPasswordLength 31 -AppliesTo '{John}').DN");

            Assert.Equal(pso, Value(host, "(Get-MELLEZOPasswordSettingsObject -MinimumPasswordLength 31).DN"));
            host.Run($"Remove-MELLEZOPasswordSettingsObjectAppliesTo '{pso}' -AppliesTo '{John}' | Out-Null");
            // Once John is removed, the object applies to no one.
            Assert.Empty(host.Run($"Get-MELLEZOPasswordSettingsObjectAppliesTo '{pso}'"));
        }

        [Fact]
        public void AccessTemplateCmdletsRefuseADirectConnection()
        {
            using var host = Connected();
            // The error message must mention the administration service.
            var error = Assert.Throws<InvalidOperationException>(() => host.Run("Get-QARSAccessTemplate"));
            Assert.Contains("administration service", error.Message);
        }

        [Fact]
        public void SeededAccessTemplatesAndLinkReadAsStored()
        {
            using var host = Connected(proxy: true);

            // The Predefined filter keeps the seeded help-desk template and leaves out Sales
            // Admins.
            var predefined = host.Run("Get-QARSAccessTemplate -Predefined $true | ForEach-Object Name").Select(n => n.ToString());
            Assert.Contains("Users - Help Desk", predefined);
            Assert.DoesNotContain("Sales Admins", predefined);
            var link = host.Run("Get-QARSAccessTemplateLink -AccessTemplate 'CN=Sales Admins,CN=Access Templates,CN=Configuration' -Trustee 'CN=Sales Team,OU=Sales,DC=sybetix,DC=test'").Single();
            // Comparing with a boxed false requires a bool; a "False" string would not be equal.
            Assert.Equal(false, link.Properties["Predefined"].Value);
            Assert.Equal(false, link.Properties["SynchronizedToAD"].Value);
            Assert.Equal("ThisObjectAndAllChildObjects", link.Properties["AppliedTo"].Value.ToString());
        }

        [Fact]
        public void AccessTemplateLinkMadeByNamesChangedReadsBackAndIsRemoved()
        {
            using var host = Connected(proxy: true);
            // Here the template and the trustee are named, not given as DNs, so the cmdlet has to
            // resolve the names.
            string link = Value(host, "(New-QARSAccessTemplateLink -DirectoryObject 'OU=Engineering,DC=sybetix,DC=test' " +
                "-AccessTemplate 'Users - Help Desk' -Trustee 'Engineers').DN");

            // Set writes the changed link back, and its properties are checked directly.
            var changed = host.Run($"Set-QARSAccessTemplateLink '{link}' -Disabled -SynchronizedToAD $true -AppliedTo ImmediateChildObjects").Single();
            Assert.Equal(true, changed.Properties["Disabled"].Value);
            Assert.Equal(true, changed.Properties["SynchronizedToAD"].Value);
            host.Run($"Remove-QARSAccessTemplateLink '{link}'");
            // The DN of the removed link no longer shows up in the full list of links.
            Assert.DoesNotContain(link, host.Run("Get-QARSAccessTemplateLink | ForEach-Object DN").Select(d => d.ToString()));
        }

        private static string NewMailUser(ModuleHost host)
        {
            string name = Unique("m");
            // The account name is the same as the unique name.
            return Value(host, $"(New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer {Domain}).DN");
        }

        /// <summary>
        /// "$_" turns each address into a string. Ordinal sorting puts "SMTP:" ahead of "smtp:",
        /// since 'S' (0x53) sorts before 's' (0x73), so the expected arrays do not depend on the
        /// order in which addresses were stored.
        /// </summary>
        private static string[] Addresses(ModuleHost host, string dn) =>
            host.Run($"(Get-MELLEZOUser '{dn}').ProxyAddresses | ForEach-Object {{ \"$_\" }}").Select(a => a.ToString()).OrderBy(a => a, StringComparer.Ordinal).ToArray();

        [Fact]
        public void AddressesAddedInOnePipelineAreSavedWithOnePrimaryAsTheMail()
        {
            using var host = Connected();
            string dn = NewMailUser(host);

            // Both addresses are added in one pipeline; the second is marked primary.
            host.Run($"Get-MELLEZOUser '{dn}' | Add-MELLEZOProxyAddress -Address a@sybetix.test | Add-MELLEZOProxyAddress -Address b@sybetix.test -Primary | Out-Null");
            // The upper-case "SMTP:" prefix marks the primary and lower case a secondary, so a was
            // demoted when b became primary.
            Assert.Equal(new[] { "SMTP:b@sybetix.test", "smtp:a@sybetix.test" }, Addresses(host, dn));
            // The mail attribute follows the primary address.
            Assert.Equal("b@sybetix.test", Value(host, $"(Get-MELLEZOUser '{dn}').Email"));
        }

        [Fact]
        public void AddressTypedWithAPrefixKeepsItsType()
        {
            using var host = Connected();
            string dn = NewMailUser(host);

            host.Run($"Get-MELLEZOUser '{dn}' | Add-MELLEZOProxyAddress -Address a@sybetix.test | Add-MELLEZOProxyAddress -Address 'X400:c=US;p=Org;s=Lee;' | Out-Null");
            // The first SMTP address becomes primary even without -Primary, and the X400 address
            // keeps the prefix it was typed with.
            Assert.Equal(new[] { "SMTP:a@sybetix.test", "X400:c=US;p=Org;s=Lee;" }, Addresses(host, dn));
        }

        [Fact]
        public void AddressesAreRewrittenMadePrimaryAndRemovedByPattern()
        {
            using var host = Connected();
            string dn = NewMailUser(host);
            host.Run($"Get-MELLEZOUser '{dn}' | Add-MELLEZOProxyAddress -Address a@sybetix.test | Add-MELLEZOProxyAddress -Address b@old.test | Out-Null");

            // The wildcard keeps the local part, b, and only changes the domain; -MakePrimary
            // demotes a.
            host.Run($"Get-MELLEZOUser '{dn}' | Set-MELLEZOProxyAddress -From '*@old.test' -To '*@new.test' -MakePrimary | Out-Null");
            Assert.Equal(new[] { "SMTP:b@new.test", "smtp:a@sybetix.test" }, Addresses(host, dn));
            host.Run($"Get-MELLEZOUser '{dn}' | Remove-MELLEZOProxyAddress -Pattern 'smtp:a@*' | Out-Null");
            Assert.Equal(new[] { "SMTP:b@new.test" }, Addresses(host, dn));
        }

        [Fact]
        public void RemovingTheOnlyPrimaryOfATypeIsRefusedAndChangesNothing()
        {
            using var host = Connected();
            string dn = NewMailUser(host);
            host.Run($"Get-MELLEZOUser '{dn}' | Add-MELLEZOProxyAddress -Address a@sybetix.test | Add-MELLEZOProxyAddress -Address b@sybetix.test -Primary | Out-Null");

            // b is the only primary of its type, so removing it is refused, and the message names
            // the SMTP type.
            var error = Assert.Throws<InvalidOperationException>(() => host.Run($"Get-MELLEZOUser '{dn}' | Remove-MELLEZOProxyAddress -Pattern 'SMTP:b@*'"));
            Assert.Contains("SMTP", error.Message);
            // Both addresses are still there, so the refused call saved nothing.
            Assert.Equal(2, Addresses(host, dn).Length);
        }

        [Fact]
        public void ClearedAddressesLeaveNoneAndNoMail()
        {
            using var host = Connected();
            string dn = NewMailUser(host);
            host.Run($"Get-MELLEZOUser '{dn}' | Add-MELLEZOProxyAddress -Address a@sybetix.test | Out-Null");

            host.Run($"Get-MELLEZOUser '{dn}' | Clear-MELLEZOProxyAddress | Out-Null");
            Assert.Empty(Addresses(host, dn));
            // SingleOrDefault with ?. lets the check pass whether the expression writes nothing or
            // writes a null.
            Assert.Null(host.Run($"(Get-MELLEZOUser '{dn}').Email").SingleOrDefault()?.BaseObject);
        }

        [Fact]
        public void EmailAddressPolicyIsEnabledAndDisabled()
        {
            using var host = Connected();
            string dn = NewMailUser(host);

            // The flag reads "True" through ToString on a bool, which is why it is compared as
            // text.
            Assert.Equal("True", Value(host, $"(Enable-MELLEZOEmailAddressPolicy '{dn}').EmailAddressPolicyEnabled"));
            Assert.Equal("False", Value(host, $"(Disable-MELLEZOEmailAddressPolicy '{dn}').EmailAddressPolicyEnabled"));
        }
    }
}
