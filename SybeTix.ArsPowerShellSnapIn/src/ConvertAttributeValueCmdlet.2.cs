/*
 * Converts a raw attribute value from the pipeline into the .NET type named by OutputTypeName.
 * IADsLargeInteger inputs can become TimeSpan, DateTime or Int64, and byte arrays can become
 * SecurityIdentifier or Guid. Any other pairing of input and target type ends in an
 * ArgumentException that names both types. When SID or GUID bytes are not valid, nothing is
 * written and no error is raised.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Security.Principal;
using Interop.ActiveDs;

namespace SybeTix.ArsPowerShellSnapIn
{
    [Cmdlet(VerbsData.Convert, UsagePatterns.CommandPrefix + UsagePatterns.Object.AttributeValue)]
    public class ConvertAttributeValueCmdlet : Cmdlet
    {
        protected object input;
        protected string outputTypeName;

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Mandatory = true)]
        [ValidateNotNullOrEmpty]
        public object Input
        {
            get { return input; }
            set { input = value; }
        }

        [Parameter(Mandatory = true)]
        [ValidateNotNullOrEmpty]
        [Alias("to")]
        public string OutputTypeName
        {
            get { return outputTypeName; }
            set { outputTypeName = value; }
        }


        protected override void ProcessRecord()
        {
            Type outputType = null;
            try
            {
                // A short name such as "Guid" fails the first lookup and is tried again as
                // "System.Guid"; other namespaces need a full name. SecurityIdentifier no longer
                // lives in the core library, so its full name is looked up in its own assembly.
                outputType = Type.GetType(outputTypeName) ?? Type.GetType("System." + outputTypeName)
                    ?? typeof(SecurityIdentifier).Assembly.GetType(outputTypeName);
            }
            catch (Exception e)
            {
                // Type.GetType can still throw for some malformed names; the exception is rethrown
                // as an ArgumentException with the original kept as the inner exception.
                throw new ArgumentException(
                    String.Format("Invalid value of {0} parameter: {1}", "OutputTypeName", outputTypeName),
                    e);
            }

            // A well-formed but unknown name gives null from all three lookups and is rejected
            // here.
            if (null == outputType)
            {
                CommonExceptionHelpers.ThrowOnInvalidParamValue("OutputTypeName", outputTypeName);
            }

            // Pipeline values can arrive wrapped in a PSObject, and the type tests below need the
            // underlying object.
            if (input is PSObject)
            {
                input = ((PSObject)input).BaseObject;
            }
            // A large integer whose target is not one of the three listed types drops through to
            // the final error.
            var outputObject = input as IADsLargeInteger;
            if (null != outputObject)
            {
                if (typeof(TimeSpan) == outputType)
                {
                    WriteObject(LargeIntegerUtility.GetTimeSpanFromObject(outputObject, false));
                    return;
                }
                if (typeof(DateTime) == outputType)
                {
                    WriteObject(LargeIntegerUtility.GetDateTimeFromIADsLargeInteger(outputObject));
                    return;
                }
                if (typeof(Int64) == outputType)
                {
                    WriteObject(LargeIntegerUtility.GetInt64FromIADsLargeInteger(outputObject));
                    return;
                }
            }
            else
            {
                try
                {
                    // A non-array input fails this cast. The InvalidCastException is caught below,
                    // so the input falls through to the "No conversion" error.
                    var bytes = (byte[])input;
                    if (typeof(SecurityIdentifier) == outputType)
                    {
                        SecurityIdentifier value;
                        // When the bytes do not form a valid SID, the method returns without
                        // output or error; the Guid branch behaves the same way.
                        if (SidUtility.TryCreate(bytes, out value))
                        {
                            WriteObject(value);
                        }
                        return;
                    }
                    if (typeof(Guid) == outputType)
                    {
                        Guid value;
                        if (GuidUtility.TryCreate(bytes, out value))
                        {
                            WriteObject(value);
                        }
                        return;
                    }
                }
                catch (InvalidCastException)
                {
                }
            }

            // Reached for every unsupported pairing. For example, a byte array with OutputTypeName
            // Int64 gives "No conversion exists from System.Byte[] to Int64".
            var errorMessage = string.Format("No conversion exists from {0} to {1}", input.GetType(), outputTypeName);
            try
            {
                throw new ArgumentException(errorMessage);
            }
            finally
            {
                // Keeps input reachable until the exception has left the try block.
                GC.KeepAlive(input);
            }
        }
    }
}
