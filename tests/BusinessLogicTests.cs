/*
 * Checks the core rules the cmdlets rely on, without a PowerShell host: how LdapFilter composes
 * and escapes, how Condition and ConditionCollection split work between a server filter and client
 * matching for each WildcardMode, how OperationStatusConverter parses states, and how ClassFactory
 * picks classes by connector type. Each fact builds its objects directly and asserts on Evaluate()
 * text or on reference identity. This pins down both the shape of a filter and whether an object
 * is reused. Nothing is shared between facts except three read-only filter terms.
 */
using System;
using SybeTix.ArsPowerShellSnapIn;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>
    /// The rules of the module's core that the search and history cmdlets rest on: the LDAP filter
    /// builder, the search conditions, and the reading of operation states from the service.
    /// </summary>
    public class BusinessLogicTests
    {
        /// <summary>
        /// These are fixed instances, so Assert.Same can prove that a combinator handed back its
        /// own operand and not a wrapper.
        /// </summary>
        private static readonly LdapFilter A = LdapFilter.AttributeEqual("a", "1");
        private static readonly LdapFilter B = LdapFilter.AttributeEqual("b", "2");
        private static readonly LdapFilter C = LdapFilter.AttributeEqual("c", "3");

        [Fact]
        public void AndOrDropEmptyFiltersUnwrapASingleOneAndFlattenNestedOnesOfTheSameKind()
        {
            // Empty operands vanish, so And(A, Empty, B) renders as a two-term AND. An Or with one
            // non-empty operand returns that very operand. An all-empty And, or a Not of Empty,
            // returns the Empty singleton itself.
            Assert.Equal("(&(a=1)(b=2))", LdapFilter.And(A, LdapFilter.Empty, B).Evaluate());
            Assert.Same(A, LdapFilter.Or(LdapFilter.Empty, A));
            Assert.Same(LdapFilter.Empty, LdapFilter.And(LdapFilter.Empty, LdapFilter.Empty));
            Assert.Same(LdapFilter.Empty, LdapFilter.Not(LdapFilter.Empty));
            // An AND nested in an AND merges into one three-term AND. An AND inside an OR keeps
            // its own parentheses, because only operands of the same kind are flattened.
            Assert.Equal("(&(a=1)(b=2)(c=3))", LdapFilter.And(A, LdapFilter.And(B, C)).Evaluate());
            Assert.Equal("(|(a=1)(&(b=2)(c=3)))", LdapFilter.Or(A, LdapFilter.And(B, C)).Evaluate());
            Assert.Equal("(!(a=1))", LdapFilter.Not(A).Evaluate());
        }

        [Fact]
        public void ValuesAreEscapedWhileWildcardsStayAndBinaryValuesAreWrittenByteByByte()
        {
            // Parentheses and the slash are written as a backslash plus two lowercase hex digits,
            // so '(' becomes \28. The '*' is left raw, so it still acts as a wildcard.
            Assert.Equal(@"(cn=Smith \28Sales\29\2fEast*)", LdapFilter.AttributeEqual("cn", "Smith (Sales)/East*").Evaluate());

            // A Guid is written in its .NET byte order, where the first three fields are
            // little-endian. So 01020304 becomes \04\03\02\01 and 0506 becomes \06\05, while the
            // last eight bytes keep their order.
            var guid = new Guid("01020304-0506-0708-090a-0b0c0d0e0f10");
            Assert.Equal(@"(objectGUID=\04\03\02\01\06\05\08\07\09\0a\0b\0c\0d\0e\0f\10)", LdapFilter.AttributeEqual("objectGUID", guid).Evaluate());

            // AttributeAnd and AttributeChainEqual emit the extensible-match form
            // attribute:rule:=value, using the matching-rule identifier the assertions expect. The
            // DN value CN=G holds none of the escaped characters, so it passes unchanged.
            Assert.Equal("(userAccountControl:1.2.840.113556.1.4.803:=2)", LdapFilter.AttributeAnd("userAccountControl", 2).Evaluate());
            Assert.Equal("(memberOf:1.2.840.113556.1.4.1941:=CN=G)", LdapFilter.AttributeChainEqual("memberOf", "CN=G").Evaluate());
        }

        [Fact]
        public void AFilterGivenAsTextMustBeEnclosedInParentheses()
        {
            // String accepts only text already wrapped in parentheses and returns the Empty
            // singleton when given no text. A bare term throws LdapFilterException.
            Assert.Equal("(sn=x)", LdapFilter.String("(sn=x)").Evaluate());
            Assert.Same(LdapFilter.Empty, LdapFilter.String(""));
            Assert.Throws<LdapFilterException>(() => LdapFilter.String("sn=x"));
        }

        [Fact]
        public void ConditionsBecomeLdapTermsWithFalseAndEmptyMeaningUnset()
        {
            // false is read as FALSE-or-absent, so it ORs an equality with a not-present test.
            // true stays a plain equality, and an empty value becomes a not-present test on its
            // own.
            Assert.Equal("(|(enabled=FALSE)(!(enabled=*)))", Condition.Attribute("enabled").EqualTo(false).Filter.Evaluate());
            Assert.Equal("(enabled=TRUE)", Condition.Attribute("enabled").EqualTo(true).Filter.Evaluate());
            Assert.Equal("(!(mail=*))", Condition.Attribute("mail").EqualTo("").Filter.Evaluate());
            // Chained bounds on one attribute combine into an AND of inclusive >= and <= terms.
            Assert.Equal("(&(n>=1)(n<=5))", Condition.Attribute("n").GreaterThen("1").LesserThen("5").Filter.Evaluate());
        }

        [Fact]
        public void WildcardModesDecideWhichConditionsTheServerFiltersAndWhichTheClientMatches()
        {
            // The third Set uses a name that differs from sn only in case. The Auto filter below
            // still holds just sn=smi*, so such a Set neither adds a condition nor replaces one.
            var conditions = new ConditionCollection();
            conditions.Set(Condition.Attribute("sn").EqualTo("smi*"));
            conditions.Set(Condition.Attribute("cn").EqualTo("[ab]*"));
            conditions.Set(Condition.Attribute("SN").EqualTo("ignored"));

            // Auto: a plain '*' goes to the server, a bracket range is matched on the client.
            Assert.Equal("(sn=smi*)", conditions.GetFilter(WildcardMode.Auto).Evaluate());
            // bob starts with a letter in [ab] and carl does not, so the client-side match splits
            // them.
            Assert.True(conditions.Match("cn", "bob", WildcardMode.Auto));
            Assert.False(conditions.Match("cn", "carl", WildcardMode.Auto));

            // PowerShell: every wildcard condition stays on the client, and '*' matches there.
            Assert.Same(LdapFilter.Empty, conditions.GetFilter(WildcardMode.PowerShell));
            // Client-side matching ignores case, so smi* accepts Smith.
            Assert.True(conditions.Match("sn", "Smith", WildcardMode.PowerShell));
            Assert.False(conditions.Match("sn", "Jones", WildcardMode.PowerShell));

            // Ldap: all conditions go to the server and the client accepts what comes back.
            Assert.Contains("(cn=[ab]*)", conditions.GetFilter(WildcardMode.Ldap).Evaluate());
            // In Ldap mode the bracket range is sent to the server unchanged, and Match accepts
            // carl, leaving the decision to the server.
            Assert.True(conditions.Match("cn", "carl", WildcardMode.Ldap));
        }

        [Fact]
        public void OperationStatesFromTheServiceAreReadWhateverTheirCase()
        {
            IOperationStatusConverter converter = new OperationStatusConverter();
            // Parsing ignores case. An unknown name such as Archived, or null, falls back to
            // Unknown instead of throwing. ConvertToString yields the enum member's name.
            Assert.Equal(OperationStatus.Pending, converter.ConvertFromString("pending"));
            Assert.Equal(OperationStatus.InProgress, converter.ConvertFromString("InProgress"));
            Assert.Equal(OperationStatus.Unknown, converter.ConvertFromString("Archived"));
            Assert.Equal(OperationStatus.Unknown, converter.ConvertFromString(null));
            Assert.Equal("Completed", converter.ConvertToString(OperationStatus.Completed));
        }

        [Fact]
        public void ObjectsReadThroughTheServiceGetTheServiceClassesAndDirectObjectsThePlainOnes()
        {
            // Both connectors target localhost without credentials; only the ConnectorType
            // differs.
            IDirectory service = ConnectorFactory.Create("localhost", null, null, ConnectorType.Proxy);
            IDirectory direct = ConnectorFactory.Create("localhost", null, null, ConnectorType.Default);
            IClassFactory viaService = new ClassFactory(service, null, new MultiValueAttributeReader(service), new OperationStatusConverter());
            IClassFactory viaLdap = new ClassFactory(direct, null, new MultiValueAttributeReader(direct), new OperationStatusConverter());

            // A Proxy connector makes the factory hand out the Ars classes, and a Default
            // connector the plain ones.
            Assert.IsType<ArsGroupClass>(viaService.GetGroup(null));
            Assert.IsType<ArsUserClass>(viaService.GetUser(null));
            Assert.IsType<GroupClass>(viaLdap.GetGroup(null));
        }
    }
}
