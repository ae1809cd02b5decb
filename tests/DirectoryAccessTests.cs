/*
 * Exercises the helpers the directory layer is built on: creating a connector by type, parsing and
 * escaping distinguished names, reading ADsPaths and canonical names, and the QConvert conversions
 * for times, bytes and attribute values. Every test works on literal strings, and the only object
 * built is the connector itself. Each expected value can therefore be checked by hand against its
 * input.
 */
using System;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.Utility;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>The directory-access layer (SybeTix.ArsPowerShellSnapIn.DirectoryAccess) and the Utility namespace it holds.</summary>
    public class DirectoryAccessTests
    {
        [Theory]
        [InlineData(ConnectorType.Default)]
        [InlineData(ConnectorType.Proxy)]
        public void ConnectorTypeGivesTheServerType(ConnectorType type)
        {
            // Only the proxy connector reports the ActiveRoles server type, and the default one
            // reports ActiveDirectory; both are built from a host name with null credentials.
            IDirectoryEx directory = ConnectorFactory.Create("localhost", null, null, type);
            Assert.Equal(type == ConnectorType.Proxy ? ServerType.ActiveRoles : ServerType.ActiveDirectory, directory.ServerType);
        }

        [Fact]
        public void DistinguishedNameParsesEscapedValues()
        {
            // The escaped comma must not split the first RDN. RDN keeps the backslash, while Name
            // returns the unescaped value.
            var dn = new DistinguishedName(@"CN=Smith\, John,OU=Sales,DC=corp,DC=local");

            Assert.Equal(@"CN=Smith\, John", dn.RDN);
            Assert.Equal("Smith, John", dn.Name);
            Assert.Equal("CN", dn.NamingProperty);
            Assert.Equal("OU=Sales,DC=corp,DC=local", dn.ParentDN);
            // DomainDN starts at the first DC component. CanonicalName turns those components into
            // a dotted domain, followed by the containers from the top down. A DN made only of DC
            // components yields the domain with a trailing slash.
            Assert.Equal("DC=corp,DC=local", dn.DomainDN);
            Assert.Equal("corp.local/Sales/Smith, John", dn.CanonicalName);
            Assert.Equal("corp.local/", new DistinguishedName("DC=corp,DC=local").CanonicalName);
            // Spaces after the commas are tolerated, and a hex-pair escape is decoded in Name.
            // With a multi-valued RDN, the first value supplies the name.
            Assert.Equal("My CA", DistinguishedName.GetName("CN=My CA, O=Org, C=US"));
            Assert.Equal("Ann", new DistinguishedName(@"CN=\41nn+UID=7,DC=x").Name);
            // GetRdn cuts at the first unescaped comma and keeps the escapes as written.
            Assert.Equal(@"CN=Ann\0ADEL:1", DistinguishedName.GetRdn(@"CN=Ann\0ADEL:1,CN=Deleted Objects,DC=x"));
        }

        [Fact]
        public void DistinguishedNameEscapesWhatItBuilds()
        {
            // CreateRDN escapes comma, plus, equals and backslash anywhere, a hash only at the
            // start and a space only at the end. That is why the inner "#1" stays bare. The built
            // RDN parses back to its original value.
            Assert.Equal(@"CN=Smith\, John \+ #1\=\\", DistinguishedName.CreateRDN("CN", @"Smith, John + #1=\").ToString());
            Assert.Equal(@"CN=\#a\ ", DistinguishedName.CreateRDN("CN", "#a ").ToString());
            Assert.Equal("Smith, John", new DistinguishedName(DistinguishedName.CreateRDN("CN", "Smith, John") + ",DC=x").Name);
            Assert.Equal("DC=corp,DC=local", DistinguishedName.FromDomainDNS("corp.local").ToString());
        }

        [Fact]
        public void PathsAndCanonicalNamesYieldTheirNames()
        {
            // GetDN drops the scheme, the server and the port, and unescapes the slash that
            // ADsPath syntax escapes. GC paths work the same way, and rootDSE passes through as
            // the DN.
            Assert.Equal("CN=a/b,DC=x", AdsPath.GetDN(@"LDAP://dc1:636/CN=a\/b,DC=x"));
            Assert.Equal("CN=a,DC=x", AdsPath.GetDN("GC://CN=a,DC=x"));
            Assert.Equal("rootDSE", new AdsPath("LDAP://localhost/rootDSE").DN.ToString());
            // An escaped slash stays part of the last name, and a domain-only canonical name
            // yields its first label.
            Assert.Equal("a/b", new CanonicalName(@"corp.local/Sales/a\/b").Name);
            Assert.Equal("corp", new CanonicalName("corp.local/").Name);
        }

        [Fact]
        public void QConvertRoundTrips()
        {
            var time = new DateTime(2024, 1, 31, 23, 59, 58, DateTimeKind.Utc);
            // The UTC form has one fractional digit and a Z. Parsing accepts two-digit years and
            // subtracts an offset to reach UTC, so 01:59:58 at +0200 on 1 February becomes
            // 23:59:58 on 31 January.
            Assert.Equal("20240131235958.0Z", QConvert.ToGeneralizedTimeUTC(time));
            Assert.Equal(time, QConvert.FromGeneralizedTime(QConvert.ToGeneralizedTimeUTC(time)));
            Assert.Equal(DateTimeKind.Utc, QConvert.FromGeneralizedTime("240131235958Z").Kind);
            Assert.Equal(time, QConvert.FromGeneralizedTime("20240201015958+0200"));
            // A local time is converted to UTC before formatting, so it round-trips to the same
            // instant.
            Assert.Equal(time, QConvert.FromGeneralizedTime(time.ToLocalTime().ToGeneralizedTimeUTC()));

            var bytes = new byte[] { 0x00, 0x0a, 0xff, 0x5c };
            // ToHexString writes lowercase pairs and FromHexString accepts uppercase. The quoted
            // form puts a backslash before each pair, and GuidToQuotedHexString applies it to the
            // GUID's byte array.
            Assert.Equal("000aff5c", bytes.ToHexString());
            Assert.Equal(bytes, "000AFF5C".FromHexString());
            Assert.Equal(@"\00\0a\ff\5c", QConvert.ToQuotedHexString(bytes));
            Assert.Equal(@"\" + string.Join(@"\", Array.ConvertAll(Guid.Empty.ToByteArray(), b => "00")), QConvert.GuidToQuotedHexString(Guid.Empty));
        }

        [Fact]
        public void QConvertFoldsAttributeValues()
        {
            var bytes = new byte[] { 1, 2 };
            // ToArray passes null through, keeps a byte array as one value instead of spreading
            // its bytes, and spreads other collections. ToStringArray turns each value into a
            // string and turns null into an empty array. ToObject folds an empty list to null, one
            // element to itself, and more elements to an array.
            Assert.Null(QConvert.ToArray(null));
            Assert.Equal(new object[] { bytes }, QConvert.ToArray(bytes));
            Assert.Equal(new object[] { "a", "b" }, QConvert.ToArray(new System.Collections.ArrayList { "a", "b" }));
            Assert.Equal(new[] { "3", "x" }, QConvert.ToStringArray(new object[] { 3, "x" }));
            Assert.Empty(QConvert.ToStringArray(null));
            Assert.Null(QConvert.ToObject(new object[0]));
            Assert.Equal("a", QConvert.ToObject(new object[] { "a" }));
            Assert.Equal(new object[] { "a", "b" }, QConvert.ToObject(new System.Collections.Generic.List<object> { "a", "b" }));
        }
    }
}
