/*
 * Checks that importing the module exports exactly the cmdlets its assembly declares. It builds
 * each name from a CmdletAttribute's verb and noun and compares the sorted list with the names
 * Get-Command lists for the module.
 */
using System.Linq;
using System.Management.Automation;
using System.Reflection;
using Xunit;

namespace SybeTix.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void ImportExportsEveryCmdletTheBuildHolds()
        {
            using var host = new ModuleHost();
            var built = Assembly.LoadFrom(ModuleHost.ModulePath).GetTypes()
                .Select(t => t.GetCustomAttribute<CmdletAttribute>())
                .Where(a => a != null)
                .Select(a => a.VerbName + "-" + a.NounName)
                .OrderBy(n => n)
                .ToArray();
            var exported = host.Run("Get-Command -Module " + ModuleHost.ModuleName)
                .Select(o => ((CommandInfo)o.BaseObject).Name)
                .OrderBy(n => n)
                .ToArray();
            Assert.Equal(built, exported);
        }
    }
}
