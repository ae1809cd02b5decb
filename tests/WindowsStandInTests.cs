using System;
using System.DirectoryServices;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>The rules the jobs rest on in the Windows stand-ins: SID and security-descriptor forms, registry persistence.</summary>
    public class WindowsStandInTests
    {
        private const string DomainSid = "S-1-5-21-3623811015-3361044348-30300820";

        [Fact]
        public void SidRoundTripsThroughItsBinaryFormAndRejectsABadString()
        {
            var sid = new SecurityIdentifier(DomainSid + "-1105");
            var bytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(bytes, 0);

            var back = new SecurityIdentifier(bytes, 0);

            Assert.Equal(28, bytes.Length);
            Assert.Equal(sid, back);
            Assert.Equal(DomainSid + "-1105", back.Value);
            Assert.Equal(DomainSid, back.AccountDomainSid.Value);
            Assert.Throws<ArgumentException>(() => new SecurityIdentifier("S-1-5-21-12x-513"));
        }

        [Fact]
        public void SecurityDescriptorKeepsAnAddedObjectRuleThroughItsBinaryFormAndLosesItOnRemove()
        {
            const string sddl = "O:BAG:BAD:PAI(A;;CCDCLCSWRPWPRCWDWO;;;SY)(OA;CIID;RP;4c164200-20c0-11d0-a768-00aa006e0529;bf967aba-0de6-11d0-a285-00aa003049e2;AU)";
            var security = new ActiveDirectorySecurity();
            security.SetSecurityDescriptorSddlForm(sddl);
            var member = new Guid("bf9679c0-0de6-11d0-a285-00aa003049e2");
            var rule = (ActiveDirectoryAccessRule)security.AccessRuleFactory(new SecurityIdentifier(DomainSid + "-1105"), (int)ActiveDirectoryRights.WriteProperty,
                false, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow, member, Guid.Empty);
            security.AddAccessRule(rule);

            var copy = new ActiveDirectorySecurity();
            copy.SetSecurityDescriptorBinaryForm(security.GetSecurityDescriptorBinaryForm());
            var added = copy.GetAccessRules(true, false, typeof(SecurityIdentifier)).Cast<ActiveDirectoryAccessRule>().Single(r => r.ObjectType == member);

            Assert.Equal(security.GetSecurityDescriptorBinaryForm(), copy.GetSecurityDescriptorBinaryForm());
            Assert.Equal(DomainSid + "-1105", added.IdentityReference.Value);
            Assert.Equal(ActiveDirectoryRights.WriteProperty, added.ActiveDirectoryRights);
            Assert.Equal(ActiveDirectorySecurityInheritance.All, added.InheritanceType);
            Assert.True(copy.AreAccessRulesProtected);
            Assert.Equal("S-1-5-32-544", copy.GetOwner(typeof(SecurityIdentifier)).Value);

            Assert.True(copy.RemoveAccessRule(added));
            Assert.Equal(sddl, copy.GetSecurityDescriptorSddlForm(AccessControlSections.All));
            Assert.Single(copy.GetAccessRules(false, true, typeof(SecurityIdentifier)));
        }

        [Fact]
        public void RegistryValueIsReadBackFromItsFileWithItsKind()
        {
            string subKey = @"Software\SybeTix Tests\" + Guid.NewGuid().ToString("N");
            string keyName = @"HKEY_CURRENT_USER\" + subKey;
            try
            {
                Registry.SetValue(keyName, "Threshold", 42);
                Registry.SetValue(keyName, "Path", "/tmp/log", RegistryValueKind.String);

                Assert.Equal(42, Registry.GetValue(keyName, "Threshold", null));
                Assert.Equal("/tmp/log", Registry.GetValue(keyName, "Path", null));
                Assert.Equal(7, Registry.GetValue(keyName, "Missing", 7));
                Assert.Null(Registry.GetValue(keyName + @"\None", "Threshold", 7));
            }
            finally
            {
                using (var tests = Registry.CurrentUser.OpenSubKey(@"Software\SybeTix Tests", true))
                    tests?.DeleteSubKeyTree(subKey.Substring(subKey.LastIndexOf('\\') + 1));
            }
            Assert.Null(Registry.GetValue(keyName, "Threshold", null));
        }
    }
}
