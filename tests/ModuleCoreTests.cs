using System;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>
    /// The module's core: the connection's choice of directory kind, its strings, and the large-integer rules of
    /// the directory's dates and durations.
    /// </summary>
    public class ModuleCoreTests
    {
        [Fact]
        public void ConnectionKindFollowsProxySwitchThenRootDse()
        {
            using var host = new ModuleHost();
            // Direct: rootDSE has no AD LDS capability, so a domain connection reading defaultNamingContext.
            var direct = host.Run("$c = Connect-MELLEZOService -Service localhost; \"$($c.Type)|$($c.RootDSE.IsAdam)|$($c.DefaultNamingContext.DN)\"");
            Assert.Equal("ActiveDirectory|False|DC=sybetix,DC=test", direct.Single().BaseObject);

            // Through the service: its root of managed domains, from the service's own rootDSE attribute.
            var proxy = host.Run("$c = Connect-MELLEZOService -Service localhost -Proxy; \"$($c.Type)|$($c.DefaultNamingContext.DN)\"");
            Assert.Equal("ARS|CN=Active Directory", proxy.Single().BaseObject);
        }

        [Fact]
        public void ConnectionSwitchesOverAGivenConnectionWarnWithTheShippedMessage()
        {
            using var host = new ModuleHost();
            var warning = host.Run("$c = Connect-MELLEZOService localhost; Connect-MELLEZOService -Connection $c -Service localhost -WarningVariable w -WarningAction SilentlyContinue | Out-Null; \"$w\"");
            Assert.Equal("The Connection parameter is ignored because connection parameters are given.", warning.Single().BaseObject);
        }

        [Fact]
        public void ConnectionAccountWithoutAPasswordConnects()
        {
            using var host = new ModuleHost();
            var connected = host.Run("(Connect-MELLEZOService -Service localhost -ConnectionAccount 'SYBETIX\\Administrator').DefaultNamingContext.DN");
            Assert.Equal("DC=sybetix,DC=test", connected.Single().BaseObject);
        }

        [Fact]
        public void LargeIntegersKeepTheirLowWordUnsignedAndZeroOrMaxMeanNever()
        {
            var big = LargeIntegerUtility.GetIADsLargeIntegerFromInt64(4294967295L);
            Assert.Equal(4294967295L, LargeIntegerUtility.GetInt64FromIADsLargeInteger(big));
            Assert.Equal(-1L, LargeIntegerUtility.GetInt64FromIADsLargeInteger(LargeIntegerUtility.GetIADsLargeIntegerFromInt64(-1L)));
            // Pipeline values arrive wrapped; the wrapper is removed before the large integer is recognised.
            Assert.Same(big, LargeIntegerUtility.GetIADsLargeIntegerFromObject(new System.Management.Automation.PSObject(big)));

            Assert.Null(LargeIntegerUtility.GetDateTimeFromLargeInteger(0L));
            Assert.Null(LargeIntegerUtility.GetDateTimeFromLargeInteger(long.MaxValue));
            var when = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            Assert.Equal(when, LargeIntegerUtility.GetDateTimeFromLargeInteger(LargeIntegerUtility.GetIADsLargeIntegerFromDateTime(when)));
        }

        [Fact]
        public void DurationsTypedByTheUserAreStoredNegativeWhenAsked()
        {
            const long day = 864000000000L;
            // A day count is scaled by the multiplier; a span string is taken as is; both turn negative.
            Assert.Equal(-30 * day, LargeIntegerUtility.GetInt64FromIADsLargeInteger(LargeIntegerUtility.GetIADsLargeIntegerFromObject("30", day, true)));
            Assert.Equal(-7 * day, LargeIntegerUtility.GetInt64FromIADsLargeInteger(LargeIntegerUtility.GetIADsLargeIntegerFromObject("7.00:00:00", day, true)));
            Assert.Equal(-7 * day, LargeIntegerUtility.GetTimespanFromLargeInteger(-7 * day).Value.Ticks);
            Assert.Throws<ArgumentException>(() => LargeIntegerUtility.GetIADsLargeIntegerFromObject("soon", day, true));
        }
    }
}
