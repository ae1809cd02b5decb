using System.Collections.Generic;
using System.Linq;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.Operations;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;
using SybeTix.ArsPowerShellSnapIn.Utility;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Classes
{
    /// <summary>
    /// Represents any AD object on a higher level, includes properties relevant to operations.
    /// </summary>
    public class ArsTopClass : TopClass
    {
        private readonly IOperationStatusConverter operationStatusConverter;

        /// <summary>
        /// The converter is used only when the cached operation status holds a string rather than a
        /// typed OperationStatus value.
        /// </summary>
        public ArsTopClass(IObjectCache cache, IMultiValueAttributeReader reader, IOperationStatusConverter operationStatusConverter)
            : base(cache, reader)
        {
            this.operationStatusConverter = operationStatusConverter;
        }
        
        /// <summary>
        /// Gets the DN of the groups that the object is a member of. Gets an empty collection if the object
        /// does not belong to any group.
        /// </summary>
        /// <value>The memberOf attribute of the object as loaded from the directory. 
        /// This includes the DN of the parent group containing the object and the DNs of any groups that are made as 
        /// members of the aforementioned parent group.</value>
        public override IEnumerable<string> MemberOf
        {
            get
            {
                // The attribute may be missing from the cache, so a null value yields an empty
                // sequence rather than an exception.
                var memberOf = Cache.GetAttributeValue("edsaMemberOf");
                if (memberOf != null)
                {
                    var values = QConvert.ToArray(memberOf);
                    foreach (object item in values)
                    {
                        // Items that are not strings come out as null entries, so the number of
                        // items still matches the attribute values.
                        string member = item as string;
                        yield return member;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the DN of any nested group that the object is a member of. 
        /// </summary>
        /// <value>The memberOfIndirect attribute of the object as loaded from the directory.
        /// This includes the DN of any two or more nested group that are directly or indirectly related.
        /// It does not include the DN of the parent group.</value>
        public override IEnumerable<string> NestedMemberOf
        {
            get
            {
                // This reads the same way as MemberOf, but over the indirect membership attribute.
                var memberOf = Cache.GetAttributeValue("edsaMemberOfIndirect");
                if (memberOf != null)
                {
                    var values = QConvert.ToArray(memberOf);
                    foreach (object item in values)
                    {
                        string member = item as string;
                        yield return member;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the DN of any group, either parent or nested, that the object is a member of. The result is combined from MemberOf and
        /// NestedMemberOf.
        /// </summary>
        /// <value>
        /// The all member of.
        /// </value>
        public override IEnumerable<string> AllMemberOf
        {
            get
            {
                // Direct groups come first, then nested ones. Duplicates are not removed, so a
                // group listed in both attributes appears twice.
                foreach (string member in MemberOf)
                {
                    yield return member;
                }
                foreach (string member in NestedMemberOf)
                {
                    yield return member;
                }
            }
        }

        /// <summary>
        /// Gets the ID of the operation that was initiated on the object.
        /// </summary>
        /// <value>
        /// The operation ID.
        /// </value>
        public override string OperationID
        {
            // A missing or non-string value gives null.
            get { return Cache.GetAttributeValue("psvaOperationID") as string; }
        }

        /// <summary>
        /// Gets the status of the operation that was initiated on the object.
        /// </summary>
        /// <value>
        /// The operation status.
        /// </value>
        public override OperationStatus OperationStatus
        {
            get
            {
                object opstatus = Cache.GetAttributeValue("psvaOperationStatus");
                // The cache can hold either an already typed status or its string form. Only the
                // string form goes through the converter.
                if(opstatus is OperationStatus)
                {
                    return (OperationStatus)opstatus;
                }

                // A missing attribute passes null to the converter, so the converter decides the
                // result for null.
                return operationStatusConverter.ConvertFromString(opstatus as
                    string);
            }
        }
        
        /// <summary>
        /// Gets the keywords.
        /// </summary>
        /// <value>
        /// The keywords.
        /// </value>
        public override IEnumerable<string> Keywords
        {
            get
            {
                object value = Cache.GetAttributeValue("edsvaKeywords");
                // The cast assumes the converted array is an object[] of strings. Any other
                // element type makes enumeration throw.
                return value != null ? ((object[])QConvert.ToArray(value)).Cast<string>() : Enumerable.Empty<string>();
            }
        }

        /// <summary>
        /// Enables the email address policy.
        /// </summary>
        public override void EnableEmailAddressPolicy()
        {
            // The same attribute name is used by both the setters and EmailAddressPolicyEnabled.
            // Change all three together.
            Cache.SetAttributeValue("edsva-MsExch-ApplyEmailAddressPolicy", true);
        }

        /// <summary>
        /// Disables the email address policy.
        /// </summary>
        public override void DisableEmailAddressPolicy()
        {
            Cache.SetAttributeValue("edsva-MsExch-ApplyEmailAddressPolicy", false);
        }

        /// <summary>
        /// Gets a value indicating whether email address policy is enabled (and if it is not possible to determine,
        /// returns <see langword="false"/>).
        /// </summary>
        /// <value>
        /// <see langword="true"/> if email address policy is enabled; otherwise, <see langword="false"/>.
        /// </value>
        public override bool EmailAddressPolicyEnabled
        {
            get
            {
                object value = Cache.GetAttributeValue("edsva-MsExch-ApplyEmailAddressPolicy");
                // A missing value is reported as false. A value of any type other than bool makes
                // the cast throw.
                return value == null ? false : (bool)value;
            }
        }
    }
}
