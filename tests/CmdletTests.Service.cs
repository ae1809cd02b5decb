/*
 * Drives the module's computer, operation history, approval workflow, deprovisioning, settings and
 * diagnostic-log cmdlets through a ModuleHost. Each test runs PowerShell text and checks what
 * comes back. Connected opens a host and connects it either directly or, with -Proxy, through the
 * management service; the tests that read operations, workflow instances or approval tasks use the
 * service connection. Some tests hold two connections at once, writing through one and reading
 * through the other, to show that both see the same data. Tests that change shared settings or
 * write files undo that in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>
    /// Computers, management history, approval and workflow, deprovisioning, settings and diagnostics as a user types them,
    /// against the directory stand-in (the management service's cmdlets through Connect-MELLEZOService -Proxy).
    /// </summary>
    public class ServiceCmdletTests
    {
        /// <summary>
        /// Parent container for the computers that tests create and change without sending any
        /// deletion through the approval rule held for Sales.
        /// </summary>
        private const string Computers = "CN=Computers,DC=sybetix,DC=test";
        // The seeded approval rule holds the deletion of an object below this OU.
        private const string Sales = "OU=Sales,DC=sybetix,DC=test";

        /// <summary>
        /// Returns a connected host: when proxy is true, " -Proxy" is appended so the session goes
        /// through the management service; otherwise it connects directly. Out-Null drops the
        /// connection object. The caller owns the host and disposes it with using.
        /// </summary>
        private static ModuleHost Connected(bool proxy)
        {
            var host = new ModuleHost();
            host.Run("Connect-MELLEZOService -Service localhost" + (proxy ? " -Proxy" : "") + " | Out-Null");
            return host;
        }

        /// <summary>
        /// Appends the first eight hex digits of a fresh GUID, which has no dashes in "N" format,
        /// so Unique("pc") gives a name like "pc3f2a9c1b". Every object a test creates gets a name
        /// that no other call has used, so a lookup by name or logon name matches that object
        /// alone.
        /// </summary>
        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// The logon name is the given name with a trailing $, so later lookups by -SamAccountName
        /// must include the $ as well. Single() fails the test unless the script yields exactly one
        /// DN.
        /// </summary>
        private static string NewComputer(ModuleHost host, string name, string parent) =>
            (string)host.Run($"(New-MELLEZOComputer -Name '{name}' -SamAccountName '{name}$' -ParentContainer '{parent}').DN").Single().BaseObject;

        /// <summary>
        /// Unwraps the only output of a script from its PowerShell wrapper; Single throws on zero
        /// or several results, which turns an empty or repeated answer into a test failure.
        /// </summary>
        private static object Value(ModuleHost host, string script) => host.Run(script).Single().BaseObject;

        [Fact]
        public void NewComputerIsFoundByItsLogonNameAndSetChangesItsLocation()
        {
            using var host = Connected(false);
            string name = Unique("pc");
            string dn = NewComputer(host, name, Computers);

            // Getting the same DN back proves that the logon name, including its $, was stored and
            // can be searched.
            Assert.Equal(dn, Value(host, $"(Get-MELLEZOComputer -SamAccountName '{name}$').DN"));
            // The location text contains the unique name, so the search by -Location below can
            // match only this computer.
            host.Run($"Set-MELLEZOComputer '{dn}' -Location '{name} room' | Out-Null");
            Assert.Equal(dn, Value(host, $"(Get-MELLEZOComputer -Location '{name} room').DN"));
        }

        [Fact]
        public void DisabledComputerIsShownDisabledUntilEnabled()
        {
            using var host = Connected(false);
            string dn = NewComputer(host, Unique("en"), Computers);

            host.Run($"Disable-MELLEZOComputer '{dn}' | Out-Null");
            Assert.Equal(true, Value(host, $"(Get-MELLEZOComputer '{dn}').AccountIsDisabled"));
            // Enable returns the changed computer, so its AccountIsDisabled is read straight from
            // Enable's own output instead of from a second Get.
            Assert.Equal(false, Value(host, $"(Enable-MELLEZOComputer '{dn}').AccountIsDisabled"));
        }

        [Fact]
        public void ResetComputerSetsANewPassword()
        {
            using var host = Connected(false);
            string dn = NewComputer(host, Unique("rs"), Computers);
            // The value is kept as text, so the comparison below doesn't depend on the type that
            // pwdLastSet comes back as.
            string before = Value(host, $"(Get-MELLEZOComputer '{dn}' -IncludedProperties pwdLastSet).pwdLastSet").ToString();

            // The pause puts the reset more than a second after the first read, so the new
            // pwdLastSet differs even if times are kept only to the second.
            System.Threading.Thread.Sleep(1100);
            host.Run($"Reset-MELLEZOComputer '{dn}' | Out-Null");
            Assert.NotEqual(before, Value(host, $"(Get-MELLEZOComputer '{dn}' -IncludedProperties pwdLastSet).pwdLastSet").ToString());
        }

        [Fact]
        public void InactiveComputersAreThoseLongNotLoggedOn()
        {
            using var host = Connected(false);
            string fresh = NewComputer(host, Unique("ia"), Computers);

            // Collects the DN of every computer counted as inactive.
            var inactive = host.Run("Get-MELLEZOComputer -Inactive").Select(c => (string)c.Properties["DN"].Value).ToList();
            // The seeded computer is expected among the inactive ones; the computer created a
            // moment ago is not.
            Assert.Contains("CN=ENG-PC01,OU=Engineering,DC=sybetix,DC=test", inactive);
            Assert.DoesNotContain(fresh, inactive);
        }

        [Fact]
        public void OperationsOnAnObjectAreFoundByItsTarget()
        {
            // Connects through the service, where the two changes below are recorded as operations
            // that target the computer.
            using var host = Connected(true);
            string dn = NewComputer(host, Unique("op"), Computers);
            host.Run($"Set-MELLEZOComputer '{dn}' -Location somewhere | Out-Null");

            var types = host.Run($"Get-QARSOperation -TargetObject '{dn}'").Select(o => o.Properties["Type"].Value.ToString());
            // Sorting makes the check independent of listing order. Exactly one Create, from
            // NewComputer, and one Modify, from Set, must be found, so any extra operation on the
            // target fails the test.
            Assert.Equal(new[] { "Create", "Modify" }, types.OrderBy(t => t));
        }

        [Fact]
        public void ApprovedDeletionIsAppliedAndItsWorkflowInstanceCompletes()
        {
            using var host = Connected(true);
            string name = Unique("ap");
            // Created below Sales, so the seeded approval rule holds its deletion instead of
            // applying it.
            string dn = NewComputer(host, name, Sales);
            // 3>$null discards the warning stream, so a warning about the held deletion doesn't
            // reach the output.
            host.Run($"Remove-MELLEZOObject '{dn}' -Force -Confirm:$false 3>$null");
            // The held deletion is the last operation; its ID is what links it to its workflow
            // instance and approval task.
            string operation = (string)Value(host, "(Get-QARSLastOperation).OperationID");
            // Pending, filtered by both operation and workflow name, shows that the deletion has
            // not been applied yet.
            Assert.Equal("Pending", Value(host, $"(Get-QARSWorkflowInstance -Operation '{operation}' -Workflow 'Approve Sales Deletions').Status").ToString());
            // Without the workflow filter, Value's Single still finds exactly one instance for the
            // operation, and it belongs to that workflow.
            Assert.Equal("Approve Sales Deletions", Value(host, $"(Get-QARSWorkflowInstance -Operation '{operation}').Workflow.Name"));

            // The instance's approval step, found from the instance.
            host.Run($"Get-QARSApprovalTask -WorkflowInstance (Get-QARSWorkflowInstance -Operation '{operation}') | Approve-QARSApprovalTask -Reason ok | Out-Null");
            // Once the task is approved, the computer is gone: the lookup by logon name returns no
            // results at all.
            Assert.Empty(host.Run($"Get-MELLEZOComputer -SamAccountName '{name}$'"));
            // Both the operation and its workflow instance must reach Completed after the
            // approval.
            Assert.Equal("Completed", Value(host, $"(Get-QARSOperation -OperationID '{operation}').Status").ToString());
            Assert.Equal("Completed", Value(host, $"(Get-QARSWorkflowInstance -Operation '{operation}').Status").ToString());
        }

        [Fact]
        public void RejectedDeletionLeavesTheObject()
        {
            using var host = Connected(true);
            string dn = NewComputer(host, Unique("rj"), Sales);
            // The same held deletion as in the approval test, this time ended by rejection.
            host.Run($"Remove-MELLEZOObject '{dn}' -Force -Confirm:$false 3>$null");
            string operation = (string)Value(host, "(Get-QARSLastOperation).OperationID");

            // Reject takes the task as a positional argument and returns it, so the task's own
            // status is read from the Reject call.
            Assert.Equal("CompletedRejected", Value(host, $"(Reject-QARSApprovalTask (Get-QARSApprovalTask -Operation '{operation}') -Reason no).Status").ToString());
            // The object is still there under the same DN.
            Assert.Equal(dn, Value(host, $"(Get-MELLEZOComputer '{dn}').DN"));
            // The operation reads Denied, while the task itself reads CompletedRejected.
            Assert.Equal("Denied", Value(host, $"(Get-QARSOperation -OperationID '{operation}').Status").ToString());
        }

        [Fact]
        public void AccountSettingsMadeThroughTheServiceReachTheDirectory()
        {
            string name = Unique("ac");
            // Writes go through the service connection and reads through the direct one, so every
            // assertion shows the change reached the directory itself.
            using var proxy = Connected(true);
            using var direct = Connected(false);
            // Created with a password, so the account starts with a set password.
            string dn = (string)Value(proxy, $"(New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer 'CN=Users,DC=sybetix,DC=test' -UserPassword 'P@ssw0rd!').DN");
            // The same script text is reused for both reads of userAccountControl.
            string uac = $"(Get-MELLEZOUser '{dn}' -IncludedProperties userAccountControl).userAccountControl";

            // The value right after creation, read directly; the later check builds on it.
            Assert.Equal(544, Value(direct, uac));
            // pwdLastSet must not sit at the FILETIME zero point, showing that the password was
            // recorded when the user was created; both sides are compared in UTC.
            Assert.NotEqual(DateTime.FromFileTimeUtc(0), ((DateTime)Value(direct, $"(Get-MELLEZOUser '{dn}' -IncludedProperties pwdLastSet).pwdLastSet")).ToUniversalTime());
            // The password given at creation is not readable as an attribute; SingleOrDefault lets
            // the test pass when the read yields no output at all.
            Assert.Null(direct.Run($"(Get-MELLEZOUser '{dn}' -IncludedProperties edsaPassword).edsaPassword").SingleOrDefault()?.BaseObject);
            // Locks the account directly by setting lockoutTime to the current FILETIME. In the C#
            // interpolated string, the doubled braces become the literal braces of a PowerShell
            // hashtable.
            direct.Run($"Set-MELLEZOUser '{dn}' -ObjectAttributes @{{lockoutTime=[DateTime]::UtcNow.ToFileTimeUtc()}} | Out-Null");
            proxy.Run($"Disable-MELLEZOUser '{dn}' | Out-Null");
            proxy.Run($"Set-MELLEZOUser '{dn}' -PasswordNeverExpires $true | Out-Null");
            proxy.Run($"Unlock-MELLEZOUser '{dn}' -Confirm:$false | Out-Null");
            // The starting 544 with two more bits ORed in after the disable and never-expires
            // calls: 544 | 2 | 0x10000 = 66082. The unlock must leave these bits as they are.
            Assert.Equal(544 | 2 | 0x10000, Value(direct, uac));
            // The unlock made through the service clears the lockout that was set directly.
            Assert.Equal(false, Value(direct, $"(Get-MELLEZOUser '{dn}').AccountIsLockedOut"));
        }

        [Fact]
        public void EmailAddressPolicyThroughTheServiceIsTheDirectorysOwn()
        {
            string name = Unique("ep");
            using var proxy = Connected(true);
            string dn = (string)Value(proxy, $"(New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer 'CN=Users,DC=sybetix,DC=test').DN");
            using var direct = Connected(false);

            // Each step flips the setting through one connection and reads it through the other;
            // because the values alternate, a read that missed the change fails.
            proxy.Run($"Enable-MELLEZOEmailAddressPolicy '{dn}' | Out-Null");
            Assert.Equal(true, Value(direct, $"(Get-MELLEZOUser '{dn}').EmailAddressPolicyEnabled"));
            direct.Run($"Disable-MELLEZOEmailAddressPolicy '{dn}' | Out-Null");
            Assert.Equal(false, Value(proxy, $"(Get-MELLEZOUser '{dn}').EmailAddressPolicyEnabled"));
            direct.Run($"Enable-MELLEZOEmailAddressPolicy '{dn}' | Out-Null");
            Assert.Equal(true, Value(proxy, $"(Get-MELLEZOUser '{dn}').EmailAddressPolicyEnabled"));
            proxy.Run($"Disable-MELLEZOEmailAddressPolicy '{dn}' | Out-Null");
            Assert.Equal(false, Value(direct, $"(Get-MELLEZOUser '{dn}').EmailAddressPolicyEnabled"));
        }

        [Fact]
        public void ByMeIsTheConnectedAccount()
        {
            // Connection script that ends at the account's domain prefix, so each use appends an
            // account name. The password is built from plain text with -AsPlainText -Force.
            const string As = "Connect-MELLEZOService -Service localhost -Proxy -ConnectionPassword (ConvertTo-SecureString x -AsPlainText -Force) -ConnectionAccount SYBETIX\\";
            string dn, operation;
            // The first block creates a held deletion and is disposed before the other accounts
            // connect.
            using (var admin = Connected(true))
            {
                dn = NewComputer(admin, Unique("me"), Sales);
                admin.Run($"Remove-MELLEZOObject '{dn}' -Force -Confirm:$false 3>$null");
                operation = (string)Value(admin, "(Get-QARSLastOperation).OperationID");
            }
            // A new host that stays unconnected until the As script is run.
            using var host = new ModuleHost();
            host.Run(As + "asmith | Out-Null");
            // Gives the first account at least one operation of its own.
            host.Run($"Set-MELLEZOComputer '{dn}' -Location here | Out-Null");
            var initiators = host.Run("Get-QARSOperation -InitiatedByMe | ForEach-Object { $_.InitiatorInfo.NTAccountName }").Select(i => i.ToString()).ToList();
            Assert.NotEmpty(initiators);
            // Every entry names the connected account, so -InitiatedByMe leaves out the create and
            // delete made by the earlier connection.
            Assert.All(initiators, i => Assert.Equal("SYBETIX\\asmith", i));

            // Reconnects the same host as the second account.
            host.Run(As + "jdoe | Out-Null");
            string task = (string)Value(host, $"(Get-QARSApprovalTask -Operation '{operation}').ID");
            // The second account is not listed as an approver of the task.
            Assert.DoesNotContain(task, host.Run("Get-QARSApprovalTask -ApproverIsMe | ForEach-Object ID").Select(t => t.ToString()));
            // The task can still be rejected through this connection.
            host.Run($"Get-QARSApprovalTask -Operation '{operation}' | Reject-QARSApprovalTask -Reason no | Out-Null");
            // After the rejection, the task is listed as completed by the connected account.
            Assert.Contains(task, host.Run("Get-QARSApprovalTask -CompletedByMe | ForEach-Object ID").Select(t => t.ToString()));
        }

        [Fact]
        public void NewAccessTemplateLinkIsEnabledAndNotSynchronized()
        {
            using var host = Connected(true);
            // Links the template for the trustee on a seeded OU through the service, and keeps the
            // new link's DN.
            string link = (string)Value(host, "(New-QARSAccessTemplateLink -DirectoryObject 'OU=Engineering,DC=sybetix,DC=test' -AccessTemplate 'Users - Help Desk' -Trustee 'Engineers').DN");

            Assert.Contains(link, host.Run("Get-QARSAccessTemplateLink -Enabled | ForEach-Object DN").Select(d => d.ToString()));
            Assert.Contains(link, host.Run("Get-QARSAccessTemplateLink -SynchronizedToAD $false | ForEach-Object DN").Select(d => d.ToString()));
            // Removes the link so that later listings don't see it; the output is ignored.
            host.Run($"Remove-QARSAccessTemplateLink '{link}'");
        }

        [Fact]
        public void RemoteDesktopSettingsThroughTheServiceReadBack()
        {
            string name = Unique("ts");
            using var host = Connected(true);
            string dn = (string)Value(host, $"(New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer 'CN=Users,DC=sybetix,DC=test').DN");

            // In a verbatim C# string, the backslashes reach PowerShell as written; the idle time
            // is given as hours:minutes:seconds.
            host.Run($@"Set-MELLEZOUser '{dn}' -TsProfilePath \\srv\p -TsHomeDirectory \\srv\h -TsHomeDrive H: -TsMaxIdleTime 00:30:00 -TsAllowLogon $false | Out-Null");
            // The comma binds tighter than -join, so all five values are joined into one string;
            // $false prints as False.
            string read = $"$u = Get-MELLEZOUser '{dn}'; $u.TsProfilePath, $u.TsHomeDirectory, $u.TsHomeDrive, $u.TsMaxIdleTime, $u.TsAllowLogon -join '|'";
            Assert.Equal(@"\\srv\p|\\srv\h|H:|00:30:00|False", Value(host, read));
            // The settings are the user's own in the directory, as a direct connection reads them.
            host.Run("Connect-MELLEZOService -Service localhost | Out-Null");
            // The host has reconnected directly, and the script fetches $u again, so the same text
            // now comes from a direct read.
            Assert.Equal(@"\\srv\p|\\srv\h|H:|00:30:00|False", Value(host, read));
        }

        [Fact]
        public void WorkflowDefinitionIsFoundByName()
        {
            using var host = Connected(true);
            // The definition is found by name alone and sits under the configuration container.
            Assert.Equal("CN=Approve Sales Deletions,CN=Workflow,CN=Policies,CN=Configuration",
                Value(host, "(Get-QARSWorkflowDefinition 'Approve Sales Deletions').DN"));
        }

        [Fact]
        public void DeprovisionedUserIsDisabledAndReported()
        {
            using var host = Connected(true);
            string name = Unique("dp");
            string dn = (string)Value(host, $"(New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer 'CN=Users,DC=sybetix,DC=test').DN");
            // The report goes to a temp file named after the unique user, so runs don't share a
            // file.
            string report = Path.Combine(Path.GetTempPath(), name + ".html");
            try
            {
                // Deprovision returns the user, whose account is disabled.
                Assert.Equal(true, Value(host, $"(Deprovision-MELLEZOUser '{dn}' -ReportFile '{report}').AccountIsDisabled"));
                // The report written to the file names the user.
                Assert.Contains("Deprovisioning results for " + name, File.ReadAllText(report));
                // The last operation recorded by the service is the deprovisioning.
                Assert.Equal("Deprovision", Value(host, "(Get-QARSOperation -OperationID (Get-QARSLastOperation).OperationID).Type").ToString());
            }
            finally
            {
                // Runs even when an assertion fails; File.Delete doesn't throw when the file is
                // absent.
                File.Delete(report);
            }
        }

        [Fact]
        public void SnapinSettingIsReadAsSet()
        {
            // No connection is opened; the setting is read and written without one.
            using var host = new ModuleHost();
            int old = (int)Value(host, "Get-QADPSSnapinSettings -DefaultSizeLimit");
            try
            {
                // old + 1 always differs from old, for example 1001 after 1000, so the read below
                // proves that the write took effect.
                host.Run($"Set-QADPSSnapinSettings -DefaultSizeLimit {old + 1}");
                Assert.Equal(old + 1, Value(host, "Get-QADPSSnapinSettings -DefaultSizeLimit"));
            }
            finally
            {
                // Restores the old limit so that other tests see the original setting.
                host.Run($"Set-QADPSSnapinSettings -DefaultSizeLimit {old}");
            }
        }

        [Fact]
        public void DiagnosticLogTracesTheCallsOfACmdletUntilDisabled()
        {
            using var host = Connected(false);
            // A unique directory under the temp path, ending with a separator.
            string dir = Path.Combine(Path.GetTempPath(), Unique("log")) + Path.DirectorySeparatorChar;
            try
            {
                host.Run($"Enable-MELLEZODiagnosticLog -Path '{dir}' | Out-Null");
                // The status text reports the local log as enabled.
                Assert.Contains("Local log: Enabled", (string)Value(host, "Get-MELLEZODiagnosticLogStatus"));
                // The call whose execution should appear in the log.
                host.Run("Get-MELLEZOComputer | Out-Null");
                // Logging is disabled before the file is read.
                host.Run("Disable-MELLEZODiagnosticLog | Out-Null");

                // Single requires exactly one file matching the log pattern in the new directory.
                string log = File.ReadAllText(Directory.GetFiles(dir, "arsps.*.log").Single());
                Assert.Contains("CMDLET EXECUTION: Get-MELLEZOComputer", log);
                // Besides the cmdlet line, the log must hold at least one " => " entry.
                Assert.Contains(" => ", log);
                Assert.Contains("Local log: Disabled", (string)Value(host, "Get-MELLEZODiagnosticLogStatus"));
            }
            finally
            {
                // Removes the directory and the log inside it, if the directory was created.
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
