/*
 * Provides two cmdlets: one converts a single attribute value to a type named by the caller, and
 * the other returns one snap-in setting. The converter resolves OutputTypeName to a Type, strips
 * any PSObject wrapper from the input, then dispatches on the input's runtime type. An
 * IADsLargeInteger can become TimeSpan, DateTime or Int64, and a byte array can become
 * SecurityIdentifier or Guid, with each conversion delegated to a utility class. Every other
 * pairing ends in an ArgumentException naming both types. The settings cmdlet counts how many of
 * its switches were turned on and writes the matching SnapinSettings value only when that count is
 * one.
 */
using System;
using System.Management.Automation;
using System.Security.Principal;


namespace SybeTix.ArsPowerShellSnapIn
{
    /// <summary>
    /// Represents command-let converting attribute value type.
    /// </summary>
    [Cmdlet(VerbsData.Convert, "MELLEZOAttributeValue")]
    public class ConvertAttributeValueCmdlet : Cmdlet
    {
        /// <summary>
        /// Both fields are set by parameter binding before each ProcessRecord call; ProcessRecord
        /// then overwrites input with the unwrapped base object, so the field no longer holds
        /// exactly what was bound.
        /// </summary>
        protected object input = null;
        protected string outputTypeName = null;

        /// <summary>
        /// Specifies attribute value to convert. It can be passed through pipeline too.
        /// </summary>
        [
        ValidateNotNullOrEmpty,
        Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Mandatory = true)
        ]
        public object Input
        {
            get { return this.input; }
            set { this.input = value; }
        }

        /// <summary>
        /// Specifies output attribute value type.
        /// </summary>
        [
        ValidateNotNullOrEmpty,
        Parameter(Mandatory = true),
        Alias("to")
        ]
        public string OutputTypeName
        {
            get { return this.outputTypeName; }
            set { this.outputTypeName = value; }
        }

