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
        private const string Computers = "CN=Computers,DC=sybetix,DC=test";
        // The seeded approval rule holds the deletion of an object below this OU.
        private const string Sales = "OU=Sales,DC=sybetix,DC=test";

        private static ModuleHost Connected(bool proxy)
        {
            var host = new ModuleHost();
            host.Run("Connect-MELLEZOService -Service localhost" + (proxy ? " -Proxy" : "") + " | Out-Null");
            return host;
        }

        private static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 8);

        private static string NewComputer(ModuleHost host, string name, string parent) =>
            (string)host.Run($"(New-MELLEZOComputer -Name '{name}' -SamAccountName '{name}$' -ParentContainer '{parent}').DN").Single().BaseObject;

        private static object Value(ModuleHost host, string script) => host.Run(script).Single().BaseObject;

        [Fact]
        public void NewComputerIsFoundByItsLogonNameAndSetChangesItsLocation()
        {
            using var host = Connected(false);
            string name = Unique("pc");
            string dn = NewComputer(host, name, Computers);

            Assert.Equal(dn, Value(host, $"(Get-MELLEZOComputer -SamAccountName '{name}$').DN"));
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
            Assert.Equal(false, Value(host, $"(Enable-MELLEZOComputer '{dn}').AccountIsDisabled"));
        }

        [Fact]
        public void ResetComputerSetsANewPassword()
        {
            using var host = Connected(false);
            string dn = NewComputer(host, Unique("rs"), Computers);
            string before = Value(host, $"(Get-MELLEZOComputer '{dn}' -IncludedProperties pwdLastSet).pwdLastSet").ToString();

            System.Threading.Thread.Sleep(1100);
            host.Run($"Reset-MELLEZOComputer '{dn}' | Out-Null");
            Assert.NotEqual(before, Value(host, $"(Get-MELLEZOComputer '{dn}' -IncludedProperties pwdLastSet).pwdLastSet").ToString());
        }

        [Fact]
        public void InactiveComputersAreThoseLongNotLoggedOn()
        {
            using var host = Connected(false);
            string fresh = NewComputer(host, Unique("ia"), Computers);

            var inactive = host.Run("Get-MELLEZOComputer -Inactive").Select(c => (string)c.Properties["DN"].Value).ToList();
            Assert.Contains("CN=ENG-PC01,OU=Engineering,DC=sybetix,DC=test", inactive);
            Assert.DoesNotContain(fresh, inactive);
        }

        [Fact]
        public void OperationsOnAnObjectAreFoundByItsTarget()
        {
            using var host = Connected(true);
            string dn = NewComputer(host, Unique("op"), Computers);
            host.Run($"Set-MELLEZOComputer '{dn}' -Location somewhere | Out-Null");

            var types = host.Run($"Get-QARSOperation -TargetObject '{dn}'").Select(o => o.Properties["Type"].Value.ToString());
            Assert.Equal(new[] { "Create", "Modify" }, types.OrderBy(t => t));
        }

        [Fact]
        public void ApprovedDeletionIsAppliedAndItsWorkflowInstanceCompletes()
        {
            using var host = Connected(true);
            string name = Unique("ap");
            string dn = NewComputer(host, name, Sales);
            host.Run($"Remove-MELLEZOObject '{dn}' -Force -Confirm:$false 3>$null");
            string operation = (string)Value(host, "(Get-QARSLastOperation).OperationID");
            Assert.Equal("Pending", Value(host, $"(Get-QARSWorkflowInstance -Operation '{operation}' -Workflow 'Approve Sales Deletions').Status").ToString());
            Assert.Equal("Approve Sales Deletions", Value(host, $"(Get-QARSWorkflowInstance -Operation '{operation}').Workflow.Name"));

            // The instance's approval step, found from the instance.
            host.Run($"Get-QARSApprovalTask -WorkflowInstance (Get-QARSWorkflowInstance -Operation '{operation}') | Approve-QARSApprovalTask -Reason ok | Out-Null");
            Assert.Empty(host.Run($"Get-MELLEZOComputer -SamAccountName '{name}$'"));
            Assert.Equal("Completed", Value(host, $"(Get-QARSOperation -OperationID '{operation}').Status").ToString());
            Assert.Equal("Completed", Value(host, $"(Get-QARSWorkflowInstance -Operation '{operation}').Status").ToString());
        }

        [Fact]
        public void RejectedDeletionLeavesTheObject()
        {
            using var host = Connected(true);
            string dn = NewComputer(host, Unique("rj"), Sales);
            host.Run($"Remove-MELLEZOObject '{dn}' -Force -Confirm:$false 3>$null");
            string operation = (string)Value(host, "(Get-QARSLastOperation).OperationID");

            Assert.Equal("CompletedRejected", Value(host, $"(Reject-QARSApprovalTask (Get-QARSApprovalTask -Operation '{operation}') -Reason no).Status").ToString());
            Assert.Equal(dn, Value(host, $"(Get-MELLEZOComputer '{dn}').DN"));
            Assert.Equal("Denied", Value(host, $"(Get-QARSOperation -OperationID '{operation}').Status").ToString());
        }

        [Fact]
        public void WorkflowDefinitionIsFoundByName()
        {
            using var host = Connected(true);
            Assert.Equal("CN=Approve Sales Deletions,CN=Workflow,CN=Policies,CN=Configuration",
                Value(host, "(Get-QARSWorkflowDefinition 'Approve Sales Deletions').DN"));
        }

        [Fact]
        public void DeprovisionedUserIsDisabledAndReported()
        {
            using var host = Connected(true);
            string name = Unique("dp");
            string dn = (string)Value(host, $"(New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer 'CN=Users,DC=sybetix,DC=test').DN");
            string report = Path.Combine(Path.GetTempPath(), name + ".html");
            try
            {
                Assert.Equal(true, Value(host, $"(Deprovision-MELLEZOUser '{dn}' -ReportFile '{report}').AccountIsDisabled"));
                Assert.Contains("Deprovisioning results for " + name, File.ReadAllText(report));
                Assert.Equal("Deprovision", Value(host, "(Get-QARSOperation -OperationID (Get-QARSLastOperation).OperationID).Type").ToString());
            }
            finally
            {
                File.Delete(report);
            }
        }

        [Fact]
        public void SnapinSettingIsReadAsSet()
        {
            using var host = new ModuleHost();
            int old = (int)Value(host, "Get-QADPSSnapinSettings -DefaultSizeLimit");
            try
            {
                host.Run($"Set-QADPSSnapinSettings -DefaultSizeLimit {old + 1}");
                Assert.Equal(old + 1, Value(host, "Get-QADPSSnapinSettings -DefaultSizeLimit"));
            }
            finally
            {
                host.Run($"Set-QADPSSnapinSettings -DefaultSizeLimit {old}");
            }
        }

        [Fact]
        public void DiagnosticLogTracesTheCallsOfACmdletUntilDisabled()
        {
            using var host = Connected(false);
            string dir = Path.Combine(Path.GetTempPath(), Unique("log")) + Path.DirectorySeparatorChar;
            try
            {
                host.Run($"Enable-MELLEZODiagnosticLog -Path '{dir}' | Out-Null");
                Assert.Contains("Local log: Enabled", (string)Value(host, "Get-MELLEZODiagnosticLogStatus"));
                host.Run("Get-MELLEZOComputer | Out-Null");
                host.Run("Disable-MELLEZODiagnosticLog | Out-Null");

                string log = File.ReadAllText(Directory.GetFiles(dir, "arsps.*.log").Single());
                Assert.Contains("CMDLET EXECUTION: Get-MELLEZOComputer", log);
                Assert.Contains(" => ", log);
                Assert.Contains("Local log: Disabled", (string)Value(host, "Get-MELLEZODiagnosticLogStatus"));
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
