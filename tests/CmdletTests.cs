using System;
using System.Linq;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>
    /// The directory cmdlets as a user types them, against the directory stand-in.
    /// </summary>
    public class CmdletTests
    {
        // The domain of the directory stand-in's seed data.
        private const string Domain = "'DC=sybetix,DC=test'";

        /// <summary>
        /// Connects directly, without -Proxy, and pipes the connection object to Out-Null so Run
        /// returns nothing; the caller owns the returned host and disposes it with using.
        /// </summary>
        private static ModuleHost Connected()
        {
            var host = new ModuleHost();
            host.Run("Connect-MELLEZOService -Service localhost | Out-Null");
            return host;
        }

        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Uses the name as both the CN and the logon name, under the domain root, and unwraps the
        /// DN string from the first result's BaseObject.
        /// </summary>
        private static string NewUser(ModuleHost host, string name) =>
            (string)host.Run($"(New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer {Domain}).DN")[0].BaseObject;

        [Fact]
        public void ConnectsDirectlyAndThroughTheServiceAndListsTheSeededUsers()
        {
            const string seeded = "CN=John Doe,OU=Sales,DC=sybetix,DC=test";
            using var host = new ModuleHost();
            host.Run("Connect-MELLEZOService -Service localhost");
            Assert.Contains(seeded, host.Run("Get-MELLEZOUser").Select(u => (string)u.Properties["DN"].Value));

            // The same seeded user is expected again after reconnecting through the service.
            host.Run("Connect-MELLEZOService -Service localhost -Proxy");
            Assert.Contains(seeded, host.Run("Get-MELLEZOUser").Select(u => (string)u.Properties["DN"].Value));
        }

        [Fact]
        public void NewUserIsFoundByItsLogonName()
        {
            using var host = Connected();
            string name = Unique("nu");
            string dn = NewUser(host, name);

            // Single fails unless exactly one user has this logon name, which holds only because
            // the name is unique.
            var found = host.Run($"Get-MELLEZOUser -SamAccountName '{name}'");
            Assert.Equal(dn, (string)found.Single().Properties["DN"].Value);
        }

        [Fact]
        public void NewUserIsEnabledOnlyWhenGivenAPassword()
        {
            using var host = Connected();
            string name = Unique("pw");
            // Written inline rather than through NewUser, which takes no password.
            string withPassword = (string)host.Run($"(New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer {Domain} -UserPassword 'P@ssw0rd!').DN").Single().BaseObject;
            string without = NewUser(host, Unique("np"));

            Assert.Equal(false, host.Run($"(Get-MELLEZOUser '{withPassword}').AccountIsDisabled").Single().BaseObject);
            Assert.Equal(true, host.Run($"(Get-MELLEZOUser '{without}').AccountIsDisabled").Single().BaseObject);
        }

        [Fact]
        public void DomainWhosePasswordsNeverExpireShowsUserPasswordsAsNeverExpiringAndMaximumPasswordAgeAsNotSet()
        {
            using var host = Connected();
            string name = Unique("ne");
            string dn = (string)host.Run($"(New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer {Domain} -UserPassword 'P@ssw0rd!').DN").Single().BaseObject;
            // Reads the raw large integer, not its friendly form, so the finally block can write
            // back exactly what was there.
            long old = (long)host.Run($"(Get-MELLEZOObject {Domain} -IncludedProperties maxPwdAge -DontConvertValuesToFriendlyRepresentation).maxPwdAge").Single().BaseObject;

            // The directory stores "passwords never expire" as the most negative 64-bit value.
            host.Run($"Set-MELLEZOObject {Domain} -ObjectAttributes @{{maxPwdAge=[long]::MinValue}} | Out-Null");
            try
            {
                // The null-conditional makes a missing output fail the Equal instead of throwing
                // NullReferenceException.
                Assert.Equal("The password never expires.", host.Run($"(Get-MELLEZOUser '{dn}').PasswordStatus").Single()?.BaseObject);
                // A fresh connection is made so the naming context's password age is read after
                // the change.
                Assert.Equal("Not set", host.Run("(Connect-MELLEZOService -Service localhost).DefaultNamingContext.MaximumPasswordAge.DisplayName").Single()?.BaseObject);
            }
            finally
            {
                // The old value is written in decimal, so -36288000000000 becomes
                // [long]-36288000000000.
                host.Run($"Set-MELLEZOObject {Domain} -ObjectAttributes @{{maxPwdAge=[long]{old}}} | Out-Null");
            }
        }

        [Fact]
        public void SetUserChangesTheNamedAttribute()
        {
            using var host = Connected();
            string dn = NewUser(host, Unique("su"));

            host.Run($"Set-MELLEZOUser '{dn}' -Title Engineer | Out-Null");
            Assert.Equal("Engineer", host.Run($"(Get-MELLEZOUser '{dn}' -IncludedProperties title).title").Single().BaseObject);
        }

        [Fact]
        public void ValueWithAnApostropheComesBackWholeThroughSerializedValues()
        {
            using var host = Connected();
            string dn = NewUser(host, Unique("ap"));

            // The C# escapes make this a PowerShell double-quoted string, so the apostrophe needs
            // no escaping.
            host.Run($"Set-MELLEZOUser '{dn}' -Title \"Owner's Assistant\" | Out-Null");
            // Both statements run in one script so $t, the serialized value, is still defined when
            // it is written back with -DeserializeValues; the next read must match the original
            // text.
            host.Run($"$t = (Get-MELLEZOUser '{dn}' -SerializeValues -IncludedProperties title).title; Set-MELLEZOUser '{dn}' -ObjectAttributes @{{title=$t}} -DeserializeValues | Out-Null");
            Assert.Equal("Owner's Assistant", host.Run($"(Get-MELLEZOUser '{dn}' -IncludedProperties title).title").Single().BaseObject);
        }

        [Fact]
        public void ObjectAttributesAppendAndDeleteValues()
        {
            using var host = Connected();
            string dn = NewUser(host, Unique("oa"));

            // The doubled braces in the interpolated string yield literal PowerShell hashtables;
            // Append adds all three phone numbers to the multi-valued attribute.
            host.Run($"Set-MELLEZOObject '{dn}' -ObjectAttributes @{{otherTelephone=@{{Append=@('1','2','3')}}}} | Out-Null");
            host.Run($"Set-MELLEZOObject '{dn}' -ObjectAttributes @{{otherTelephone=@{{Delete='2'}}}} | Out-Null");
            var values = host.Run($"(Get-MELLEZOObject '{dn}' -IncludedProperties otherTelephone).otherTelephone");
            // Values are sorted before comparing, because the order of a multi-valued attribute is
            // not asserted.
            Assert.Equal(new[] { "1", "3" }, values.Select(v => v.BaseObject.ToString()).OrderBy(v => v));
        }

        [Fact]
        public void DisabledUserIsListedAsDisabledUntilEnabled()
        {
            using var host = Connected();
            string dn = NewUser(host, Unique("du"));

            host.Run($"Disable-MELLEZOUser '{dn}' | Out-Null");
            // The -Disabled filter must return this one user while it is disabled and nothing
            // after it is enabled.
            Assert.Single(host.Run($"Get-MELLEZOUser '{dn}' -Disabled"));
            host.Run($"Enable-MELLEZOUser '{dn}' | Out-Null");
            Assert.Empty(host.Run($"Get-MELLEZOUser '{dn}' -Disabled"));
        }

        [Fact]
        public void GroupMembershipIsAddedSeenFromBothSidesAndRemoved()
        {
            using var host = Connected();
            string user = NewUser(host, Unique("gm"));
            string group = (string)host.Run($"(New-MELLEZOGroup -Name '{Unique("grp")}' -ParentContainer {Domain}).DN")[0].BaseObject;

            host.Run($"Add-MELLEZOGroupMember '{group}' '{user}' | Out-Null");
            // Single shows the user is the group's only member.
            Assert.Equal(user, (string)host.Run($"Get-MELLEZOGroupMember '{group}'").Single().Properties["DN"].Value);
            // Contains, not Single, leaves room for other groups the user may already belong to.
            Assert.Contains(group, host.Run($"Get-MELLEZOMemberOf '{user}'").Select(g => (string)g.Properties["DN"].Value));

            host.Run($"Remove-MELLEZOGroupMember '{group}' '{user}' | Out-Null");
            Assert.Empty(host.Run($"Get-MELLEZOGroupMember '{group}'"));
        }

        [Fact]
        public void RenamedObjectIsFoundUnderItsNewNameAndRemovedObjectIsGone()
        {
            using var host = Connected();
            string name = Unique("rn");
            string dn = NewUser(host, name);

            string renamed = (string)host.Run($"(Rename-MELLEZOObject '{dn}' -NewName '{name}x').DN").Single().BaseObject;
            // Only the CN changes, so the new DN starts with the new name; the comparison ignores
            // case.
            Assert.StartsWith($"CN={name}x,", renamed, StringComparison.OrdinalIgnoreCase);

            // -Confirm:$false stops the removal from asking for confirmation inside the
            // non-interactive runspace.
            host.Run($"Remove-MELLEZOObject '{renamed}' -Force -Confirm:$false");
            // Renaming leaves the logon name as it was, so an empty lookup by that name shows the
            // object is gone, not merely renamed.
            Assert.Empty(host.Run($"Get-MELLEZOUser -SamAccountName '{name}'"));
        }

        [Fact]
        public void PasswordSettingsObjectAppliesToTheUserAdded()
        {
            using var host = Connected();
            string user = NewUser(host, Unique("pa"));
            string pso = (string)host.Run($"(New-MELLEZOPasswordSettingsObject -Name '{Unique("pso")}' -Precedence 7).DN").Single().BaseObject;

            host.Run($"Add-MELLEZOPasswordSettingsObjectAppliesTo '{pso}' -AppliesTo '{user}' | Out-Null");
            Assert.Equal(user, (string)host.Run($"Get-MELLEZOPasswordSettingsObjectAppliesTo '{pso}'").Single().Properties["DN"].Value);
        }

        [Fact]
        public void PasswordSettingsObjectMadeWithoutAMinimumAgeLetsThePasswordChangeAfterADay()
        {
            using var host = Connected();
            string pso = (string)host.Run($"(New-MELLEZOPasswordSettingsObject -Name '{Unique("pso")}' -Precedence 9).DN").Single().BaseObject;

            // No minimum age is given, so the expected one-day span is the value the cmdlet
            // supplies; it is compared as a boxed TimeSpan.
            Assert.Equal(TimeSpan.FromDays(1), host.Run($"(Get-MELLEZOPasswordSettingsObject '{pso}').MinimumPasswordAge").Single().BaseObject);
        }

        [Fact]
        public void PasswordSettingsObjectWhoseLockoutLastsUntilUnlockedHasNoLockoutDuration()
        {
            using var host = Connected();
            string pso = (string)host.Run($"(New-MELLEZOPasswordSettingsObject -Name '{Unique("pso")}' -Precedence 8).DN").Single().BaseObject;

            // The directory stores "until an administrator unlocks" as the most negative 64-bit value.
            host.Run($"Set-MELLEZOObject '{pso}' -ObjectAttributes @{{'msDS-LockoutDuration'=[long]::MinValue}} | Out-Null");
            // With $null on the left, PowerShell compares against null itself rather than
            // filtering a collection, so the output is a single bool.
            Assert.Equal(true, host.Run($"$null -eq (Get-MELLEZOPasswordSettingsObject '{pso}').LockoutDuration").Single().BaseObject);
        }

        [Fact]
        public void MovedUserStandsUnderItsNewContainer()
        {
            using var host = Connected();
            string dn = NewUser(host, Unique("mv"));
            // A generic object of type organizationalUnit, named through its ou attribute, so its
            // DN starts with "OU=".
            string ou = (string)host.Run($"(New-MELLEZOObject -Name '{Unique("ou")}' -Type organizationalUnit -NamingProperty ou -ParentContainer {Domain}).DN").Single().BaseObject;

            string moved = (string)host.Run($"(Move-MELLEZOObject '{dn}' -NewParentContainer '{ou}').DN").Single().BaseObject;
            // Requiring the DN to end with a comma and the unit's full DN proves the unit is now
            // the user's direct parent.
            Assert.EndsWith("," + ou, moved, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void GroupPublishedThroughTheServiceIsFoundAsPublished()
        {
            // Connects through the service, since publishing is a service cmdlet.
            using var host = new ModuleHost();
            host.Run("Connect-MELLEZOService -Service localhost -Proxy | Out-Null");
            string group = (string)host.Run($"(New-MELLEZOGroup -Name '{Unique("pub")}' -ParentContainer {Domain}).DN").Single().BaseObject;

            host.Run($"Publish-QARSGroup '{group}' | Out-Null");
            Assert.Contains(group, host.Run($"Get-MELLEZOGroup -SearchRoot {Domain} -Published $true").Select(g => (string)g.Properties["DN"].Value));
        }

        [Fact]
        public void InactiveAccountsPolicyThatIsSetIsWrittenOut()
        {
            // The inactive-accounts policy is read and set without a directory connection.
            using var host = new ModuleHost();
            int old = (int)host.Run("(Get-MELLEZOInactiveAccountsPolicy).NotLoggedOnPeriod").Single().BaseObject;
            try
            {
                // With an old period of 30, the setter is given 31 and must return 31; the finally
                // block puts 30 back.
                Assert.Equal(old + 1, host.Run($"(Set-MELLEZOInactiveAccountsPolicy -AccountNotLoggedOnPeriod {old + 1}).NotLoggedOnPeriod").Single().BaseObject);
            }
            finally
            {
                host.Run($"Set-MELLEZOInactiveAccountsPolicy -AccountNotLoggedOnPeriod {old} | Out-Null");
            }
        }

        [Fact]
        public void ConvertsTheBytesOfAGuid()
        {
            using var host = new ModuleHost();
            var guid = Guid.NewGuid();
            // PowerShell's [guid] cast and ToByteArray give the GUID's bytes; converting them back
            // must reproduce the same GUID.
            Assert.Equal(guid, host.Run($"Convert-MELLEZOAttributeValue -Input ([guid]'{guid}').ToByteArray() -OutputTypeName Guid").Single().BaseObject);
        }

        [Fact]
        public void AccessTemplateLinksPipedWithoutANameGetANameEach()
        {
            using var host = Connected();
            string first = NewUser(host, Unique("al")), second = NewUser(host, Unique("al"));
            // The users are created over the direct connection, then the host reconnects through
            // the service for the access-template cmdlet.
            host.Run("Connect-MELLEZOService -Service localhost -Proxy | Out-Null");

            var links = host.Run($"'{first}', '{second}' | New-QARSAccessTemplateLink -AccessTemplate 'Users - Help Desk' -Trustee 'Engineers' | ForEach-Object Name");
            // Both DNs are piped with no -Name, so two distinct names show each link received a
            // name of its own.
            Assert.Equal(2, links.Select(l => l.ToString()).Distinct().Count());
        }

        [Fact]
        public void RowsPipedAsObjectsMakeUsersAndComputersWithTheOtherColumnsAsAttributes()
        {
            using var host = Connected();
            string user = Unique("ru"), computer = Unique("rc");

            // The row's properties bind to the cmdlet's parameters by name; title is not a
            // parameter and must land on the new user as an attribute.
            Assert.Equal("Sales Rep", host.Run($"[pscustomobject]@{{Name='{user}'; ParentContainer={Domain}; SamAccountName='{user}'; title='Sales Rep'}} | New-MELLEZOUser | ForEach-Object Title").Single().ToString());
            Assert.Equal("Row", host.Run($"[pscustomobject]@{{Name='{computer}'; ParentContainer={Domain}; description='Row'}} | New-MELLEZOComputer | ForEach-Object Description").Single().ToString());
        }

        [Fact]
        public void PermissionForAnAccountThatResolvesToNobodyIsRefusedAndTheDaclStays()
        {
            using var host = Connected();
            string dn = NewUser(host, Unique("pn"));

            // The cmdlet writes an error, which Run turns into an InvalidOperationException
            // carrying PowerShell's message.
            var error = Assert.Throws<InvalidOperationException>(() => host.Run($"Add-MELLEZOPermission '{dn}' -Account nobody99 -Rights GenericRead"));
            Assert.Contains("Cannot resolve the identity 'nobody99'", error.Message);
            // The new user has no permissions listed, so an empty result shows the refused call
            // added nothing.
            Assert.Empty(host.Run($"Get-MELLEZOPermission '{dn}'"));
        }
    }
}
