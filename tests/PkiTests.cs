/*
 * Tests the PKI cmdlets and the certificate-data decoder using certificates and revocation lists
 * made on the fly. SelfSigned and Crl build the inputs. The cmdlet tests run scripts through
 * ModuleHost and carry state between calls in session variables such as $s. They name stores with
 * a fresh GUID and remove them at the end. The decoder tests hand-encode extension values with
 * AsnWriter and check how CertificateData reads alternative names, distribution points and
 * policies.
 */
using System;
using System.Formats.Asn1;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.PKI;
using SybeTix.ArsPowerShellSnapIn.Interop;
using Xunit;

namespace SybeTix.Tests
{
    public class PkiTests
    {
        /// <summary>
        /// Makes a CA certificate with a fresh 2048-bit RSA key and SHA-256. The basic constraints
        /// extension marks it as a CA with no path length limit and is critical; any extra
        /// extensions follow it. Validity starts a day back, so the certificate is valid as soon as
        /// it is made, and runs for thirty days.
        /// </summary>
        internal static X509Certificate2 SelfSigned(string subject, params X509Extension[] extensions)
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            foreach (var extension in extensions)
                request.CertificateExtensions.Add(extension);
            return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30));
        }

        /// <summary>
        /// Signs a CRL with the given issuer and number, holding two entries. Serial 01 02 03 was
        /// revoked two hours ago for key compromise, and serial 0A an hour ago with no reason. The
        /// list is valid for seven days.
        /// </summary>
        internal static byte[] Crl(X509Certificate2 issuer, int number)
        {
            var builder = new CertificateRevocationListBuilder();
            builder.AddEntry(new byte[] { 0x01, 0x02, 0x03 }, DateTimeOffset.Now.AddHours(-2), X509RevocationReason.KeyCompromise);
            builder.AddEntry(new byte[] { 0x0A }, DateTimeOffset.Now.AddHours(-1));
            return builder.Build(issuer, number, DateTimeOffset.Now.AddDays(7), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        /// <summary>
        /// Wraps a path in single quotes for a PowerShell script and doubles any single quote
        /// inside it, so such paths still parse.
        /// </summary>
        private static string Quote(string path) => "'" + path.Replace("'", "''") + "'";

        [Fact]
        public void CertificateGoesThroughALocalStoreToADirectoryUser()
        {
            // Works in a fresh temp folder with a GUID-named store, so repeated or parallel runs
            // never meet each other's files or stores.
            string folder = Directory.CreateTempSubdirectory("pki").FullName;
            string id = Guid.NewGuid().ToString("N");
            using var cert = SelfSigned("CN=Pki Test " + id);
            string cerFile = Path.Combine(folder, "in.cer"), crlFile = Path.Combine(folder, "in.crl"), outFile = Path.Combine(folder, "out.cer"), p7bFile = Path.Combine(folder, "out.p7b");
            File.WriteAllBytes(cerFile, cert.Export(X509ContentType.Cert));
            File.WriteAllBytes(crlFile, Crl(cert, 5));

            using var host = new ModuleHost();
            // $s holds the store object across the later Run calls, which share one session.
            host.Run("$s = New-MELLEZOLocalCertificateStore -StoreName PkiTest" + id);
            host.Run("Import-MELLEZOCertificate -FileName " + Quote(cerFile) + " | Add-MELLEZOCertificate -Store $s");

            var listed = host.Run("Get-MELLEZOCertificate -Store $s");
            Assert.Equal(cert.Thumbprint, Assert.Single(listed).Properties["Thumbprint"].Value);
            // IssuedTo matches the subject's common name, so only the test's own certificate is
            // found.
            Assert.Single(host.Run("$s | Where-MELLEZOCertificate -IssuedTo 'Pki Test " + id + "'"));
            Assert.Empty(host.Run("$s | Where-MELLEZOCertificate -IssuedTo 'Someone Else'"));

            // The default export is PEM: the file parses with CreateFromPem and gives back the
            // same bytes.
            host.Run("Get-MELLEZOCertificate -Store $s | Export-MELLEZOCertificate -File " + Quote(outFile));
            Assert.Equal(cert.RawData, X509Certificate2.CreateFromPem(File.ReadAllText(outFile)).RawData);
            // A PKCS #7 collection file re-imports as a single certificate with the same
            // thumbprint.
            host.Run("Get-MELLEZOCertificate -Store $s | Export-MELLEZOCertificate -Mode Collection -Format Pkcs7 -File " + Quote(p7bFile) + " | Out-Null");
            Assert.Equal(cert.Thumbprint, Assert.Single(host.Run("Import-MELLEZOCertificate -FileName " + Quote(p7bFile))).Properties["Thumbprint"].Value);

            // The same files named on a PowerShell drive.
            host.Run("New-PSDrive -Name PkiIn -PSProvider FileSystem -Root " + Quote(folder) + " | Out-Null");
            Assert.Equal(cert.Thumbprint, Assert.Single(host.Run("Import-MELLEZOCertificate -FileName PkiIn:/in.cer")).Properties["Thumbprint"].Value);
            // The number that Crl wrote comes back as the Number property.
            Assert.Equal(5, Assert.Single(host.Run("Import-MELLEZOCertificateRevocationList -FileName PkiIn:/in.crl")).Properties["Number"].Value);
            host.Run("Get-MELLEZOCertificate -Store $s | Export-MELLEZOCertificate -File PkiIn:/drive.cer");
            Assert.Equal(cert.RawData, X509Certificate2.CreateFromPem(File.ReadAllText(Path.Combine(folder, "drive.cer"))).RawData);

            // A CRL added to the store reads back with its number and both of its entries.
            host.Run("Import-MELLEZOCertificateRevocationList -FileName " + Quote(crlFile) + " | Add-MELLEZOCertificateRevocationList -Store $s");
            var crl = Assert.Single(host.Run("Get-MELLEZOCertificateRevocationList -Store $s"));
            Assert.Equal(5, crl.Properties["Number"].Value);
            Assert.Equal(2, ((Array)crl.Properties["Entries"].Value).Length);

            host.Run("Connect-MELLEZOService -Service localhost | Out-Null");
            string name = "pki" + id.Substring(0, 8);
            // The user is created in the default naming context taken from the connection
            // variable. Its name uses the first eight characters of the id, so it stays short and
            // unique.
            host.Run($"New-MELLEZOUser -Name '{name}' -SamAccountName '{name}' -ParentContainer $MELLEZOConnection.DefaultNamingContext.DN | Out-Null");
            // The user is fetched into $u, and its certificates are read once with the output
            // discarded, before the store's certificate is added to it.
            host.Run($"$u = Get-MELLEZOUser -SamAccountName '{name}'; Get-MELLEZOCertificate $u | Out-Null");
            host.Run("$u | Add-MELLEZOCertificate -Certificate (Get-MELLEZOCertificate -Store $s) | Out-Null");
            // Fetching the user again reads the certificate back from the directory rather than
            // from $u.
            var published = host.Run($"Get-MELLEZOUser -SamAccountName '{name}' | Get-MELLEZOCertificate");
            Assert.Equal(cert.Thumbprint, Assert.Single(published).Properties["Thumbprint"].Value);

            // The CRL is removed before the store, and the lookup by name afterwards proves the
            // store is gone. The temp folder is deleted last.
            host.Run("Remove-MELLEZOCertificateRevocationList -Store $s -Confirm:$false | Out-Null; Remove-MELLEZOLocalCertificateStore -Store $s -Confirm:$false | Out-Null");
            Assert.Empty(host.Run("Get-MELLEZOLocalCertificateStore PkiTest" + id));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RevocationListsGoWithTheirStoreAndOnlyHeldOnesAreRemoved()
        {
            string store = "PkiCrl" + Guid.NewGuid().ToString("N");
            using var issuer = SelfSigned("CN=Pki Crl Store");
            using var host = new ModuleHost();
            host.Run("$l = Import-MELLEZOCertificateRevocationList -RawData ([Convert]::FromBase64String('" + Convert.ToBase64String(Crl(issuer, 3)) + "')); $s = New-MELLEZOLocalCertificateStore " + store);
            // Removing a CRL the store was never given fails with a message saying the store does
            // not hold it.
            var error = Assert.ThrowsAny<Exception>(() => host.Run("Remove-MELLEZOCertificateRevocationList $s -CRL $l -Confirm:$false"));
            Assert.Contains("does not hold", error.Message);

            // Removing a store takes its CRLs with it, so a new store of the same name starts with
            // none.
            host.Run("Add-MELLEZOCertificateRevocationList $s $l | Out-Null; Remove-MELLEZOLocalCertificateStore -Store $s -Confirm:$false | Out-Null");
            host.Run("$s = New-MELLEZOLocalCertificateStore " + store);
            Assert.Empty(host.Run("Get-MELLEZOCertificateRevocationList -Store $s"));
            host.Run("Remove-MELLEZOLocalCertificateStore -Store $s -Confirm:$false | Out-Null");
        }

        [Fact]
        public void MachineStoresAreListed()
        {
            using var host = new ModuleHost();
            // Reading the LocalMachine location lists the system stores, Root among them.
            Assert.Contains("Root", host.Run("Get-MELLEZOLocalCertificateStore -StoreLocation LocalMachine").Select(s => (string)s.Properties["Name"].Value));
        }

        [Fact]
        public void RevocationListEntriesKeepSerialAndReason()
        {
            using var issuer = SelfSigned("CN=Pki Crl Issuer");
            using var host = new ModuleHost();
            // Serials come back as uppercase hex strings in entry order. The reason reads as its
            // name followed by its numeric code, or null where none was set.
            var entries = host.Run("(Import-MELLEZOCertificateRevocationList -RawData ([Convert]::FromBase64String('" + Convert.ToBase64String(Crl(issuer, 9)) + "'))).Entries");
            Assert.Equal(new[] { "010203", "0A" }, entries.Select(e => (string)e.Properties["SerialNumber"].Value));
            Assert.Equal(new[] { "Key Compromise (1)", null }, entries.Select(e => (string)e.Properties["Reason"].Value));
        }

        [Fact]
        public void AlternativeNamesDecodeByKind()
        {
            // Each kind of alternative name is added once. The decoder reports them in the same
            // order with its own labels, so the URI shows as URL and the user principal name as
            // UPN.
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("host.example.com");
            names.AddEmailAddress("someone@example.com");
            names.AddUri(new Uri("http://www.example.com/"));
            names.AddIpAddress(IPAddress.Parse("10.1.2.3"));
            names.AddUserPrincipalName("someone@corp.example.com");
            using var cert = SelfSigned("CN=Pki Names", names.Build());

            var decoded = new CertificateData(cert).SubjectAlternativeNames.Select(n => n.NameType + "=" + n.Name);
            Assert.Equal(new[] { "DNS=host.example.com", "Email=someone@example.com", "URL=http://www.example.com/", "IP=10.1.2.3", "UPN=someone@corp.example.com" }, decoded);
        }

        [Fact]
        public void DistributionPointsKeepFullNamesAndIssuer()
        {
            var writer = new AsnWriter(AsnEncodingRules.DER);
            using (writer.PushSequence())
            {
                using (writer.PushSequence())
                using (writer.PushSequence(new Asn1Tag(TagClass.ContextSpecific, 0, true)))
                using (writer.PushSequence(new Asn1Tag(TagClass.ContextSpecific, 0, true)))
                {
                    writer.WriteCharacterString(UniversalTagNumber.IA5String, "http://crl.example.com/ca.crl", new Asn1Tag(TagClass.ContextSpecific, 6));
                    writer.WriteCharacterString(UniversalTagNumber.IA5String, "ldap:///CN=ca,CN=CDP", new Asn1Tag(TagClass.ContextSpecific, 6));
                }
                using (writer.PushSequence())
                using (writer.PushSequence(new Asn1Tag(TagClass.ContextSpecific, 2, true)))
                using (writer.PushSequence(new Asn1Tag(TagClass.ContextSpecific, 4, true)))
                    writer.WriteEncodedValue(new X500DistinguishedName("CN=Other CA").RawData);
            }
            using var cert = SelfSigned("CN=Pki Cdp", new X509Extension("2.5.29.31", writer.Encode(), false));

            var points = new CertificateData(cert).CrlDistributionPoints.ToArray();
            // Each point keeps its names in order, and a part that was left out reads as empty.
            // The issuer's directory name prints with a DN= prefix.
            Assert.Equal(new[] { "http://crl.example.com/ca.crl", "ldap:///CN=ca,CN=CDP" }, points[0].DistributionPointName.Select(n => n.Name));
            Assert.Empty(points[0].IssuerName);
            Assert.Empty(points[1].DistributionPointName);
            Assert.Equal("DN=CN=Other CA", points[1].IssuerName.Single().ToString());
        }

        [Fact]
        public void PoliciesReadQualifierTextAndFailOnBadData()
        {
            var writer = new AsnWriter(AsnEncodingRules.DER);
            using (writer.PushSequence())
            {
                using (writer.PushSequence())
                {
                    writer.WriteObjectIdentifier("1.3.6.1.4.1.311.21.8.1.2");
                    using (writer.PushSequence())
                    {
                        using (writer.PushSequence())
                        {
                            writer.WriteObjectIdentifier("1.3.6.1.5.5.7.2.1");
                            writer.WriteCharacterString(UniversalTagNumber.IA5String, "http://cps.example.com/");
                        }
                        using (writer.PushSequence())
                        {
                            writer.WriteObjectIdentifier("1.3.6.1.5.5.7.2.2");
                            using (writer.PushSequence())
                                writer.WriteCharacterString(UniversalTagNumber.UTF8String, "Notice text");
                        }
                    }
                }
                using (writer.PushSequence())
                    writer.WriteObjectIdentifier("2.5.29.32.0");
            }
            using var cert = SelfSigned("CN=Pki Policies", new X509Extension("2.5.29.32", writer.Encode(), false));

            var policies = new CertificateData(cert).Policies.ToArray();
            Assert.Equal(new[] { "1.3.6.1.4.1.311.21.8.1.2", "2.5.29.32.0" }, policies.Select(p => p.PolicyOid.Value));
            // QualifierValue gives the URI for the CPS qualifier and the explicit text for the
            // user notice.
            Assert.Equal(new[] { "http://cps.example.com/", "Notice text" }, policies[0].Qualifiers.Select(q => q.QualifierValue));
            Assert.Empty(policies[1].Qualifiers);

            // A policies value that cannot be parsed makes creating CertificateData or reading its
            // Policies throw a CryptographicException.
            using var bad = SelfSigned("CN=Pki Bad Policies", new X509Extension("2.5.29.32", new byte[] { 0x30, 0x03, 0x30, 0x01 }, false));
            Assert.Throws<CryptographicException>(() => new CertificateData(bad).Policies);
        }
    }
}
