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
        private static X509Certificate2 SelfSigned(string subject, params X509Extension[] extensions)
        {
            using var key = RSA.Create(2048);
            var request = new CertificateRequest(subject, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            foreach (var extension in extensions)
                request.CertificateExtensions.Add(extension);
            return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30));
        }

        [Fact]
        public void AlternativeNamesDecodeByKind()
        {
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
            Assert.Equal(new[] { "http://cps.example.com/", "Notice text" }, policies[0].Qualifiers.Select(q => q.QualifierValue));
            Assert.Empty(policies[1].Qualifiers);

            using var bad = SelfSigned("CN=Pki Bad Policies", new X509Extension("2.5.29.32", new byte[] { 0x30, 0x03, 0x30, 0x01 }, false));
            Assert.Throws<CryptographicException>(() => new CertificateData(bad).Policies);
        }
    }
}
