/*
 * Checks the contract library the module's requests rely on. Requests and responses survive a trip
 * through XML, and workflow filters keep their structure. Unknown request types are refused, and
 * the LDAP filter parser and evaluator judge one fixed attribute set. The exception serializer
 * rebuilds errors as SystemException. Thrown gives each exception a real stack trace so the error
 * tests have one to carry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using SybeTixServer;
using SybeTixServer.Common.Services;
using SybeTixServer.Requests;
using SybeTixServer.XmlObjects;
using Xunit;

namespace SybeTix.Tests
{
    /// <summary>
    /// The rules of the management service's contract library (SybeTixServer) that the module's requests rest on.
    /// </summary>
    public class ServerTests
    {
        [Fact]
        public void RequestRoundTripsThroughItsXml()
        {
            // Request.Create returns the request class for the given type, which is cast so its
            // DN, attributes and controls can be set.
            var request = (ModifyObjectRequest)Request.Create(CommonRequestTypes.ModifyObject);
            request.DN = "CN=John Smith,OU=Sales,DC=corp,DC=com";
            // A multi-valued Replace and a single integer cover both value shapes. The control
            // value holds a comma, angle brackets and an ampersand, which XML escaping must
            // restore exactly.
            request.Attributes.Add(ArsAttribute.Create("description", new List<string> { "first", "second" }, ArsAttributeOperation.Replace));
            request.Attributes.Add(ArsAttribute.Create("userAccountControl", 514));
            request.Controls.Add("OperationReason", "moved, <by> HR & co");

            var copy = (ModifyObjectRequest)Request.FromXml(request.ToXml());

            Assert.Equal(request.DN, copy.DN);
            ArsAttribute description = copy.Attributes["description"];
            Assert.Equal(ArsAttributeOperation.Replace, description.Operation);
            Assert.Equal(new object[] { "first", "second" }, new[] { description[0], description[1] });
            // The integer value comes back as an integer, not as its text.
            Assert.Equal(514, copy.Attributes["userAccountControl"].IntegerValue);
            Assert.Equal("moved, <by> HR & co", copy.Controls["OperationReason"].Value);
        }

        [Fact]
        public void ResponseCarriesTheFailureBackToTheRequest()
        {
            var request = (DeleteObjectRequest)Request.Create(CommonRequestTypes.DeleteObject);
            request.DN = "CN=Gone,DC=corp,DC=com";
            // The error is thrown and caught first, so it carries a stack trace like a real
            // failure.
            request.Response.Error = Thrown(new InvalidOperationException("Access denied."));

            var received = (DeleteObjectRequest)Request.FromXml(request.ToXml());
            // The response XML is written against the original request and read into the copy, as
            // the receiving side would do.
            received.Response.InitFromXml(request.Response.ToXml(request), received);

            // The exception type is not kept: the error comes back as SystemException with the
            // original message.
            Assert.IsType<SystemException>(received.Response.Error);
            Assert.Equal("Access denied.", received.Response.Error.Message);
        }

        [Fact]
        public void WorkflowSearchRequestRoundTripsWithItsFilter()
        {
            var request = (WorkflowTaskSearchRequest)Request.Create("WorkflowTaskSearch");
            // An And of two comparisons with different operators checks that the composite, and
            // each subfilter's name, operator and value, survive in order.
            request.Filter = WorkflowObjectFilter.CreateComposite(WorkflowObjectFilterOperator.And,
                WorkflowObjectFilter.CreateComparison("status", WorkflowObjectFilterOperator.EqualityMatch, "Pending"),
                WorkflowObjectFilter.CreateComparison("type", WorkflowObjectFilterOperator.StartsWith, "Approval"));

            var copy = (WorkflowTaskSearchRequest)Request.FromXml(request.ToXml());

            Assert.Equal(WorkflowObjectFilterOperator.And, copy.Filter.Operator);
            Assert.Equal(2, copy.Filter.Subfilters.Length);
            WorkflowObjectFilter second = copy.Filter.Subfilters[1];
            Assert.Equal(("type", WorkflowObjectFilterOperator.StartsWith, "Approval"), (second.Name, second.Operator, (string)second.Value));
        }

        [Fact]
        public void UnknownRequestTypeIsRefused()
        {
            // A type name Request.Create does not know is refused with an ArgumentException.
            Assert.Throws<ArgumentException>(() => Request.Create("NoSuchRequest"));
        }

        /// <summary>
        /// (title=Manager) matches the lowercase value, so equality ignores case here.
        /// (department=*) is false for the missing attribute, so its negation is true. For 514,
        /// which is 512 plus 2, rule 803 needs every bit of 3 and fails on bit 1, while rule 804
        /// needs any bit and passes. A non-numeric operand gives Undefined. "manager" sorts above
        /// "M", so &lt;= is false. Byte substrings match initial 01, inner 02 03 and final 04 in
        /// order.
        /// </summary>
        [Theory]
        [InlineData("(&(cn=John*)(title=Manager))", LdapFilterResult.True)]
        [InlineData("(|(cn=Jane*)(!(department=*)))", LdapFilterResult.True)]
        [InlineData("(&(cn=John*)(department=*))", LdapFilterResult.False)]
        [InlineData("(userAccountControl:1.2.840.113556.1.4.803:=514)", LdapFilterResult.True)]
        [InlineData("(userAccountControl:1.2.840.113556.1.4.803:=3)", LdapFilterResult.False)]
        [InlineData("(userAccountControl:1.2.840.113556.1.4.804:=3)", LdapFilterResult.True)]
        [InlineData("(userAccountControl:1.2.840.113556.1.4.803:=two)", LdapFilterResult.Undefined)]
        [InlineData("(title<=M)", LdapFilterResult.False)]
        [InlineData(@"(photo=*\02*)", LdapFilterResult.True)]
        [InlineData(@"(photo=\01*\02\03*\04)", LdapFilterResult.True)]
        public void FilterEvaluatorJudgesAnObjectsAttributes(string filter, LdapFilterResult expected)
        {
            // The fixed attribute set every case runs against: cn "John Smith", title in
            // lowercase, userAccountControl 514 and a four-byte photo.
            var attributes = new SimpleArsAttributeCollection();
            attributes.Add("cn", "John Smith");
            attributes.Add("title", "manager");
            attributes.Add("userAccountControl", 514);
            attributes.Add(ArsAttribute.Create("photo", new byte[] { 1, 2, 3, 4 }));
            // The evaluator is built over the schema SchemaBuilder creates, and each filter is
            // parsed before it is judged.
            var evaluator = new LdapFilterArsAttributeCollectionEvaluator(new SchemaBuilder().CreateSchema());

            Assert.Equal(expected, evaluator.Evaluate(LdapFilter.Parse(filter), attributes));
        }

        /// <summary>
        /// An unclosed parenthesis, an And with no operands and a comparison without an attribute
        /// name all fail parsing with InvalidLdapFilterException.
        /// </summary>
        [Theory]
        [InlineData("(cn=John")]
        [InlineData("(&)")]
        [InlineData("(=x)")]
        public void MalformedFilterIsRejected(string filter)
        {
            Assert.Throws<InvalidLdapFilterException>(() => LdapFilter.Parse(filter));
        }

        [Fact]
        public void ExceptionRoundTripsAsItsBaseTypeWithMessageStackAndInner()
        {
            // Uses ArgumentNullException's message-and-inner constructor, and throws both
            // exceptions first so each has a stack trace.
            var outer = Thrown(new ArgumentNullException("The DN is missing.", Thrown(new InvalidOperationException("Inner failure."))));
            outer.Data["request"] = "ModifyObject";

            // The round trip keeps the message, stack trace, Data entries and inner exception, but
            // both levels come back as SystemException. A null error document gives null.
            Exception back = ArsExceptionSerializer.XmlErrorToException(ArsExceptionSerializer.ExceptionToXmlError(outer));

            Assert.IsType<SystemException>(back);
            Assert.Equal("The DN is missing.", back.Message);
            Assert.Equal(outer.StackTrace, back.StackTrace);
            Assert.Equal("ModifyObject", back.Data["request"]);
            Assert.IsType<SystemException>(back.InnerException);
            Assert.Equal("Inner failure.", back.InnerException.Message);
            Assert.Null(ArsExceptionSerializer.XmlErrorToException(null));
        }

        [Fact]
        public void ErrorDocumentNamingAnotherTypeIsRefused()
        {
            // Every element recording the ApplicationException type is retargeted to
            // FileNotFoundException. The serializer then refuses the document with a
            // SerializationException.
            XmlDocument document = ArsExceptionSerializer.ExceptionToXmlDocument(new ApplicationException("x"));
            foreach (XmlElement element in document.SelectNodes("//*[@type='System.ApplicationException']"))
                element.SetAttribute("type", "System.IO.FileNotFoundException");

            Assert.Throws<SerializationException>(() => ArsExceptionSerializer.XmlDocumentToException(document));
        }

        /// <summary>
        /// Throwing and catching fills in StackTrace, which a newly created exception leaves null;
        /// the same instance is returned.
        /// </summary>
        private static T Thrown<T>(T exception) where T : Exception
        {
            try
            {
                throw exception;
            }
            catch (T caught)
            {
                return caught;
            }
        }
    }
}