        /// <summary>
        /// Converts the specified value into attribute value.
        /// </summary>
        protected override void ProcessRecord()
        {
            Type outputType = null;
            try
            {
                // A name is tried as given first and then with "System." prepended, so "Guid" or
                // "DateTime" resolve on the second try. Type.GetType searches only the calling
                // assembly and mscorlib for names without an assembly qualifier, so
                // SecurityIdentifier needs its namespace, e.g.
                // "Security.Principal.SecurityIdentifier" or the full name.
                outputType = Type.GetType(this.outputTypeName) ?? Type.GetType("System." + this.outputTypeName);
            }
            catch (Exception e)
            {
                // Type.GetType can throw for malformed names instead of returning null; any such
                // exception is rethrown as an ArgumentException that keeps it as the inner
                // exception.
                throw new ArgumentException("Invalid value of OutputTypeName parameter: " + this.outputTypeName, e);
            }
            // Reached when neither spelling resolves to a type; the parameter name and its value
            // go to the shared helper for reporting.
            if (outputType == null)
                CommonExceptionHelpers.ThrowOnInvalidParamValue("OutputTypeName", this.outputTypeName);

            // Work with the base object rather than the PSObject wrapper.
            if (this.input is PSObject)
                this.input = ((PSObject)this.input).BaseObject;

            // Large integers only convert to the three types below; asking for anything else, e.g.
            // Guid, skips the byte-array branch entirely and falls through to the error at the
            // end.
            if (this.input is Interop.ActiveDs.IADsLargeInteger)
            {
                Interop.ActiveDs.IADsLargeInteger largeInteger = (Interop.ActiveDs.IADsLargeInteger)this.input;

                // Types are compared exactly, so a name resolving to a different numeric type such
                // as Int32 matches none of these branches.
                if (typeof(TimeSpan) == outputType)
                {
                    base.WriteObject(LargeIntegerUtility.GetTimeSpanFromObject(largeInteger, false));
                    return;
                }
                else if (typeof(DateTime) == outputType)
                {
                    base.WriteObject(LargeIntegerUtility.GetDateTimeFromIADsLargeInteger(largeInteger));
                    return;
                }
                else if (typeof(Int64) == outputType)
                {
                    base.WriteObject(LargeIntegerUtility.GetInt64FromIADsLargeInteger(largeInteger));
                    return;
                }
            }
            else
            {
                try
                {
                    // A direct cast rather than "as": input that is not a byte[] throws
                    // InvalidCastException, which the empty catch below swallows so that control
                    // reaches the common error message.
                    byte[] bytes = (byte[])this.input;

                    // A byte array converts only to these two types; any other target, including
                    // Int64, leaves the try block and reaches the error.
                    if (typeof(SecurityIdentifier) == outputType)
                    {
                        SecurityIdentifier identifier;
                        // If TryCreate rejects the bytes, nothing is written and the method still
                        // returns, so a malformed SID or GUID array produces neither output nor an
                        // error.
                        if (SidUtility.TryCreate(bytes, out identifier))
                            base.WriteObject(identifier);
                        return;
                    }
                    else if (typeof(Guid) == outputType)
                    {
                        Guid identifier;
                        if (GuidUtility.TryCreate(bytes, out identifier))
                            base.WriteObject(identifier);
                        return;
                    }
                }
                catch (InvalidCastException)
                {
                }
            }

            // Reached for every unsupported pairing; the message uses the runtime type of the
            // unwrapped input, e.g. an Int32 with -to Guid gives "No conversion exists from
            // System.Int32 to Guid".
            string message = string.Format("No conversion exists from {0} to {1}", this.input.GetType().ToString(), this.outputTypeName);
            GC.KeepAlive(this.input);
            throw new ArgumentException(message);
        }
    }

    #region command-let GetPSSnapinSettings
    /// <summary>
    /// Writes the value of one snap-in setting chosen by a switch; exactly one switch must be
    /// present on each call.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "QADPSSnapinSettings")]
    public class GetPSSnapinSettingsCmdlet : PSCmdlet
    {
        protected bool returnDefaultExcludedProperties = false;
        protected bool returnDefaultPropertiesExcludedFromNonBaseSearch = false;
        protected bool returnInteger8AttributesThatContainDateTimes = false;
        protected bool returnInteger8AttributesThatContainNegativeTimeSpans = false;
        protected bool returnDefaultPageSize = false;
        protected bool returnDefaultSizeLimit = false;
        protected bool returnDefaultSearchScope = false;
        protected bool returnDefaultWildcardMode = false;
        protected bool returnDefaultOutputPropertiesForUserObject = false;
        protected bool returnDefaultOutputPropertiesForGroupObject = false;
        protected bool returnDefaultOutputPropertiesForComputerObject = false;
        protected bool returnDefaultOutputPropertiesForAdObject = false;
        protected bool returnDefaultOutputPropertiesForPasswordSettingsObject = false;

        /// <summary>
        /// Counts switches that went from off to on during binding; it drives the exactly-one check
        /// in ProcessRecord.
        /// </summary>
        private int numberOfSetParameters = 0;

        [Parameter, Alias("dep")]
        public SwitchParameter DefaultExcludedProperties
        {
            get { return this.returnDefaultExcludedProperties; }
            set
            {
                // Increments only on the false-to-true change, so binding the same switch true
                // twice counts once, and setting a switch back to false does not decrement the
                // count. Every setter below follows this same rule.
                if (!this.returnDefaultExcludedProperties && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultExcludedProperties = value;
            }
        }

        [Parameter, Alias("dpefnbs")]
        public SwitchParameter DefaultPropertiesExcludedFromNonBaseSearch
        {
            get { return this.returnDefaultPropertiesExcludedFromNonBaseSearch; }
            set
            {
                if (!this.returnDefaultPropertiesExcludedFromNonBaseSearch && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultPropertiesExcludedFromNonBaseSearch = value;
            }
        }

        [Parameter, Alias("i8atcdt")]
        public SwitchParameter Integer8AttributesThatContainDateTimes
        {
            get { return this.returnInteger8AttributesThatContainDateTimes; }
            set
            {
                if (!this.returnInteger8AttributesThatContainDateTimes && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnInteger8AttributesThatContainDateTimes = value;
            }
        }

        [Parameter, Alias("i8atcnts")]
        public SwitchParameter Integer8AttributesThatContainNegativeTimeSpans
        {
            get { return this.returnInteger8AttributesThatContainNegativeTimeSpans; }
            set
            {
                if (!this.returnInteger8AttributesThatContainNegativeTimeSpans && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnInteger8AttributesThatContainNegativeTimeSpans = value;
            }
        }

        [Parameter, Alias("dps")]
        public SwitchParameter DefaultPageSize
        {
            get { return this.returnDefaultPageSize; }
            set
            {
                if (!this.returnDefaultPageSize && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultPageSize = value;
            }
        }

        [Parameter, Alias("dsl")]
        public SwitchParameter DefaultSizeLimit
        {
            get { return this.returnDefaultSizeLimit; }
            set
            {
                if (!this.returnDefaultSizeLimit && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultSizeLimit = value;
            }
        }

        [Parameter, Alias("dss")]
        public SwitchParameter DefaultSearchScope
        {
            get { return this.returnDefaultSearchScope; }
            set
            {
                if (!this.returnDefaultSearchScope && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultSearchScope = value;
            }
        }

        [Parameter, Alias("dwm")]
        public SwitchParameter DefaultWildcardMode
        {
            get { return this.returnDefaultWildcardMode; }
            set
            {
                if (!this.returnDefaultWildcardMode && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultWildcardMode = value;
            }
        }

        [Parameter, Alias("dopfuo")]
        public SwitchParameter DefaultOutputPropertiesForUserObject
        {
            get { return this.returnDefaultOutputPropertiesForUserObject; }
            set
            {
                if (!this.returnDefaultOutputPropertiesForUserObject && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultOutputPropertiesForUserObject = value;
            }
        }

        [Parameter, Alias("dopfgo")]
        public SwitchParameter DefaultOutputPropertiesForGroupObject
        {
            get { return this.returnDefaultOutputPropertiesForGroupObject; }
            set
            {
                if (!this.returnDefaultOutputPropertiesForGroupObject && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultOutputPropertiesForGroupObject = value;
            }
        }

        [Parameter, Alias("dopfño")]
        public SwitchParameter DefaultOutputPropertiesForComputerObject
        {
            get { return this.returnDefaultOutputPropertiesForComputerObject; }
            set
            {
                if (!this.returnDefaultOutputPropertiesForComputerObject && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultOutputPropertiesForComputerObject = value;
            }
        }

        [Parameter, Alias("dopfao")]
        public SwitchParameter DefaultOutputPropertiesForAdObject
        {
            get { return this.returnDefaultOutputPropertiesForAdObject; }
            set
            {
                if (!this.returnDefaultOutputPropertiesForAdObject && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultOutputPropertiesForAdObject = value;
            }
        }

        [Parameter, Alias("dopfpso")]
        public SwitchParameter DefaultOutputPropertiesForPasswordSettingsObject
        {
            get { return this.returnDefaultOutputPropertiesForPasswordSettingsObject; }
            set
            {
                if (!this.returnDefaultOutputPropertiesForPasswordSettingsObject && value)
                {
                    this.numberOfSetParameters++;
                }

                this.returnDefaultOutputPropertiesForPasswordSettingsObject = value;
            }
        }

        /// <summary>
        /// Returns the values of snap-in settings.
        /// </summary>
        protected override void ProcessRecord()
        {
            // With no switches the count is 0, and with e.g. -dps -dsl it is 2; either case is
            // passed to the helper before any value is written.
            if (this.numberOfSetParameters == 0 || this.numberOfSetParameters > 1)
            {
                CommonExceptionHelpers.ThrowExactlyOneParameterMustBeSpecified();
            }

            // Each branch writes the SnapinSettings member named like its switch; since only one
            // switch is set, the order of the chain does not change which value is written.
            if (this.returnDefaultExcludedProperties)
            {
                base.WriteObject(SnapinSettings.DefaultExcludedProperties);
            }
            else if (this.returnDefaultPropertiesExcludedFromNonBaseSearch)
            {
                base.WriteObject(SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch);
            }
            else if (this.returnInteger8AttributesThatContainDateTimes)
            {
                base.WriteObject(SnapinSettings.Integer8AttributesThatContainDateTimes);
            }
            else if (this.returnInteger8AttributesThatContainNegativeTimeSpans)
            {
                base.WriteObject(SnapinSettings.Integer8AttributesThatContainNegativeTimeSpans);
            }
            else if (this.returnDefaultPageSize)
            {
                base.WriteObject(SnapinSettings.DefaultPageSize);
            }
            else if (this.returnDefaultSizeLimit)
            {
                base.WriteObject(SnapinSettings.DefaultSizeLimit);
            }
            else if (this.returnDefaultSearchScope)
            {
                base.WriteObject(SnapinSettings.DefaultSearchScope);
            }
            else if (this.returnDefaultWildcardMode)
            {
                base.WriteObject(SnapinSettings.DefaultWildcardMode);
            }
            else if (this.returnDefaultOutputPropertiesForUserObject)
            {
                base.WriteObject(SnapinSettings.DefaultOutputPropertiesForUserObject);
            }
            else if (this.returnDefaultOutputPropertiesForGroupObject)
            {
                base.WriteObject(SnapinSettings.DefaultOutputPropertiesForGroupObject);
            }
            else if (this.returnDefaultOutputPropertiesForComputerObject)
            {
                base.WriteObject(SnapinSettings.DefaultOutputPropertiesForComputerObject);
            }
            else if (this.returnDefaultOutputPropertiesForAdObject)
            {
                base.WriteObject(SnapinSettings.DefaultOutputPropertiesForAdObject);
            }
            else if (this.returnDefaultOutputPropertiesForPasswordSettingsObject)
            {
                base.WriteObject(SnapinSettings.DefaultOutputPropertiesForPasswordSettingsObject);
            }
        }
    }
    #endregion

}
